/*
 * Creates and destroys a UI camera prefab that copies the main camera's position and orthographic
 * size.
 */
using UnityEngine;

public class UICamera : MonoBehaviour {
	
	static GameObject instance;
	
	public static void add(){
		
		// Only one reference is kept; a second add replaces it, and remove then destroys only the
		// latest camera.
		instance = Instantiate(Resources.Load("UI/UICamera") as GameObject);
		
		instance.transform.position = Camera.main.transform.position;
		Camera ortoCam = instance.GetComponent<Camera>();
		ortoCam.orthographicSize = Camera.main.orthographicSize;
		
	}

	public static void remove(){
		Destroy(instance);
	}
	
}
