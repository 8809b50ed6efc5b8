/*
 * Animates a goalkeeper as a small state machine built on Spine animations and LeanTween timers.
 * When a shot is fired, setReaction picks a random dodge. A move slides the collider holder
 * sideways and plays a side animation, and the end of that animation applies nextState.
 * setShotReaction stores the shot's outcome in nextState, blocks further hits and reports to the
 * game, so a pending dodge timer applies that outcome when it fires. setState does nothing while
 * the game's shotEnable is false.
 */
using UnityEngine;
using Spine.Unity;

public class IceHockeyKeeper : MonoBehaviour
{
	public enum State { idle, moveLeft, moveRight, dontMove, keep, getGoal, getPost, shotFailed }

    public IceHockey controller;

    public SkeletonAnimation skeletonAnimation;

    public GameObject colliderHolder;
    public Puk puk;

    public State state;

    /// <summary>
    /// Outcome waiting to be applied when the current dodge finishes; setShotReaction writes it and
    /// setNextState reads it.
    /// </summary>
    private State nextState;

    public bool colliderEnable = true;

    private string sideMoveName;

    public void prepare()
    {
        gameObject.SetActive(true);
        colliderEnable = true;

        setState(State.idle);
    }

    public void resume()
    {
        setState(State.idle);
    }

    public void setState(State newState)
    {
        if (controller.shotEnable)
        {
            // A random start delay of 0 to 0.2 seconds varies the dodge timing from shot to shot.
            float delay = Random.Range(0.0f, 0.2f);
            switch (newState)
            {
                case State.idle:
                    skeletonAnimation.state.SetAnimation(0, "idle", true);
                    break;

                case State.dontMove:
                    LeanTween.delayedCall(gameObject, 0.5f, setNextState);
                    break;

                case State.moveLeft:
                    // The slide goes to local x 3.38 for left and -1.57 for right, and the side
                    // animation starts after the same delay as the slide.
                    LeanTween.moveLocalX(colliderHolder, 3.38f, 0.4f).setEase(LeanTweenType.easeOutSine).setDelay(delay);
                    sideMoveName = "slide_left";

                    LeanTween.delayedCall(gameObject, delay, setSideMove);

                    SoundFX.playSound("steer", "SFX");
                    break;

                case State.moveRight:
                    LeanTween.moveLocalX(colliderHolder, -1.57f, 0.4f).setEase(LeanTweenType.easeOutSine).setDelay(delay);
                    sideMoveName = "slide_right";

                    LeanTween.delayedCall(gameObject, delay, setSideMove);

                    SoundFX.playSound("steer", "SFX");
                    break;

                case State.keep:
                    if (controller.shotCounter < 4)
                        skeletonAnimation.state.SetAnimation(0, "win", true);

                    SoundFX.playSound("failed", "SFX");
                    break;

                case State.getGoal:
                    skeletonAnimation.state.SetAnimation(0, "lose", false);
                    SoundFX.playSound("success", "SFX");
                    break;

                case State.getPost:
                    if (controller.shotCounter < 4)
                        skeletonAnimation.state.SetAnimation(0, "idle", true);

                    SoundFX.playSound("failed", "SFX");
                    break;

                case State.shotFailed:
                    if (controller.shotCounter < 4)
                        skeletonAnimation.state.SetAnimation(0, "idle", true);

                     SoundFX.playSound("failed", "SFX");
                    break;
            }

            state = newState;

            // Going idle cancels pending timers and tweens on the keeper and snaps the collider
            // holder back to 0. A stale dodge then cannot apply nextState later.
            if (state == State.idle)
            {
                LeanTween.cancel(gameObject);
                LeanTween.cancel(colliderHolder);
                LeanTween.moveLocalX(colliderHolder, 0.0f, 0.0f);
            }
        }
    }

    public void setSideMove()
    {
        skeletonAnimation.state.SetAnimation(0, sideMoveName, false);
        // The follow-up is timed to the clip's length, so nextState takes effect exactly when the
        // slide animation ends.
        float time = skeletonAnimation.skeleton.Data.FindAnimation(sideMoveName).Duration;

        LeanTween.delayedCall(gameObject, time, setNextState);
    }

    public void setFinalReaction(string animName)
    {
        skeletonAnimation.state.SetAnimation(0, animName, true);
    }

    private void setNextState()
    {
        setState(nextState);
    }

    /// <summary>
    /// The colliders call this on the first hit. Setting colliderEnable to false makes later
    /// contacts from the same shot be ignored until resetPuk re-enables it.
    /// </summary>
    public void setShotReaction(State reaction)
    {
        nextState = reaction;
        colliderEnable = false;

        if (nextState == State.getGoal)
            controller.setShot(true);
        else
            controller.setShot(false);

        puk.stopPuk();
    }

    public void setReaction()
    {
        // Range(0, 5) yields 0 to 4: 0 stays put, 1 and 3 dodge left, 2 and 4 dodge right, so each
        // side is twice as likely as no move.
        int action = Random.Range(0, 5);
        if (action == 0)
            setState(State.dontMove);
        if (action == 1 || action == 3)
            setState(State.moveLeft);
        if (action == 2 || action == 4)
            setState(State.moveRight);
    }

    private void resetIdle()
    {
        setState(State.idle);
    }
}
