/*
 * Restarts the atmo sound muted and fades it back over 0.5 s, then slides the hand to its rest
 * spot. When the hand arrives it plays the snowboard Animator state, unless isStopped is set.
 * stopTutorial sets that flag, stops the tap sound, resets the Animator and clears the skeleton
 * tracks.
 */
using UnityEngine;

public class TutorialSnowboard : TutorialBase
{

    public override void init()
    {
        float oldVolume = SoundFX.getVolume("atmo", "SFX");

        SoundFX.setVolume(0, "atmo", "SFX");
        SoundFX.playSound("atmo", "SFX");
        SoundFX.fadeToVolume(oldVolume, 0.5f, "atmo", "SFX");

        LeanTween.moveLocal(hand, handPos, 0.6f).setEase(LeanTweenType.easeOutQuad).setDelay(0.8f).setOnComplete(startTutorial);
    }

    private void startTutorial()
    {
        if (!isStopped)
        {
            anim.Play("Snownboard");
        }
    }


    public override void stopTutorial()
    {
        CancelInvoke();
        isStopped = true;
        SoundFX.stopSound("tap", "GUISounds");
        anim.Play("tabDefault");

        if (skeletonAnimation)
        {
            skeletonAnimation.state.ClearTracks();
        }
    }
}
