/*
 * Shows an on-screen iTween info panel, redrawn on each OnGUI call.
 */
using UnityEngine;

public class SampleInfo : MonoBehaviour {	
	void OnGUI (){
		GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
		
		// Keeps the label and link button on one row; EndHorizontal must follow.
		GUILayout.BeginHorizontal();
		GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
		if (GUILayout.Button("http://itween.pixelplacement.com")){
			Application.OpenURL("http://itween.pixelplacement.com");
		}//endif
		
		GUILayout.EndHorizontal();
	}
}
