/*
 * Plays a duck's splash reaction: startAnimation stores the splash id, and 0.8 seconds later
 * playAnimation picks the matching splash animation.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class Duck : MonoBehaviour {
	
	public SkeletonAnimation skeletonAnimation;
	float id;
	
	// Use this for initialization
	public void startAnimation (float splashId) {
		id = splashId;
		LeanTween.delayedCall(gameObject, 0.8f, playAnimation);
	}

	public void playAnimation () {
		// Any id other than 2 or 3 keeps the bad splash; only id 3 also plays the duck sound.
		string anim = "01_bad_splash";
		if (id == 2) {
			anim = "01_ok-splash";
		} if (id == 3) {
			anim = "01_great_splash";
			SoundFX.playSound("duck", "SFX");
		}
		skeletonAnimation.state.SetAnimation(0, anim, false);
		float animLength = skeletonAnimation.skeleton.Data.FindAnimation(anim).Duration;
		// Goes back to looping idle once the splash has finished.
		skeletonAnimation.state.AddAnimation(0, "00_idle", true, animLength);
	}
}
