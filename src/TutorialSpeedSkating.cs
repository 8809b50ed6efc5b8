/*
 * Loops a speed skating demo after the hand slides in. The skater runs with the tap animation for
 * 3 s, then idles with the tap reset for 1.5 s, then runs again. startTab and pauseTabRace
 * schedule each other through LeanTween delayed calls on this object, which stopTutorial cancels.
 */
using UnityEngine;

public class TutorialSpeedSkating : TutorialBase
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
            startTab();
        }
    }

    private void startTab()
    {
        skeletonAnimation.gameObject.SetActive(true);
        skeletonAnimation.state.SetAnimation(0, "speedskating_04_running", true);
        anim.Play("tab");
        LeanTween.delayedCall(this.gameObject, 3, pauseTabRace);
    }

    private void pauseTabRace()
    {
        stopTab();
        anim.Play("tabDefault");
        // The idle pose plays once, not looped, during the 1.5 s pause, so one full cycle lasts
        // 4.5 s.
        skeletonAnimation.state.SetAnimation(0, "speedskating_01_idle", false);
        LeanTween.delayedCall(this.gameObject, 1.5f, startTab);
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
        anim.Play("tabDefault");

        if (skeletonAnimation)
        {
            skeletonAnimation.state.ClearTracks();
        }
    }

}
