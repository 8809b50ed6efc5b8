/*
 * Points this canvas at the main camera once, then removes itself.
 */
using UnityEngine;

public class SetUiCamera : MonoBehaviour {

	void Awake () 
    {
        GetComponent<Canvas>().worldCamera = Camera.main;
        Destroy(this);
	}
}
