using UnityEngine;

/// <summary>
/// Turns this object to face ball every frame.
/// </summary>
public class test : MonoBehaviour {

	public GameObject ball;
    
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Throws if ball is not assigned.
        transform.LookAt(ball.transform);
	}
}
