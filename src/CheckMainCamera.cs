using UnityEngine;

/// <summary>
/// A main camera loaded with an additive scene removes itself when the parent camera is already the
/// main one.
/// </summary>
public class CheckMainCamera : MonoBehaviour {
    void Awake()
    {
        if (Camera.main.gameObject != gameObject)       // check if the main camera just loaded from the subscene is the same as the parent main camera
        {
           Destroy(gameObject);                                          // remove the subscene main camera if it's not the same as the parent scene main camera
        }
    }
}
