/*
 * Switches the start screen and podium objects on at Awake.
 */
using UnityEngine;

public class SetScreensActive : MonoBehaviour {

	public GameObject startscreen;
	public GameObject podium;

	void Awake(){

		startscreen.SetActive (true);
		podium.SetActive (true);
	}
}
