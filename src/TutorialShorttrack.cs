/*
 * Restarts the atmo sound with a 0.5 s fade-in and at once plays the short track Animator state,
 * with no hand slide-in. stopTutorial sets isStopped, stops the tap, moving, stopMoving and jump
 * sounds, resets the Animator and clears the skeleton tracks.
 */
using UnityEngine;

public class TutorialShorttrack : TutorialBase
{
    public override void init()
    {
        float oldVolume = SoundFX.getVolume("atmo", "SFX");

        SoundFX.setVolume(0, "atmo", "SFX");
        SoundFX.playSound("atmo", "SFX");
        SoundFX.fadeToVolume(oldVolume, 0.5f, "atmo", "SFX");

        startTutorial();
    }

    private void startTutorial()
    {
        if (!isStopped)
        {
            anim.Play("Shorttrack");
        }
    }

    public override void stopTutorial()
    {
        isStopped = true;

        SoundFX.stopSound("tap", "GUISounds");
        SoundFX.stopSound("moving", "SFX");
        SoundFX.stopSound("stopMoving", "SFX");
        SoundFX.stopSound("jump", "SFX");

        anim.Play("tabDefault");

        if (skeletonAnimation)
        {
            skeletonAnimation.state.ClearTracks();
        }
    }
}
