/*
 * Switches the archer between an idle skeleton on this object and separate body and legs skeletons
 * used while aiming and shooting. Archery calls prepareShot, rotateBody, setShot and resetIdle as
 * a drag goes on.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Spine.Unity.Playables;

public class FieteArchery : MonoBehaviour {
	
	public SkeletonAnimation skeletonAnimation;
	public Transform hip;
	public Transform idleHip;
	public Transform bodyTransform;
	public SkeletonAnimation body;
	public SkeletonAnimation legs;
	bool rotate;
	
	// Use this for initialization
	void Start () {
		body.gameObject.SetActive(false);
		legs.gameObject.SetActive(false);
	}
	
	public void prepareShot () {
		gameObject.SetActive(false);
		body.gameObject.SetActive(true);
		legs.gameObject.SetActive(true);
		body.state.SetAnimation(0, "archery_aim_body", false);
		legs.state.SetAnimation(0, "archery_aim_legs", false);
		rotate = true;
		// Slides the body onto the hip point over a third of a second.
		LeanTween.move(bodyTransform.gameObject, hip.position, 0.333f);
	}
	
	public void rotateBody (Quaternion rota, float distance) {
		if (rotate) {
			// Eases toward the aim angle, closing 8 × deltaTime of the gap each frame.
			bodyTransform.rotation = Quaternion.Slerp (bodyTransform.rotation, rota, 8.0f * Time.deltaTime);
		}
	}
	
	public void resetIdle () {
		gameObject.SetActive(true);
		body.gameObject.SetActive(false);
		legs.gameObject.SetActive(false);
		bodyTransform.position = idleHip.position;
	}
	
	public void setShot () {
		body.state.SetAnimation(0, "archery_shoot_body", false);
		legs.state.SetAnimation(0, "archery_shoot_legs", false);
		// The return to idle waits for the length of the shoot animation, which is read from the
		// idle skeleton's data.
		float animLength = skeletonAnimation.skeleton.Data.FindAnimation("archery_shoot_body").Duration;
		bodyTransform.position = idleHip.position;
		LeanTween.delayedCall(gameObject, animLength, resetIdle);
		bodyTransform.rotation = Quaternion.Euler(0, 0, 0);
	}
}
