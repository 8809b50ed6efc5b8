/*
 * Holds the scene's background object in a static field, hiding it in Awake; show and hide toggle
 * it.
 */
using UnityEngine;

public class CameraBackground : MonoBehaviour {

	public static GameObject instance;

	void Awake () {
		instance = gameObject;
		hide();
	}

	public static void hide(){
		instance.SetActive(false);
	}
	public static void show(){
		instance.SetActive(true);
	}
}
