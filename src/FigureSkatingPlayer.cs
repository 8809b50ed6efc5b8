/*
 * Plays a skater trick on a Spine skeleton, picked by number, together with applause, photo
 * flashes and sound cues timed by LeanTween delays. After the clip's own duration, resetIdle loops
 * the idle animation again, restarts the particle effect and the quiet "loop" sound, and half a
 * second later asks pointBehaviour to set up its next form. The swoosh, scratch and piorette
 * callbacks each stop the "loop" sound, and resetIdle brings it back.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class FigureSkatingPlayer : MonoBehaviour
{	
	
	public SkeletonAnimation skeletonAnimation;

	public PointBehaviour pointBehaviour;

	public ParticleSystem particle;

	public List<ParticleSystem> photoFlashes;

	/// <summary>
	/// PointBehaviour calls this with currentFormID + 1, so form index 0 gives trick 1; any value
	/// outside 1 to 6 keeps the idle clip but still plays the applause, the flashes and the reset.
	/// </summary>
	public void playAnimation(int animID)
	{
		particle.Stop();
		SoundFX.playSound("Applaus", "SFX");

		showPhotoFlash();

		string animation = "figure_skate_01_idle";
		switch(animID)
		{
			case 1:
				animation = "figure_skate_02_jump_spin";
				// Each delay counts from this call, so the sound lands partway through the clip
				// that starts below.
				LeanTween.delayedCall(gameObject, 0.4f, playSwoosh);
				break;
			case 2:
				animation = "figure_skate_02_one_leg_jump";
				LeanTween.delayedCall(gameObject, 0.3f, playSwoosh);
				break;
			case 3:
				animation = "figure_skate_03_superman";
				playScratch();
				break;
			case 4:
				animation = "figure_skate_04_pose_kanone";
				LeanTween.delayedCall(gameObject, 0.8f, playScratch);
				break;
			case 5:
				animation = "figure_skate_04_spin";
				LeanTween.delayedCall(gameObject, 0.9f, playPiorette);
				break;
			case 6:
				animation = "figure_skate_05_jump_split";
				LeanTween.delayedCall(gameObject, 0.4f, playSwoosh);
				break;
		}
		// Track 0 without looping, so the trick replaces the looping idle and plays once.
		skeletonAnimation.state.SetAnimation(0, animation, false);

		// The clip's length sets when resetIdle runs; a 2-second clip brings back idle at 2 s and
		// the next form at 2.5 s.
		float delay = skeletonAnimation.skeleton.Data.FindAnimation(animation).Duration;
		LeanTween.delayedCall(gameObject, delay, resetIdle);
	}

	public void playSwoosh()
	{
		SoundFX.stopSound("loop", "SFX");
		SoundFX.playSound("swoosh", "SFX");
	}

	public void playScratch()
	{
		SoundFX.stopSound("loop", "SFX");
		SoundFX.playSound("scratch", "SFX");
	}

	public void playPiorette()
	{
		SoundFX.stopSound("loop", "SFX");
		SoundFX.playSound("piorette", "SFX");
	}

	public void resetIdle()
	{
		skeletonAnimation.state.SetAnimation(0, "figure_skate_01_idle", true);

		LeanTween.delayedCall(gameObject, 0.5f, pointBehaviour.initNextForm);

		particle.Play();

		// The loop sound restarts silent and fades to 0.3 over 0.5 s, undoing the stop made by the
		// sound callbacks.
		SoundFX.setVolume(0.0f, "loop", "SFX");
		SoundFX.playSound("loop", "SFX");
		SoundFX.fadeSoundToVolume(0.3f, 0.5f, "loop", "SFX");

		hidePhotoFlash();
	}

	public void showPhotoFlash()
	{
		foreach(ParticleSystem photoFlash in photoFlashes)
		{
			photoFlash.Play();
		}
	}

	public void hidePhotoFlash()
	{
		foreach(ParticleSystem photoFlash in photoFlashes)
		{
			photoFlash.Stop();
		}
	}
}
