/*
 * Drives one arrow: it stays hidden until fired, is launched by a physics force and turns each
 * frame to face its flight. It stops either on a ring trigger, which reports points to Archery, or
 * when Archery calls stopShot after a miss.
 */
using UnityEngine;

public class ArcheryArrow : MonoBehaviour {
	public Archery archery;
	public GameObject staticShadow;
	public Rigidbody2D body;
	public SpriteRenderer renderer;
	public Collider2D coll;
	public bool enable = true;
	public Transform shadow;
	public Transform target;
	
	bool setShadow;
	bool flying;
	Vector3 lastPos;
	
	// Use this for initialization
	public void prepare () {
		gameObject.SetActive(false);
		Destroy(staticShadow);
	}
	
	public void moveShot (Quaternion rota) {
		// While aiming, the arrow sits on the target point and eases toward the aim rotation,
		// closing 8 × deltaTime of the gap each frame.
		transform.position = target.position;
		Quaternion diff = Quaternion.Euler(0, 0, rota.z - 0.1f);
		transform.rotation = Quaternion.Slerp (transform.rotation, rota, 8.0f * Time.deltaTime);
	}
	
	public void startShot (Vector2 force) {
		body.isKinematic = false;
		body.simulated = true;
		gameObject.SetActive(true);
		setShadow = true;
		// A relative force acts along the arrow's current rotation, so the aim angle sets the
		// launch direction.
		body.AddRelativeForce(force);
		lastPos = transform.position;
		flying = true;
	}
	
	public void stopShot () {
		flying = false;
		coll.enabled = false;
		body.isKinematic = true;
		body.simulated = false;
		transform.rotation = Quaternion.Euler(0, 0, -45);
	}
	
	// Update is called once per frame
	void Update () {
		if (setShadow) {
			shadow.position = new Vector3(transform.position.x, shadow.position.y, shadow.position.z);
		}
		if (flying) {
			// The heading comes from the movement since the last frame, so the arrow tilts along
			// its arc.
			Vector3 dir = transform.position - lastPos;
			float angle = (Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI);
			transform.rotation = Quaternion.Euler(0, 0, angle);
			
			lastPos = transform.position;
		}
	}
	
	void OnTriggerEnter2D (Collider2D coll) {
		if (enable) {
			// The rings give 1, 2, 4, 8 and 10 points. Archery clears enable in setResult, so only
			// the first ring entered scores.
			if (coll.transform.name == "01" || coll.transform.name == "02" ||coll.transform.name == "03" ||coll.transform.name == "04" || coll.transform.name == "05") {
				flying = false;
				body.simulated = false;
				// Sorting order 240 draws the stuck arrow in front.
				renderer.sortingOrder = 240;
				if (coll.transform.name == "01") {
					archery.setResult(1);
				} if (coll.transform.name == "02") {
					archery.setResult(2);
				} if (coll.transform.name == "03") {
					archery.setResult(4);
				} if (coll.transform.name == "04") {
					archery.setResult(8);
				} if (coll.transform.name == "05") {
					archery.setResult(10);
				}
			}
		}
	}
}
