/*
 * Loops a luge demo. After the hand slides in, a 3 s tap start plays, and then the skeleton holder
 * moves up and down on alternating swipes. Each swipe tilts the holder by 25 degrees and eases it
 * back level. swipeUp and swipeDown schedule each other through LeanTween delayed calls on this
 * object, which stopTutorial cancels.
 */
using UnityEngine;

public class TutorialLuge : TutorialBase
{

    public override void init()
    {
        float oldVolume = SoundFX.getVolume("atmo", "SFX");

        SoundFX.setVolume(0, "atmo", "SFX");
        SoundFX.playSound("atmo", "SFX");
        SoundFX.fadeToVolume(oldVolume, 0.5f, "atmo", "SFX");

        // A 1.2 s delay plus a 0.6 s slide means the tap start begins 1.8 s after init.
        LeanTween.moveLocal(hand, handPos, 0.6f).setEase(LeanTweenType.easeOutQuad).setDelay(1.2f).setOnComplete(startTutorial);
    }

    private void startTutorial()
    {
        if (!isStopped)
        {
            startTab();
        }
    }

    private void startTab()
    {
        skeletonAnimation.gameObject.SetActive(true);
        skeletonAnimation.state.SetAnimation(0, "02_start", true);
        anim.Play("tab");
        // After 3 s of tapping the swipe loop takes over, and the tap start does not come back.
        LeanTween.delayedCall(this.gameObject, 3,startSwipeUp);
    }

    private void startSwipeVerticalTutorial()
    {
        InvokeRepeating("startSwipeUp", 0.5f, 0);
    }

    private void playPingPongSound()
    {
        SoundFX.playSound("service", "SFX");
    }

    private void startSwipeUp()
    {
        anim.Play("swipeUp");
        // This first climb is measured from the holder's current y; its move (0.4 s delay plus 1.5
        // s) has ended before swipeDown at 2.5 s.
        LeanTween.moveLocalY(skeletonHolder, skeletonHolder.transform.position.y + 1.6f, 1.5f).setEase(LeanTweenType.easeInOutSine).setDelay(0.4f);
        LeanTween.rotateZ(skeletonHolder, 25, 0.7f).setEase(LeanTweenType.easeInOutSine).setDelay(0.4f).setOnComplete(resetVerticalSwipe);
        LeanTween.delayedCall(this.gameObject, 2.5f, swipeDown);
        skeletonAnimation.state.SetAnimation(0, "03_idle_right", false);
    }

    private void swipeUp()
    {
        anim.Play("swipeUp");
        // Climbs to 1.6 above the rest spot, where the first swipe ends, taken from skeletonPos
        // because swipeDown's move is still running now, so later cycles go back and forth over the
        // same span.
        LeanTween.moveLocalY(skeletonHolder, skeletonPos.y + 1.6f, 1.5f).setEase(LeanTweenType.easeInOutSine).setDelay(0.5f);
        LeanTween.rotateZ(skeletonHolder, 25, 0.8f).setEase(LeanTweenType.easeInOutSine).setDelay(0.4f).setOnComplete(resetVerticalSwipe);
        // The 0.5 s delay plus the 1.5 s move finish at 2.0 s, before swipeDown is called at 2.45
        // s.
        LeanTween.delayedCall(this.gameObject, 2.45f, swipeDown);
        skeletonAnimation.state.SetAnimation(0, "03_idle_right", false);
    }

    private void swipeDown()
    {
        anim.Play("swipeDown");
        // Moves down 3.2, twice the 1.6 climb, from the holder's y as read at call time.
        LeanTween.moveLocalY(skeletonHolder, skeletonHolder.transform.position.y - 3.2f, 1.5f).setEase(LeanTweenType.easeInOutSine).setDelay(0.4f);
        LeanTween.rotateZ(skeletonHolder, -25, 0.8f).setEase(LeanTweenType.easeInOutSine).setDelay(0.4f).setOnComplete(resetVerticalSwipe);
        // swipeUp follows 1.8 s later, while this move (0.4 s delay plus 1.5 s) still has 0.1 s
        // left to run.
        LeanTween.delayedCall(this.gameObject, 1.8f, swipeUp);
        skeletonAnimation.state.SetAnimation(0, "03_idle_left", false);
    }

    private void resetVerticalSwipe()
    {
        // Runs when each 0.7 to 0.8 s tilt completes and eases the rotation back to 0 over 0.5 s,
        // so the holder leans only in the first part of a swipe.
        LeanTween.rotateZ(skeletonHolder, 0, 0.5f).setEase(LeanTweenType.easeInOutSine);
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
