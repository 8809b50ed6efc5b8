/*
 * Steers a skier down a slalom course. A separate Rigidbody2D, triggerBody, carries the heading
 * and velocity, and move copies its position to the visible transform and moves the camera after
 * it. setState(start) ramps the speed to maxSpeed over 2 s and plays the start animation, after
 * which drive begins. From then on move turns the body according to horizontal drags and switches
 * between driveLeft and driveRight by the sign of the tilt. Entering the trigger named "Finish"
 * starts decelerate, which leads to stop after 1 s. prepareRetry returns the body, camera, effects
 * and sounds to the start.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Spine.Unity;

public class SkiSlalomPlayer : MonoBehaviour
{
    public enum Direction
    {
        forward,
        left,
        right
    }
    public enum State
    {
        waiting,
        prepare,
        start,
        drive,
        driveLeft,
        driveRight,
        decelerate,
        stop,
        reset
    }

    public Rigidbody2D triggerBody;

    public SkeletonAnimation skeletonAnimation;

    public ParticleSystem behindParticle;
    public ParticleSystem leftParticle;
    public ParticleSystem rightParticle;

    public SkiSlalom controller;

    public GameObject leftArrow;
    public GameObject rightArrow;

    public TrailRenderer trail;

    public State state = State.waiting;
    public Direction direction = Direction.forward;

    Vector3 startPosition;

    float cameraOffset;
    float lastDistance;

    float currentSpeed;

    private int rotationPercent = 0;

    Vector3 lastTouchPos;
    Vector3 startTouchPos;

    float accelerationMax;
    float acceleration;

    float maxSpeed = 25f;

    private void Start()
    {
        // This vertical gap is what syncCamera and prepareRetry keep between the camera and the
        // skier.
        cameraOffset = Camera.main.transform.position.y - transform.position.y;
        startPosition = transform.position;
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
        setState(State.waiting);
    }

    public void prepare()
    {
        // Lines the physics body up with the visible skier, because later movement copies the
        // body's position back to the skier.
        triggerBody.transform.position = transform.position;
        direction = Direction.forward;
        setState(State.prepare);
        acceleration = 0f;
        currentSpeed = 0f;
        print("prepare");
  
    }

    public void prepareRetry()
    {
        transform.position = startPosition;
        triggerBody.transform.position = startPosition;
        triggerBody.velocity = new Vector2(0f, 0f);
        triggerBody.transform.eulerAngles = new Vector3(0f, 0f, 0f);

        Vector3 camPos = startPosition;
        camPos.y += cameraOffset;
        camPos.z = Camera.main.transform.position.z;
        Camera.main.transform.position = camPos;
        behindParticle.Stop();
        leftParticle.Stop();
        rightParticle.Stop();
        trail.Clear();
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);

        SoundFX.stopSound("drivingLoop", "SFX");
        SoundFX.stopSound("curve", "SFX");
        SoundFX.stopSound("hitScratch", "SFX");

        setState(State.waiting);
    }

    public void setState(State newState)
    {
        float duration = 0f;
        switch (newState)
        {
            case State.waiting:
                skeletonAnimation.timeScale = 1f;
                skeletonAnimation.state.SetAnimation(0, "01_idle", true);
                break;
            case State.prepare:
                break;
            case State.start:
                setStartAcceleration();
                skeletonAnimation.timeScale = 1f;
                skeletonAnimation.state.SetAnimation(0, "02_start", false);
                duration = skeletonAnimation.skeleton.Data.FindAnimation("02_start").Duration;
                LeanTween.delayedCall(gameObject, duration, setDriveState);

                SoundFX.playSound("hitScratch", "SFX");
                behindParticle.Play();

                break;
            case State.drive:
                SoundFX.playSingleSound("drivingLoop", false);
                // With timeScale 0 the turn clip does not play by itself. playTurnAnim poses it
                // frame by frame from the current tilt.
                skeletonAnimation.timeScale = 0f;
                skeletonAnimation.state.SetAnimation(0, "03_turn", true);
                break;
            case State.driveRight:
                rightParticle.Play();
                SoundFX.playSound("curve", "SFX");
                break;
            case State.driveLeft:
                leftParticle.Play();
                SoundFX.playSound("curve", "SFX");
                break;
            case State.decelerate:
                controller.gameInterface.stopStopWatch();
                skeletonAnimation.timeScale = 1f;
                skeletonAnimation.state.SetAnimation(0, "01_idle", true);
                SoundFX.playSound("deccelerate", "SFX");
                SoundFX.stopSound("drivingLoop", "SFX");

                // Cancels pending tweens and delayed calls on this object, such as the start speed
                // ramp and setDriveState, so they cannot override the slowdown or the state.
                LeanTween.cancel(gameObject);
                // Eases the vertical velocity to 0 over 1 s and then enters stop.
                LeanTween.value(gameObject, triggerBody.velocity.y, 0f, 1f).setOnUpdate((float val) => {
                    currentSpeed = val;
                    triggerBody.velocity = new Vector2(0f, currentSpeed);
                }).setOnComplete(()=>
                {
                    setState(State.stop);
                });
                break;

            case State.stop:
                // The win animation plays if fieteTime is lower than or equal to both other times,
                // so a tie counts as a win.
                if (controller.gameInterface.fieteTime <= controller.gameInterface.heinTime &&
                        controller.gameInterface.fieteTime <= controller.gameInterface.hinnerkTime)
                {
                    skeletonAnimation.timeScale = 1f;
                    skeletonAnimation.state.SetAnimation(0, "06_win", true);
                }
                else
                {
                    skeletonAnimation.timeScale = 1f;
                    skeletonAnimation.state.SetAnimation(0, "07_lose", true);
                }
                behindParticle.Stop();
                leftParticle.Stop();
                rightParticle.Stop();

                controller.setFinish();
                break;
            case State.reset:
                break;
        }
        state = newState;
    }

    void setDriveState()
    {
        setState(State.drive);
    }

    public void setPenalty()
    {
        SoundFX.playSound("error", "SFX");
        controller.gameInterface.addPenaltyPoint();
    }

    public void setMouseOffset()
    {
        startTouchPos = Input.mousePosition;
        lastTouchPos = startTouchPos;
    }

    public void setTouchEnd()
    {
    }

    void playTurnAnim()
    {
        skeletonAnimation.timeScale = 0f;

        Spine.Animation animation = skeletonAnimation.skeleton.Data.FindAnimation("03_turn");
        float duration = animation.Duration;

        // Maps the tilt onto the clip. A tilt of 0 gives 0.5, the middle of the clip, and a
        // rotationPercent of 40 gives 0.7.
        float clipFraction = (50 + rotationPercent * 0.5f) * 0.01f;
        float targetTime = animation.Duration * clipFraction;

        animation.Apply(skeletonAnimation.skeleton, 0f, targetTime, true, null, 1f, Spine.MixPose.Current, Spine.MixDirection.In);
        skeletonAnimation.skeleton.Update(Time.deltaTime);
        skeletonAnimation.skeleton.UpdateWorldTransform();
    }

    /// <summary>
    /// Turn frames are posed only in the active states (drive, driveLeft, driveRight); start plays
    /// its own animation.
    /// </summary>
    void Update()
    {
        if (state != State.waiting &&
            state != State.prepare &&
            state != State.start &&
            state != State.decelerate &&
            state != State.stop &&
            state != State.reset)
        {
            playTurnAnim();
        }
    }

    public void move(bool mouseIsDown)
    {
        // During decelerate the tween sets the velocity, so the skier only follows the body.
        if (state == State.decelerate)
        {
            transform.position = triggerBody.transform.position;
        }

        if (state != State.decelerate &&
            state != State.stop &&
            state != State.reset &&
            state != State.waiting)
        {
            if (mouseIsDown && state != State.waiting && state != State.prepare)
            {
                // When the horizontal drag direction reverses, the reference point is reset, so
                // distance counts only from the last reversal.
                if (Input.mousePosition.x > lastTouchPos.x && direction != Direction.right)
                {
                    direction = Direction.right;
                    startTouchPos = Input.mousePosition;
                }
                else if (Input.mousePosition.x < lastTouchPos.x && direction != Direction.left)
                {
                    direction = Direction.left;
                    startTouchPos = Input.mousePosition;
                }

                float distance = Input.mousePosition.x - startTouchPos.x;
                // Heading changes only in calls where the drag distance changed, so holding still
                // stops turning. Each such change adds distance × 0.008 degrees, so a 100 px drag
                // adds 0.8°.
                if (!distance.Equals(lastDistance))
                {
                    float zRotation = triggerBody.transform.eulerAngles.z + distance * 0.008f;
                    // Euler z lies in 0..360, so this keeps the heading within 80 degrees either
                    // side of straight (0..80 or 280..360).
                    if (zRotation > 80f && zRotation < 180)
                    {
                        zRotation = 80f;
                    }

                    if (zRotation < 280 && zRotation > 180)
                    {
                        zRotation = 280;
                    }

                    Vector3 rotation = new Vector3(0, 0, zRotation);
                    triggerBody.transform.eulerAngles = new Vector3(0, 0, zRotation);
                }

                lastDistance = distance;
            }
            float eulerZ = triggerBody.transform.eulerAngles.z;

            // Converts 0..360 to a signed angle, so 300 becomes -60. The sign of rotationPercent
            // then chooses driveRight or driveLeft.
            if (triggerBody.transform.eulerAngles.z > 180)
            {
                eulerZ = -(360 - triggerBody.transform.eulerAngles.z);
            }

            rotationPercent = (int)Utils.getPercent(90, eulerZ);
            // Tilt slows the skier. A rotationPercent of 40 takes 4 off the speed, so 25 becomes
            // 21.
            float decceleration = Mathf.Abs(rotationPercent) * 0.1f;

            float realSpeed = currentSpeed - decceleration;


            if (rotationPercent > 0)
            {
                if (state != State.driveRight)
                {
                    setState(State.driveRight);
                    acceleration = 0;
                }
            }
            else if (rotationPercent < 0)
            {
                if (state != State.driveLeft)
                {
                    setState(State.driveLeft);
                    acceleration = 0;
                }
            }

            if ((realSpeed - acceleration) > 0)
            {
                realSpeed -= acceleration;
            }
            else
            {
                // If the penalty would reach zero or below, the skier falls back to a speed of 4
                // and does not stop.
                realSpeed = 4f;
            }

            // The motion follows the body's down axis, so an unrotated skier moves toward negative
            // y and a rotated one slides sideways.
            triggerBody.velocity = (Vector2)(-triggerBody.transform.up * realSpeed);
            transform.position = triggerBody.transform.position;
            lastTouchPos = Input.mousePosition;
            
            // The spray behind the skier runs only above a speed of 12.
            if (realSpeed <= 12)
            {
                behindParticle.Stop();
            }
            else
            {
                if (!behindParticle.isPlaying)
                {
                    behindParticle.Play();
                }
            }
        }
        else if (state == State.stop)
        {
            // Once stopped, currentSpeed still holds the 0 that the decelerate tween left.
            triggerBody.velocity = new Vector2(0f, currentSpeed);
            transform.position = triggerBody.transform.position;
        }

        
        // The camera stays put before the run starts and after reset.
        if (state != State.reset &&
                state != State.waiting &&
                state != State.prepare)
        {
            syncCamera();
        }
    }

    public void setCollision(SkiSlalomBorder.State borderState)
    {
        if (borderState == SkiSlalomBorder.State.left)
        {
            // Touching a border while heading into it shows the arrow pointing back toward the
            // course. Heading away from the border hides that arrow.
            if (direction == Direction.left)
            {
                rightArrow.SetActive(true);
            }
            else
            {
                rightArrow.SetActive(false);
            }
        }

        if (borderState == SkiSlalomBorder.State.right)
        {
            if (direction == Direction.right)
            {
                leftArrow.SetActive(true);
            }
            else
            {
                leftArrow.SetActive(false);
            }
        }

        // An abort border ends the game through the controller.
        if (borderState == SkiSlalomBorder.State.abort)
        {
            controller.stopGame();
        }

    }

    public void stopCollision()
    {
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
    }

    void resetGame()
    {
        setState(State.reset);
    }

    void setStartAcceleration()
    {
        LeanTween.value(gameObject, currentSpeed, maxSpeed, 2f).setEase(LeanTweenType.notUsed)
            .setOnUpdate((float val) => {
                currentSpeed = val;
            }).setOnComplete(() =>
             {
                setState(State.drive);
            });
    }

    void setAcceleration()
    {
        // Eases the turn penalty back to 0 over 0.3 s.
        LeanTween.value(gameObject, acceleration, 0f, 0.3f).setEase(LeanTweenType.notUsed)
            .setOnUpdate((float val) =>
            {
                acceleration = val;
            });
    }

    public void syncCamera()
    {
        Vector3 camPos = Camera.main.transform.position;
        Vector3 targetPos = new Vector3(camPos.x, transform.position.y + cameraOffset, camPos.z);
        // The camera follows the skier in x directly and in y at the recorded offset. Its z never
        // changes.
        targetPos.x = transform.position.x;
        Camera.main.transform.position = targetPos;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // decelerate is entered only once, even if the finish trigger fires again.
        if (coll.transform.name == "Finish")
        {
            if (state != State.decelerate)
            {
                setState(State.decelerate);
            }
        }
    }

}
