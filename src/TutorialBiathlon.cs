/*
 * Loops a biathlon demo. After the hand slides in, a tapping ski phase runs, pauses, runs again
 * and then switches to the shooting range, after which the tapping starts over. Each step is
 * chained through LeanTween delayed calls on this object, and counter decides which step each tap
 * phase schedules next.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class TutorialBiathlon : TutorialBase
{
    public GameObject shootingRange;
    public SpriteRenderer bg;
    public SpriteRenderer c1, c2, c3, c4, c5;

    private int counter = 0;

    void Start()
    {
        ColorTheme.setColorTheme(gameBase.gameName);
        // bg takes the tutorial colour and c1 to c5 take the theme's sky colour.
        bg.color = ColorTheme.tutorialColor;
        c1.color = ColorTheme.skyColor; c2.color = ColorTheme.skyColor; c3.color = ColorTheme.skyColor; 
        c4.color = ColorTheme.skyColor; c5.color = ColorTheme.skyColor;

    }

    public override void init()
    {
        shootingRange.SetActive(false);
        counter = 0;

        // Saves the atmo volume, restarts the sound muted and fades it back to the saved level
        // over 0.5 s.
        float oldVolume = SoundFX.getVolume("atmo", "SFX");

        SoundFX.setVolume(0, "atmo", "SFX");
        SoundFX.playSound("atmo", "SFX");
        SoundFX.fadeToVolume(oldVolume, 0.5f, "atmo", "SFX");

        // After a 0.8 s delay the hand slides to its rest spot in 0.6 s, and startTutorial runs
        // when it arrives.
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
        counter++;
        skeletonAnimation.gameObject.SetActive(true);
        shootingRange.SetActive(false);
        skeletonAnimation.state.SetAnimation(0, "biathlon_02_ski", true);
        anim.Play("tab");

        // counter 1 schedules a 1.57 s pause and then another tap phase; counter 2 schedules the
        // range. One round is therefore tap 3 s, pause 1.57 s, tap 3 s, range 3.5 s.
        if(counter <= 1)
        {
            LeanTween.delayedCall(this.gameObject, 3, pauseTabRace);
        }
        else
        {
            LeanTween.delayedCall(this.gameObject, 3, setShootingRange);
        }
     

    }

    private void pauseTabRace()
    {
        CancelInvoke();
        anim.Play("tabDefault");
        skeletonAnimation.state.SetAnimation(0, "biathlon_02_idle_fahrt", false);
        LeanTween.delayedCall(this.gameObject, 1.57f, startTab);
    }

    private void setShootingRange()
    {
        skeletonAnimation.gameObject.SetActive(false);
        shootingRange.SetActive(true);
        stopTab();
        LeanTween.delayedCall(this.gameObject, 0.35f, startShoot);

        // Reset so that the tap phase due in 3.5 s counts as the first again; startShoot plays
        // 0.35 s into the range.
        counter = 0;
        LeanTween.delayedCall(this.gameObject, 3.5f, startTab);
    }

    private void startShoot()
    {
        anim.Play("ShootingRange");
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
