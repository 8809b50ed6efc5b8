/*
 * Plays random one-shot seagull animations in an endless loop with looping idle between them.
 */
using UnityEngine;
using Spine.Unity;

public class Seagull : MonoBehaviour {

	public SkeletonAnimation skeletonAnimation;
	
	string nextAnim;
	// Use this for initialization
	void Start () {
		setAnimation();
		// The first animation waits 1 second; later ones wait a random 1 to 2.5 seconds in
		// startAnimation.
		LeanTween.delayedCall(gameObject, 1f, playAnimation);
	}
	void startAnimation(){
		setAnimation();
		float time = Random.Range(1f,2.5f);
		LeanTween.delayedCall(gameObject, time, playAnimation);
	}
	void playAnimation(){
		skeletonAnimation.state.SetAnimation(0, nextAnim, false);
		float duration = skeletonAnimation.skeleton.Data.FindAnimation(nextAnim).Duration;
		// Returns to idle once the one-shot's full duration has passed, which starts the next
		// cycle.
		LeanTween.delayedCall(gameObject, duration, resetIdle);
	}
	
	void resetIdle(){
		skeletonAnimation.state.SetAnimation(0, "00_idle", true);
		startAnimation();
	}

	void setAnimation(){
		int rndBlend;
		// The integer overload excludes the upper bound, so this yields 0 or 1 with equal chance.
		rndBlend = Random.Range(0,2);
		if(rndBlend == 0){
			nextAnim = "01_tap_1_clap";
		}else{
			nextAnim = "01_tap_2_bow";
		}
	}
}
