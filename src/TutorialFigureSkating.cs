/*
 * Restarts the atmo sound muted and fades it back to its old volume over 0.5 s, then slides the
 * hand in. Once the hand arrives it plays the figure skating Animator state, unless stopTutorial
 * has already set isStopped.
 */
using UnityEngine;


public class TutorialFigureSkating : TutorialBase
{
    public override void init()
    {
        float oldVolume = SoundFX.getVolume("atmo", "SFX");

        SoundFX.setVolume(0, "atmo", "SFX");
        SoundFX.playSound("atmo", "SFX");
        SoundFX.fadeToVolume(oldVolume, 0.5f, "atmo", "SFX");

        // A 0.8 s delay plus a 0.6 s move means the demo starts 1.4 s after init.
        LeanTween.moveLocal(hand, handPos, 0.6f).setEase(LeanTweenType.easeOutQuad).setDelay(0.8f).setOnComplete(startTutorial);
    }

    private void startTutorial()
    {
        if (!isStopped)
        {
            anim.Play("FigureSkating");
        }
    }

    public override void stopTutorial()
    {
        isStopped = true;
        SoundFX.stopSound("tap", "GUISounds");
        anim.Play("tabDefault");

        if (skeletonAnimation)
        {
            skeletonAnimation.state.ClearTracks();
        }
    }
}
