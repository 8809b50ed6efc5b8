/*
 * Cycles through four freestyle tricks after the hand slides in. Each step plays a swipe direction
 * on the Animator and the matching trick on the skeleton, then plays a swipe sound. 1.5 s later
 * resetIdle restores normal speed and the idle jump pose and schedules the next trick 1.2 s later.
 * trickIndex carries the next trick from step to step and wraps from 3 back to 0.
 */
using UnityEngine;

public class TutorialSkiFreestyle : TutorialBase
{

    private int trickIndex;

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
            // Each start of the tutorial begins the cycle again from the backward roll.
            trickIndex = 0;
            setFreestyleTrick();
        }
    }

    private void setFreestyleTrick()
    {
        anim.Play("swipeDefault");

        if (trickIndex == 0)
        {
            anim.Play("swipeLeft");
        }
        else if (trickIndex == 1)
        {
            anim.Play("swipeRight");
        }
        else if (trickIndex == 2)
        {
            anim.Play("swipeUp");
        }
        else if (trickIndex == 3)
        {
            anim.Play("swipeDown");
        }

        float time = 0;

        // trickIndex 0 to 3 picks the trick and its playback speed: roll at 2x, hook at 3x, the others at
        // 1x.
        if (trickIndex == 0)
        {
            skeletonAnimation.timeScale = 2f;
            skeletonAnimation.state.SetAnimation(0, "ski_freestyle_07_jump_roll_backwards", false);
            time = skeletonAnimation.skeleton.Data.FindAnimation("ski_freestyle_07_jump_roll_backwards").Duration;
        }
        else if (trickIndex == 1)
        {
            skeletonAnimation.timeScale = 1f;
            skeletonAnimation.state.SetAnimation(0, "ski_freestyle_07_jump_slato", false);
            time = skeletonAnimation.skeleton.Data.FindAnimation("ski_freestyle_07_jump_slato").Duration;
        }
        else if (trickIndex == 2)
        {
            skeletonAnimation.timeScale = 3f;
            skeletonAnimation.state.SetAnimation(0, "ski_freestyle_07_jump_hook", false);
            time = skeletonAnimation.skeleton.Data.FindAnimation("ski_freestyle_07_jump_hook").Duration;
        }
        else if (trickIndex == 3)
        {
            skeletonAnimation.timeScale = 1f;
            skeletonAnimation.state.SetAnimation(0, "ski_freestyle_07_jump_spagat", false);
            time = skeletonAnimation.skeleton.Data.FindAnimation("ski_freestyle_07_jump_spagat").Duration;
        }

        // Every trick gets a fixed 1.5 s before resetIdle. With resetIdle's 1.2 s wait, one step
        // lasts 2.7 s and a full round of four tricks lasts 10.8 s.
        LeanTween.delayedCall(gameObject, 1.5f, resetIdle);
        SoundFX.playSound("swipe", "SFX");





        // Wraps after trick 3, so the order runs roll, slato, hook, spagat and then repeats from
        // roll.
        trickIndex++;

        if (trickIndex > 3)
            trickIndex = 0;

    }

    private void resetIdle()
    {
        // Undoes the 2x or 3x speed that the roll or hook set, so the idle pose plays at the
        // normal rate.
        skeletonAnimation.timeScale = 1f;
        skeletonAnimation.state.SetAnimation(0, "ski_freestyle_04_jump_idle", true);

        LeanTween.delayedCall(gameObject, 1.2f, setFreestyleTrick);
    }


    public override void stopTutorial()
    {
        CancelInvoke();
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
