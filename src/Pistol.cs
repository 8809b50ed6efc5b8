/*
 * Animates the starting pistol: it slides up into view, then plays idle and the start animation
 * and, after one second, triggers the game start and shot sound.
 */
using UnityEngine;
using Spine.Unity;

public class Pistol : MonoBehaviour {

	public GameBase gameBase;
	SkeletonAnimation skeletonAnimation;

	// Use this for initialization
	void Start () {
		skeletonAnimation = transform.GetComponent<SkeletonAnimation>();
	}
	
	public void moveIn(){
		// Moves 11 local units up over 0.5 seconds after a 0.5 second delay, then startIdle runs.
		float newY = transform.localPosition.y+11f;
		LeanTween.moveLocalY(gameObject, newY, 0.5f).setEase(LeanTweenType.easeOutQuad).setDelay(0.5f).setOnComplete(startIdle);
	}
	void startIdle(){
		gameBase.prepareGame();
		skeletonAnimation.state.SetAnimation(0, "02_idle_pistol", true);
		float delay = 1f;
		skeletonAnimation.state.AddAnimation(0, "03_start", false, delay);
		delay += skeletonAnimation.skeleton.Data.FindAnimation("03_start").Duration/2;


		// Both are scheduled to run 1 second later, the same delay as the queued 03_start
		// animation.
		InvokeRepeating("startGame", 1f, 0f);

		InvokeRepeating("setShot", 1f, 0f);
	}
	void setShot(){
		SoundFX.playSound("startShot", "SFX");
	}
	void startGame(){
		gameBase.startGame();
	}

	void disableHand(){
		gameObject.SetActive(false);
	}

}
