/*
 * On start, iTween ping-pongs a quarter turn on x after 0.4 s.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour {
	void Start (){
		iTween.RotateBy(gameObject, iTween.Hash("x", 0.25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}
}
