/*
 * Loops a ski jump demo after the hand slides in. The skier waits tilted at -35 degrees, and a
 * slow tap starts the in-run. After 2 s a second tap starts the flight while the holder rotates
 * level, and after 2.5 s a third tap starts the landing. Steps chain through LeanTween delayed
 * calls on this object, and each tap is reset by an Invoke 0.5 s later.
 */
using UnityEngine;

public class TutorialSkijumping : TutorialBase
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
            setStartTap();
        }
    }

    private void setStartTap()
    {
        // A rotation of 0 s duration snaps the holder to -35 degrees, bringing back the tilt that
        // startJump eased away.
        LeanTween.rotateZ(skeletonHolder, -35, 0);

        skeletonAnimation.state.SetAnimation(0, "ski_jump_01_idle", true);
        LeanTween.delayedCall(gameObject, 0.5f, startDrive);
    }

   
    private void startDrive()
    {
        anim.Play("slowTab");
        Invoke("stopTab", 0.5f);

        skeletonAnimation.state.SetAnimation(0, "ski_jump_03_idle_fahrt", true);
        LeanTween.delayedCall(gameObject, 2f, setJumpTap);
    }

    private void setJumpTap()
    {
        anim.Play("slowTab");
        Invoke("stopTab", 0.5f);


        LeanTween.delayedCall(gameObject, 0.25f, startJump);
    }


    private void startJump()
    {
        LeanTween.rotateZ(skeletonHolder, 0, 0.25f).setEase(LeanTweenType.easeOutSine);

        skeletonAnimation.state.SetAnimation(0, "ski_jump_05_flight", true);
        // Queues the struggle loop on the same track, with a 1.5 s delay, to follow the flight.
        skeletonAnimation.state.AddAnimation(0, "ski_jump_05_flight_struggle", true, 1.5f);

        LeanTween.delayedCall(gameObject, 2.5f, setLandingTap);
    }


    private void setLandingTap()
    {
        anim.Play("slowTab");
        Invoke("stopTab", 0.5f);


        LeanTween.delayedCall(gameObject, 0.25f, startLanding);
    }

    private void startLanding()
    {
        skeletonAnimation.state.SetAnimation(0, "ski_jump_06_landing_telemark", false);
        // Closes the cycle: 0.5 + 2 + 0.25 + 2.5 + 0.25 + 2 = 7.5 s of delays from one setStartTap
        // to the next.
        LeanTween.delayedCall(gameObject, 2f, setStartTap);
    }


    private void stopTab()
    {
        anim.Play("tabDefault");
    }


    public override void stopTutorial()
    {
        CancelInvoke();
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
