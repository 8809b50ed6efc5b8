/*
 * Loops a slalom demo after the hand slides in. Each swipe plays the Animator swipe and turns the
 * skeleton into a curve. After 0.4 s the holder slides to local x 2.5 or -2.5 over 0.5 s, and 1 s
 * after the swipe starts the opposite swipe runs. swipeRight and swipeLeft schedule each other
 * through LeanTween delayed calls, which stopTutorial cancels.
 */
using UnityEngine;

public class TutorialSlalom : TutorialBase
{
    public override void init()
    {
        float oldVolume = SoundFX.getVolume("atmo", "SFX");

        SoundFX.setVolume(0, "atmo", "SFX");
        SoundFX.playSound("atmo", "SFX");
        SoundFX.fadeToVolume(oldVolume, 0.5f, "atmo", "SFX");

        // A 1.2 s delay plus a 0.6 s slide means the first swipe starts 1.8 s after init.
        LeanTween.moveLocal(hand, handPos, 0.6f).setEase(LeanTweenType.easeOutQuad).setDelay(1.2f).setOnComplete(startTutorial);
    }


    private void startTutorial()
    {
        if (!isStopped)
        {
            swipeRight();
        }
    }

    private void swipeRight()
    {
        anim.Play("swipeRight");
        // The move ends at 0.9 s, just before the opposite swipe at 1 s, so the holder swings
        // between the two fixed x targets.
        LeanTween.moveLocalX(skeletonHolder, 2.5f, 0.5f).setEase(LeanTweenType.easeOutSine).setDelay(0.4f);
        LeanTween.delayedCall(this.gameObject, 1f, swipeLeft);
        skeletonAnimation.state.SetAnimation(0, "04_curve_right", false);
    }

    private void swipeLeft()
    {
        anim.Play("swipeLeft");
        LeanTween.moveLocalX(skeletonHolder, -2.5f, 0.5f).setEase(LeanTweenType.easeOutSine).setDelay(0.4f);
        LeanTween.delayedCall(this.gameObject, 1f, swipeRight);
        skeletonAnimation.state.SetAnimation(0, "04_curve_left", false);
    }

    private void stopTab()
    {
        anim.Play("tabDefault");
    }

    public override void stopTutorial()
    {
        // Cancels the loop's pending delayed calls on this object, which isStopped does not halt.
        LeanTween.cancel(gameObject);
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
