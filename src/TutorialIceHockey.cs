using UnityEngine;

/// <summary>
/// Ice hockey demo: left and right slides alternate, each timed by its own Spine animation length.
/// </summary>
public class TutorialIceHockey : TutorialBase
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

        // The slide loop starts at once; the Animator overlay follows 0.8 s later, on an Invoke
        // timer, so the slides' LeanTween.cancel does not drop it when a slide is shorter.
        swipeToLeft();

        Invoke("startAnimition", 0.8f);
      
    }

    private void startTutorial()
    {
        if (!isStopped)
        {
            swipeToLeft();
        }
    }

    private void startAnimition()
    {
        anim.Play("IceHockey");
    }

    private void swipeToLeft()
    {
        // Clears pending calls on this object so only one left/right chain stays alive.
        LeanTween.cancel(gameObject);
        skeletonAnimation.state.SetAnimation(0, "slide_left", false);
        float time = skeletonAnimation.skeleton.Data.FindAnimation("slide_left").Duration;
        // Waits the clip length plus 0.1 s, so a 0.6 s clip hands over at 0.7 s.
        LeanTween.delayedCall(gameObject, (time + 0.1f), swipeToRight);
    }

    private void swipeToRight()
    {
        LeanTween.cancel(gameObject);
        skeletonAnimation.state.SetAnimation(0, "slide_right", false);
        float time = skeletonAnimation.skeleton.Data.FindAnimation("slide_right").Duration;
        LeanTween.delayedCall(gameObject, (time + 0.1f), swipeToLeft);
    }

    public override void stopTutorial()
    {
        // Cancels the pending overlay and slide calls; isStopped alone does not halt them.
        CancelInvoke();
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
