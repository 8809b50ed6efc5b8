/*
 * Plays a looping medal animation at a random speed between 0.6 and 1.0: gold for 0, silver for 1,
 * bronze for 2. Any other id only changes the speed.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class CharacterFrontal : MonoBehaviour {

	public SkeletonAnimation skeletonAnimation;
	
	public void setAnimation (int id) {
		float randomTime = Random.Range(0f, 0.4f);
		skeletonAnimation.timeScale = 1.0f - randomTime;
		if (id == 0) {
			skeletonAnimation.state.SetAnimation(0, "gold", true);
		} if (id == 1) {
			skeletonAnimation.state.SetAnimation(0, "silver", true);
		} if (id == 2) {
			skeletonAnimation.state.SetAnimation(0, "bronze", true);
		}
	}
}
