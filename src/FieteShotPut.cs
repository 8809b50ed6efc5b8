/*
 * Plays shot-put animations on one skeleton: aim and throw play once, and idle loops.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using Spine.Unity.Playables;

public class FieteShotPut : MonoBehaviour {

	public SkeletonAnimation skeletonAnimation;
	
	public void prepareShot () {
		skeletonAnimation.state.SetAnimation(0, "shot_put_aim", false);
	}
	
	public void resetIdle () {
		skeletonAnimation.state.SetAnimation(0, "shot_put_idle", true);
	}
	
	public void setShot () {
		skeletonAnimation.state.SetAnimation(0, "shot_put_throw", false);
	}
	
	public void setRotation (float angle) {
		
	}
}
