/*
 * Plays the SuperG skier's animation and effects, and passes its collisions back to SuperG.
 * setState runs the Spine animation, particles and sounds for each state. It also schedules
 * follow-ups with LeanTween delayed calls: start leads to drive when its animation ends, jump
 * leads to land halfway through, and a swipe leads back to drive. OnTriggerEnter passes enabled
 * track assets to SuperG, silences gates, and matches the deceleration and finish triggers by
 * object name.
 */
using UnityEngine;
using Spine.Unity;

public class SuperGPlayer : MonoBehaviour {

    public enum State
    {
        waiting,
        prepare,     
        start,
        drive,
        jump,
        deccalerate,
        stop
    }

    public SuperG superG;
    public Rigidbody body;
    public SkeletonAnimation skeletonAnimation;
    public GameObject trail;

    public ParticleSystem ParticleMoveLeft;
    public ParticleSystem ParticleMoveRight;
    public ParticleSystem hit;
    public ParticleSystem hitFalse;
    public ParticleSystem landing;
    public ParticleSystem leftBehind;
    public ParticleSystem rightBehind;
    public ParticleSystem deccelParticle;

    public State state;

    private float defaultYPos;
	void Start () {
        defaultYPos = transform.position.y;
        setState(State.waiting);
	}

    public void setState(State newState)
    {
        switch (newState)
        {
            case State.waiting:
                skeletonAnimation.state.SetAnimation(0, "01_idle_stand", true);
                hideTrail();
                break;

            case State.prepare:
                // Queued after the current animation with a 3-second delay rather than replacing
                // it.
                skeletonAnimation.state.AddAnimation(0, "02_get_set", false, 3);
                break;
            
            case State.start:
                skeletonAnimation.state.SetAnimation(0, "04_start", false);

                // The animation's own length times the switch to drive, while superG.startDrive
                // sets the piste moving at once.
                float duration = skeletonAnimation.skeleton.Data.FindAnimation("04_start").Duration;
                LeanTween.delayedCall(this.gameObject, duration, startDrive);

                superG.startDrive();

                SoundFX.playSound("hitScratch","SFX");
                landing.Play();
                break;

            case State.drive:
                // `state` still holds the previous state here. A drive request arriving during
                // deceleration skips the visuals, though the state still becomes drive below.
                if(state != State.deccalerate)
                {
                    skeletonAnimation.state.SetAnimation(0, "05_idle_fahrt", true);
                    showTrail();
                    leftBehind.Play();
                    rightBehind.Play();
                    SoundFX.playSingleSound("drivingLoop");
                }
                break;

            case State.jump:
                hideTrail();
                skeletonAnimation.state.SetAnimation(0, "06_jump", true);

                duration = skeletonAnimation.skeleton.Data.FindAnimation("06_jump").Duration;
                // Landing is scheduled at half the jump animation's length.
                LeanTween.delayedCall(this.gameObject, duration / 2, land);

                superG.startJump();
                SoundFX.stopSound("drivingLoop", "SFX");
                SoundFX.playSound("jump", "SFX");
                leftBehind.Stop();
                rightBehind.Stop();
                break;

            case State.deccalerate:
                skeletonAnimation.state.SetAnimation(0, "01_idle_stand", true);
                break;

            case State.stop:
                leftBehind.Stop();
                rightBehind.Stop();
                deccelParticle.Play();
                break;
        }

        // Set after the switch, so each case can compare against the previous state.
        state = newState;

    }

    public void changeTrack(string dir)
    {
        hideTrail();
        // Anything other than "right" plays the left animation; only "left" also plays the left
        // particles.
        string animName = "05_swipe_left";

        if (dir == "right")
        {
            ParticleMoveRight.Play();

            animName = "05_swipe_right";
        }else if(dir == "left")
        {
            ParticleMoveLeft.Play();
        }

        SoundFX.playSound("startJump", "SFX");
        skeletonAnimation.state.SetAnimation(0, animName, false);

        float duration = skeletonAnimation.skeleton.Data.FindAnimation(animName).Duration;
        LeanTween.delayedCall(this.gameObject, duration, resetDriveAnim);
    }

    public void setCrash()
    {
        hitFalse.Play();
        hit.Play();
        SoundFX.playSound("error", "SFX");
    }

    void resetDriveAnim()
    {
        setState(State.drive);
    }

    void land()
    {
        superG.landing();
        landing.Play();
        setState(State.drive);
        SoundFX.playSound("hitScratch","SFX");
    }

    void startDrive()
    {
        setState(State.drive);
    }

    public void hideTrail()
    {
        LeanTween.cancel(trail);
        // Tweening z scale to 0 over 0 seconds hides the trail at once.
        LeanTween.scaleZ(trail, 0, 0);
    }

    public void showTrail()
    {
        LeanTween.cancel(trail);
        // The trail is reset to zero and then regrown to full length over one second.
        LeanTween.scaleZ(trail, 0, 0);
        LeanTween.scaleZ(trail, 1, 1).setEase(LeanTweenType.easeOutSine);
    }

    void OnTriggerEnter(Collider coll)
    {
        SuperGTrackAsset asset = coll.transform.GetComponent<SuperGTrackAsset>();

        // Assets with isEnable false are ignored.
        if (asset && asset.isEnable)
        {
            superG.setTrackEvent(asset);
        }

        GateCollider gate = coll.transform.GetComponent<GateCollider>();
        if(gate)
        {
            gate.gate.isEnable = false;
            SoundFX.playSound("wand", "SFX");
        }

        // The finish triggers are matched by exact object name.
        if(coll.transform.name == "DeccelerateTrigger")
        {
            superG.startDeccelerate();
        }

        if (coll.transform.name == "FinalGate")
        {
            superG.stopGame();
        }
    }
}
