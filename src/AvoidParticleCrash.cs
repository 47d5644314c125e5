/*
 * Each GUI pass draws a fully transparent, zero-size button whose click only logs an empty string.
 */
using UnityEngine;


public class AvoidParticleCrash : MonoBehaviour {
	
	void OnGUI() {
		GUI.color = new Color(0, 0, 0, 0);
		if (GUI.Button (new Rect (0, 0, 0, 0), string.Empty)) {
			Debug.Log (string.Empty);
		}
	}
}
