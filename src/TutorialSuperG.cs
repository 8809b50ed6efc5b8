/*
 * Loops a super-G demo after the hand slides in. Each swipe plays the Animator swipe and the
 * skeleton's swipe pose, and after 0.45 s slides the holder to local x -2 or 2 over 0.5 s with a
 * cubic ease. 1.8 s after the swipe starts, the opposite swipe runs. swipeToLeft and swipeToRight
 * schedule each other through LeanTween delayed calls, which stopTutorial cancels.
 */
using UnityEngine;

public class TutorialSuperG : TutorialBase
{
    string startAnim;
    string moveAnim;
    string idleAnim;
    string hurdleJump;

    public override void init()
    {
        float oldVolume = SoundFX.getVolume("atmo", "SFX");

        SoundFX.setVolume(0, "atmo", "SFX");
        SoundFX.playSound("atmo", "SFX");
        SoundFX.fadeToVolume(oldVolume, 0.5f, "atmo", "SFX");

        // A 0.8 s delay plus a 0.6 s slide means the demo starts 1.4 s after init.
        LeanTween.moveLocal(hand, handPos, 0.6f).setEase(LeanTweenType.easeOutQuad).setDelay(0.8f).setOnComplete(startTutorial);


      
    }

    private void startTutorial()
    {
        if (!isStopped)
        {
            swipeToLeft();
        }
    }

    private void swipeToLeft()
    {
        anim.Play("swipeLeft");
        LeanTween.delayedCall(this.gameObject, 1.8f, swipeToRight);
        // The move ends 0.95 s into the swipe, leaving the holder still for 0.85 s before the next
        // swipe.
        LeanTween.moveLocalX(skeletonHolder, -2, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.45f);
        skeletonAnimation.state.SetAnimation(0, "05_swipe_left", false);
    }

    private void swipeToRight()
    {
        anim.Play("swipeRight");
        LeanTween.delayedCall(this.gameObject, 1.8f, swipeToLeft);
        LeanTween.moveLocalX(skeletonHolder, 2, 0.5f).setEase(LeanTweenType.easeOutCubic).setDelay(0.45f);
        skeletonAnimation.state.SetAnimation(0, "05_swipe_right", false);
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
