/*
 * On start, iTween ping-pongs this object by 2 on x, repeating endlessly.
 */
using UnityEngine;

public class MoveSample : MonoBehaviour {
	void Start (){
		iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
	}
}
