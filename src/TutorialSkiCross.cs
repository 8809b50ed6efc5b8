/*
 * Loops a ski cross jump demo after the hand slides in. The skier rides for 0.5 s and a slow tap
 * plays. 0.25 s later the skeleton jumps while the holder rises to local y -2 and falls to -4.25.
 * On landing the riding pose returns, and the next tap follows 0.8 s later. The tap resets use
 * both Invoke and LeanTween timers, so stopTutorial clears both kinds.
 */
using UnityEngine;

public class TutorialSkiCross : TutorialBase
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
            skeletonAnimation.state.SetAnimation(0, "ski_cross_04_idle_fahrt", true);
            LeanTween.delayedCall(gameObject, 0.5f, startJump);
        }
    }

    private void startJump()
    {
        anim.Play("slowTab");
        Invoke("stopTab", 0.5f);
        LeanTween.delayedCall(gameObject, 0.25f, jump);
    }

    private void jump()
    {
        skeletonAnimation.state.SetAnimation(0, "ski_cross_05_jump", true);
        anim.Play("slowTab");
        Invoke("stopTab", 0.5f);
        // Both stopTab calls land at 0.5 s; stopTutorial cancels both.
        LeanTween.delayedCall(gameObject, 0.5f, stopTab);

        // Each half of the arc takes 0.3 s, easing out on the rise and in on the fall. One loop
        // therefore lasts 0.25 + 0.6 + 0.8 = 1.65 s, from one startJump to the next.
        LeanTween.moveLocalY(skeletonHolder, -2, 0.3f).setEase(LeanTweenType.easeOutExpo).setOnComplete(() =>
        {
            LeanTween.moveLocalY(skeletonHolder, -4.25f, 0.3f).setEase(LeanTweenType.easeInExpo).setOnComplete(() =>
            {
                skeletonAnimation.state.SetAnimation(0, "ski_cross_04_idle_fahrt", true);
                LeanTween.delayedCall(gameObject, 0.8f, startJump);
            });
        });
    }

    private void stopTab()
    {
        anim.Play("tabDefault");
    }

    public override void stopTutorial()
    {
        CancelInvoke();
        // Cancels the pending delayed calls and the jump arc, whose end would start the loop again.
        LeanTween.cancel(gameObject);
        LeanTween.cancel(skeletonHolder);
        isStopped = true;
        SoundFX.stopSound("tap", "GUISounds");
        anim.Play("tabDefault");

        if (skeletonAnimation)
        {
            skeletonAnimation.state.ClearTracks();
        }
    }

}
