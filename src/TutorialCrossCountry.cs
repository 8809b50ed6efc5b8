/*
 * Loops a cross-country demo after the hand slides in. Each cycle plays a slow tap, switches the
 * skeleton to a skiing stroke 0.1 s later and resets the tap 0.5 s after it starts. The cycle
 * restarts 1 s after the stroke. The whole cycle runs on Invoke timers, so CancelInvoke in
 * stopTutorial ends it.
 */
using UnityEngine;

public class TutorialCrossCountry : TutorialBase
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
            // The get-set pose is shown only until the stroke replaces it 0.1 s later.
            skeletonAnimation.state.SetAnimation(0, "cross_country_02_get_set", false);
            startCrossCountrySkiingTutorial();
        }
    }

    private void startCrossCountrySkiingTutorial()
    {
        anim.Play("slowTab");
        Invoke("stopTab", 0.5f);
        Invoke("crossCountryRow", 0.1f);
    }

    private void crossCountryRow()
    {
        skeletonAnimation.state.SetAnimation(0, "cross_country_02_ski", false);
        Invoke("startCrossCountrySkiingTutorial", 1);
    }

    private void stopTab()
    {
        anim.Play("tabDefault");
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
