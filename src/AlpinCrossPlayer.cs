/*
 * Drives one racer, human or rival, through a physics-based downhill race. startGame sets the
 * state machine going, and setState then applies impulses, animations and sounds. Each frame,
 * Update makes the visible player object follow the rigidbody, raycasts down to choose ground or
 * air, tilts the figure to the slope or to the motion, steers the camera for the human, and
 * detects the goal. Ramps and obstacles drive it from outside through enterJump, exitJump and
 * setState. prepare must run before startGame, because it seeds the positions that the rotation
 * and camera code take differences against.
 */
using UnityEngine;

public class AlpinCrossPlayer : MonoBehaviour
{
    public string playerName;
    public AlpinCross controller;
    public bool isRival;
    public Spine.Unity.SkeletonAnimation anim;
    /// <summary>
    /// Used in this order: waiting, ready, starting, then driving, jumpingEnable, jumping or
    /// crashing during the race, then deccelerate after the goal and finish once stopped.
    /// </summary>
    public State state = State.waiting;
    public enum State
    {
        waiting,
        ready,
        starting,
        driving,
        jumpingEnable,
        jumping,
        crashing,
        deccelerate,
        finish,
    };
    public DriveMode driveMode = DriveMode.ground;
    public enum DriveMode
    {
        ground, air,
    };
    public JumpDirection jumpDirection = JumpDirection.up;
    public enum JumpDirection
    {
        up, down,
    }

    /// <summary>
    /// Snowboard gravity scales for a held or a released button. A rival simulates holding with
    /// pressGravity plus a quarter, so the default 5.5 becomes 6.875.
    /// </summary>
    public float pressGravity = 5.5f;
    public float releaseGravity = 1.3f;

    public Transform bottom;
    public TrailRenderer trail;
    public ParticleSystem particle, jumpParticle, deccelerateParticle;
    public Transform particleCoords;
    public float totalTime;

    public Transform finalPosition, goal, lastSlope;
    public GameObject player;
    public Rigidbody2D body;
    public bool tapJump;
    /// <summary>
    /// Placement returned by the controller's finishRace; a value of 1 picks the win animation in
    /// the finish state.
    /// </summary>
    private int result;

    /// <summary>
    /// currentCameraHit is replaced only by a successful downward hit, while currentTopCameraHit is
    /// overwritten every frame, including with a miss.
    /// </summary>
    private RaycastHit2D currentHit, currentCameraHit,currentTopCameraHit;
    public LayerMask layerMask;
    public LayerMask cameraLayerMask;

    private bool accelerate, skipHill, onTrack, lastOnTrack, betweenTracks, onLastSlope;
    /// <summary>
    /// xDivCam is the horizontal camera lead added to the camera target, velocityFactor is the
    /// braking step set at the goal, and betweenTracksValue is the 0 to 1 blend weight for the
    /// between-tracks band.
    /// </summary>
    private float betweenTracksValue, velocityFactor,xDivCam;
    /// <summary>
    /// Track-hit y from the previous frame, used by the rival's hill logic; prepare seeds it with
    /// 10.
    /// </summary>
    private float lastHit;
    private Vector3 lastPosition, currentRaytracePosition, lastRaytracePosition;
    private Vector3 defaultCamPos, camOffset;

    void Awake()
    {
        // The body stays static until the starting state, so the racer cannot slide off before the
        // race begins.
        body.bodyType = RigidbodyType2D.Static;

        switch (controller.gameType)
        {
            case AlpinCross.GameType.skiing: animGameName = "ski_cross"; break;
            case AlpinCross.GameType.snowboard: animGameName = "snowboard"; break;
        }
    }

    public void prepare()
    {
        onTrack = true;
        lastOnTrack = true;
        betweenTracks = false;
        accelerate = false;
        skipHill = false;
        onLastSlope = false;
        lastHit = 10;
        lastPosition = transform.position;
        currentRaytracePosition = transform.position;
        // The 0.1 offset makes the first slope difference (0.1, 0, 0) instead of a zero vector, so
        // the first slope angle is 0 degrees.
        lastRaytracePosition = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
        defaultCamPos = Camera.main.transform.position;
        camOffset = new Vector3(0, 0, 0);
        // camOffset holds the absolute start coordinates. Its x is added to the camera target
        // every frame and subtracted from the start lead tween.
        camOffset.x = Mathf.Abs(transform.position.x);
        camOffset.y = Mathf.Abs(transform.position.y);

        setState(State.waiting);
    }

    public void startGame()
    {
        setState(State.ready);
		if (isRival) 
		{
            float startDelay = Random.Range(0f, 0.4f);
			// Rivals do not wait for a tap; each starts by itself after a random delay of 0 to 0.4
			// seconds.
			LeanTween.delayedCall(player.gameObject, startDelay, setAutoStart);
        }
    }
	public void setAutoStart()
	{
		setState (State.starting);
	}

    /// <summary>
    /// For starting and jumping, the helper runs before state is assigned, because setJump reads
    /// the previous state (ready or jumpingEnable) to choose its force.
    /// </summary>
    public void setState(State newState)
    {
        switch (newState)
        {
            case State.waiting: anim.state.SetAnimation(0, animGameName + "_01_idle_stand", true); state = newState; body.bodyType = RigidbodyType2D.Static; break;
            case State.ready: state = newState; break;
            case State.starting: setStartingState(); state = newState; break;
            case State.driving: state = newState; break;
            case State.jumpingEnable: state = newState; break;
            case State.jumping: setJump(); state = newState; break;
            case State.crashing: setCrash(); state = newState; break;
            case State.deccelerate: anim.state.SetAnimation(0, animGameName + "_01_idle_stand", true); deccelerateParticle.Play();
                // Eases the camera lead back to 0 over one second while the racer brakes.
                LeanTween.value(gameObject, xDivCam, 0f, 1f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((float val) => { xDivCam = val; });
                // This check runs before state is assigned, so the sounds switch only on the first
                // entry into braking and not on a repeated call.
                if (state != State.deccelerate)
                {
                    SoundFX.stopSound("hitScratch", "SFX");
                    SoundFX.stopSound("airLoop", "SFX");
                    SoundFX.stopSound("drivingLoop", "SFX");
                    SoundFX.stopSound("startJump", "SFX");
                    SoundFX.playSound("deccelerate", "SFX");
                }
                state = newState;
                break;
            case State.finish: if (result == 1) anim.state.SetAnimation(0, animGameName + "_08_win", true); else anim.state.SetAnimation(0, animGameName + "_07_lose", true);
                deccelerateParticle.Stop();
                particle.Stop();
                state = newState;
                break;
        }
    }

    public void setGetSet()
    {
        anim.state.SetAnimation(0, animGameName + "_02_get_set", false);
    }

    void setStartingState()
    {
        controller.hideStopLight();
        body.bodyType = RigidbodyType2D.Dynamic;
        if (!isRival)
        {
            xDivCam = 0f;
            int camDistance = 25;
            if (controller.gameType == AlpinCross.GameType.skiing)
                camDistance = 15;
            // Example: a snowboard start at x = -5 gives camOffset.x = 5, and this tween runs from
            // 0 to 20 over 5 seconds, so the camera target ends 25 units ahead of the player.
            LeanTween.value(gameObject, 0, camDistance - camOffset.x, 5f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((float val) => { xDivCam = val; });
            // Widens the field of view to 115 over 2 seconds during the start.
            LeanTween.value(Camera.main.gameObject, Camera.main.fieldOfView, 115, 2f).setEase(LeanTweenType.easeOutCubic).setOnUpdate((float val) => {
                Camera.main.fieldOfView = val;
            });
        }
        // state is still ready at this point, so setJump takes the start branch.
        setJump();
    }

    void setJump()
    {
        if (state == State.ready)//start
        {
            switch (controller.gameType)
            {
                case AlpinCross.GameType.skiing:
                    // Start push applied in the body's own frame; snowboard uses the larger push.
                    body.AddRelativeForce(new Vector2(500, 420));
                    anim.state.SetAnimation(0, animGameName + "_03_start", false);
                    break;
                case AlpinCross.GameType.snowboard:
                    body.AddRelativeForce(new Vector2(3500, 6600));
                    anim.state.SetAnimation(0, animGameName + "_03_start", false);
                    break;
            }
        }
        else//jump
        {
            if (tapJump)
            {
                if (state == State.jumpingEnable)
                {
                    // The ramp jump force grows with the distance travelled from the ramp's start
                    // point. Example: 2 units in gives a force of (26, 38).
                    float platformDistance = Vector2.Distance(platformStartPos, transform.position);
                    Vector2 force = new Vector2(platformDistance * 13, platformDistance * 19);
                    body.AddForce(force);
                    transform.eulerAngles = new Vector3(0, 0, 0);
                }
                else
                {
                    // Fixed hop used when tapping while driving, outside a ramp.
                    body.AddForce(new Vector2(80, 1200));
                }
            }

            if (controller.gameType == AlpinCross.GameType.skiing && !isRival)
                particle.Stop();
        }
        // Cleared on every call, so a later setState(jumping) without a new tap applies no force.
        tapJump = false;
    }

    /// <summary>
    /// leftJump records that the racer has left the ramp trigger; platformStartPos is the start
    /// point of the ramp it entered last.
    /// </summary>
    bool leftJump;
    Vector3 platformStartPos;
    public void enterJump(AlpinCrossRamp jump)
    {
        leftJump = false;
        platformStartPos = jump.startPosition.position;
        setState(State.jumpingEnable);
        if (isRival)
        {
            float jumpDelay = Random.Range(0f, 1.5f);
            // A rival tries to jump after a random 0 to 1.5 seconds; setAutoJump drops the jump if
            // the rival has already left the ramp or changed state.
            LeanTween.delayedCall(gameObject, jumpDelay, setAutoJump);
        }
    }
    void setAutoJump()
    {
        if (!leftJump && state == State.jumpingEnable)
        {
            tapJump = true;
            setState(State.jumping);
        }
    }
    public void exitJump()
    {
        leftJump = true;
    }

    float startJumpTime;
    string animGameName;
    int loopingCounter;
    public void setCrash()
    {
        // Halves the horizontal speed, zeroes the vertical speed, then pops the racer upward.
        body.velocity = new Vector2(body.velocity.x / 2, 0);
        body.AddForce(new Vector2(0, 1500));
        loopingCounter = 0;
        // Starts the spin. The first spin runs with counter 0 and its completion raises the
        // counter to 1 and runs a second, eased spin; after that the counter is 2 and spinning
        // stops. That gives two full turns of -360 degrees, each lasting 0.25 seconds.
        setLooping();
        anim.state.SetAnimation(0, "ski_cross_05_jump_rudern", true);
        if (!isRival)
            SoundFX.playSound("crash", "SFX");
    }
    void setLooping()
    {
        LeanTweenType loopingType = LeanTweenType.notUsed; float loopingFactor = 0.25f;
        if (loopingCounter == 1)
        {
            loopingType = LeanTweenType.easeOutCubic; loopingFactor = 0.25f;
        }
        LeanTween.value(player.gameObject, player.transform.eulerAngles.z, player.transform.eulerAngles.z - 360f, loopingFactor).setEase(loopingType).setOnUpdate((float val) => {
            Vector3 euler = player.transform.eulerAngles;
            euler.z = val;
            player.transform.eulerAngles = euler;
        }).setOnComplete(() => {
            loopingCounter++;
            if (loopingCounter <= 1)
                setLooping();
        });
    }

    public void setDriveMode(DriveMode newDriveMode)
    {
        switch (newDriveMode)
        {
            case DriveMode.ground:
                // Also taken while starting even though the racer is already on the ground, so the
                // first touchdown after the start still plays the landing effects and enters
                // driving.
                if (!(driveMode == DriveMode.ground) || state == State.starting)
                {
                    particle.Clear();
                    particle.Play();
                    jumpParticle.Play();

                    driveMode = newDriveMode;
                    setState(State.driving);
                    anim.state.SetAnimation(0, animGameName + "_06_landing", false);
                    anim.state.AddAnimation(0, animGameName + "_04_idle_fahrt", true, 0.533f);
                    if (!isRival)
                    {
                        SoundFX.playSound("hitScratch", "SFX");
                        SoundFX.stopSound("airLoop", "SFX");
                        // The driving loop restarts at volume 0 and fades up to its default volume
                        // over 0.5 seconds.
                        SoundFX.setVolume(0, "drivingLoop", "SFX");
                        Sound drivingLoop = SoundFX.getSound("drivingLoop", "SFX");
                        if (drivingLoop)
                        {
                            SoundFX.fadeSoundToVolume(drivingLoop.defaultVolume, 0.5f, "drivingLoop", "SFX");
                            SoundFX.playSound("drivingLoop", "SFX");
                        }
                    }
                }
                break;
            case DriveMode.air:
                if (!(driveMode == DriveMode.air))
                {
                    // Update measures air time from this moment to switch jump animations.
                    startJumpTime = Time.time;
                    // While the racer is grounded, setRaycast shortens the trail by 0.05 each
                    // frame, so 0.5 fades out in 10 frames.
                    trail.time = 0.5f;
                    particle.Stop();
                    jumpParticle.Play();

                    driveMode = newDriveMode;

                    // No jump animation during the start, so the start animation keeps playing.
                    if (!(state == State.starting))
                    {
                        if (controller.gameType == AlpinCross.GameType.skiing)
                        {
                            anim.state.SetAnimation(0, animGameName + "_05_jump", false);
                            anim.state.AddAnimation(0, animGameName + "_05_jump_steady", true, 0.533f);
                        }
                        else
                        {
                            anim.state.SetAnimation(0, animGameName + "_05_jump_steady", true);
                        }
                    }
                    if (!isRival)
                    {
                        SoundFX.stopSound("drivingLoop", "SFX");
                        SoundFX.playSound("startJump", "SFX");

                        SoundFX.setVolume(0, "airLoop", "SFX");
                        Sound airLoop = SoundFX.getSound("airLoop", "SFX");
                        if (airLoop)
                        {
                            // Pitch is reset to 1 on each takeoff; Update lowers it while the
                            // racer falls.
                            airLoop.sound.pitch = 1f;
                            SoundFX.fadeSoundToVolume(airLoop.defaultVolume, 1f, "airLoop", "SFX");
                            SoundFX.playSound("airLoop", "SFX");
                        }
                    }
                }
                break;
        }

    }
    void syncCamera()
    {
        if (!isRival)
        {
            Vector3 pos = player.transform.position;
            pos.z = Camera.main.transform.position.z;
            // Aims the camera below the player by half the distance to the camera-layer surface
            // underneath. If something on the camera layer lies above, the camera aims above the
            // player by that distance instead.
            pos.y = player.transform.position.y - currentCameraHit.distance / 2;

            if (currentTopCameraHit)
                pos.y = player.transform.position.y + currentTopCameraHit.distance;

            pos.x = pos.x + xDivCam + camOffset.x;

            // Shifts the camera's z from its default by a quarter of the ground distance; for
            // example, a distance of 8 gives the default z minus 2.
            if (currentCameraHit)
                pos.z = defaultCamPos.z - currentCameraHit.distance / 4;

            float speed = 6f;
            if (controller.gameType == AlpinCross.GameType.skiing)
                speed = 12f;

            // The camera closes a fixed share of the gap each frame; at 60 fps, skiing closes
            // about 0.2 of it per frame.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, pos, speed * Time.deltaTime);
        }
    }

    void Update()
    {
        if (state != State.waiting && state != State.deccelerate && state != State.finish && state != State.finish)
        {
            totalTime += Time.fixedDeltaTime;
			
            // Only the position is copied to the visible object; setRotation sets its rotation
            // separately.
            player.transform.position = transform.position;

            if (player.transform.position.y > lastPosition.y)
                jumpDirection = JumpDirection.up;
            else
            {
                jumpDirection = JumpDirection.down;
                Sound airLoop = SoundFX.getSound("airLoop", "SFX");
                if (airLoop && !isRival)
                {
                    // While the player falls, the air loop's pitch drops by 0.0025 per frame but stays
                    // above 0.5.
                    if (airLoop.sound.isPlaying && airLoop.sound.pitch - 0.0025f > 0.5f)
                    {
                        airLoop.sound.pitch -= 0.0025f;
                    }
                }
            }

            // Raycasting first lets setRotation use this frame's hit.
            setRaycast();
            // While crashing, the spin tween owns the figure's rotation.
            if (state != State.crashing)
                setRotation();

            if (!isRival)
            {
                if (state != State.waiting && state != State.ready)
                    syncCamera();
            }

            if (state != State.deccelerate)
            {
                if (Input.GetMouseButtonDown(0) && !isRival)
                {
                    controller.gameBase.stopAutoStepBack();

                    // Because && binds tighter than ||, this reads as (skiing and jumpingEnable)
                    // or driving, both requiring the racer to be off the last slope. On a
                    // snowboard, a tap on a ramp therefore does not jump.
                    if ((controller.gameType == AlpinCross.GameType.skiing && state == State.jumpingEnable || state == State.driving) && !onLastSlope)
                    {
                        tapJump = true;
                        setState(State.jumping);
                    }
                    // Checked after the jump test. A tap in ready starts the race; setJump's start
                    // branch ignores tapJump and then clears it.
                    if (state == State.ready)
                    {
                        tapJump = true;
                        setState(State.starting);
                    }
                }

                // Snowboard control: holding the button raises gravity to gain speed on downhill
                // stretches, and releasing lowers it.
                if (controller.gameType == AlpinCross.GameType.snowboard && state != State.ready && state != State.deccelerate)
                {
                    if (!onLastSlope)
                    {
                        if (!isRival)
                        {
                            if (Input.GetMouseButton(0))
                                body.gravityScale = pressGravity;
                            else
                                body.gravityScale = releaseGravity;
                        }
                        else
                        {
                            if (state != State.deccelerate)
                            {
                                if (accelerate)
                                    body.gravityScale = pressGravity + (pressGravity / 4);
                                else
                                    body.gravityScale = releaseGravity;
                            }
                            else
                            {
                                body.gravityScale = releaseGravity;
                            }
                        }
                    }
                }

                // Rival hill logic compares the track hit's y with last frame's. Falling terrain
                // sets accelerate unless skipHill is set, and rising terrain clears both flags.
                // skipHill is set when upward speed exceeds a random 3.5 to 7, so a rival
                // sometimes does not press over a crest.
                if (isRival && currentHit && controller.gameType == AlpinCross.GameType.snowboard)
                {
                    float hit = currentHit.distance;

                    if (body.velocity.y > Random.Range(3.5f, 7))
                        skipHill = true;

                    hit = currentHit.point.y;
                    if (!skipHill && hit < lastHit)
                        accelerate = true;
                    if (hit > lastHit)
                    {
                        skipHill = false;
                        accelerate = false;
                    }

                    lastHit = hit;
                }
            }

            if (!onLastSlope)
            {
                // Past the last slope, tap-jumps and gravity control stop and snowboard gravity
                // stays released.
                if (transform.position.x > lastSlope.position.x)
                {
                    onLastSlope = true;
                    if (controller.gameType == AlpinCross.GameType.snowboard)
                        body.gravityScale = releaseGravity;
                }
            }

            if (state != State.deccelerate)
            {
                if (transform.position.x > goal.position.x)
                {
                    float extraDistance = 0f;
                    if (isRival)
                        extraDistance = Random.Range(0f, 3f);
                    // Each frame subtracts twice velocityFactor, so the racer stops after about
                    // brakeDistance / 2 frames; a rival's random extra of up to 3 stretches that distance.
                    float brakeDistance = Mathf.Abs(transform.position.x - finalPosition.position.x) + extraDistance;
                    // Example: a horizontal speed of 12 with a brakeDistance of 6 gives a factor
                    // of 2, so speed drops 4 per frame: 12, 8, 4, then 0.
                    velocityFactor = body.velocity.x / brakeDistance;
                    setState(State.deccelerate);
                    // finishRace is called once, on the frame the goal is crossed; the finish
                    // state later reads its result.
                    result = controller.gameBase.finishRace(playerName);
                }
            }

            // Stored last, so next frame's direction and rotation differences compare against this
            // frame.
            lastPosition = transform.position;
            lastRaytracePosition = currentRaytracePosition;

            if (driveMode == DriveMode.air)
            {
                // Air animation chain: after 0.25 seconds jump_steady switches to jump_row, and
                // after 0.5 seconds jump_row switches to rudern. It runs only when the current
                // track entry's text matches these ski_cross names exactly.
                if (Time.time - startJumpTime > 0.25f && anim.state.GetCurrent(0).ToString() == "ski_cross_05_jump_steady")
                {
                    anim.state.SetAnimation(0, "ski_cross_05_jump_row", true);
                }
                if (Time.time - startJumpTime > 0.5f && anim.state.GetCurrent(0).ToString() == "ski_cross_05_jump_row")
                {
                    anim.state.SetAnimation(0, "ski_cross_05_jump_rudern", true);
                }
            }
        }

        if (state == State.deccelerate)
        {
            body.gravityScale = releaseGravity;
            // Subtracts twice velocityFactor each frame until the next step would fall below 0.05.
            // Then it zeroes the horizontal speed, settles the raycast and rotation, and enters
            // finish.
            if (body.velocity.x - (velocityFactor * 2) >= 0.05f)
            {
                body.velocity = new Vector2(body.velocity.x - (velocityFactor * 2), body.velocity.y);
            }
            else
            {
                body.velocity = new Vector2(0, body.velocity.y);

                setRaycast();
                setRotation();
                setState(State.finish);
            }

            player.transform.position = transform.position;

            if (!isRival)
                syncCamera();
        }

        if (state == State.finish)
        {
            body.gravityScale = releaseGravity;

            // A racer still airborne at the finish sets setToGround, and the body is made static
            // once it lands. If the racer was already on the ground, setToGround stays false and
            // the body stays dynamic.
            if (driveMode == DriveMode.air)
            {
                setToGround = true;
                player.transform.position = transform.position;
            }
            else
            {
                if (setToGround && driveMode == DriveMode.ground)
                {
                    body.bodyType = RigidbodyType2D.Static;
                }
            }

            setRaycast();
            syncCamera();
            setRotation();
            // Forces the figure upright every finish frame, overriding the setRotation call just
            // before it.
            player.transform.rotation = Quaternion.Euler(0, 0, 0);
        }

        // The ground particle follows the feet and eases toward the figure's rotation at 6 times
        // deltaTime.
        if (driveMode == DriveMode.ground && state != State.jumping)
        {
            particle.transform.position = particleCoords.transform.position;
            particle.transform.rotation = Quaternion.Lerp(particle.transform.rotation, player.transform.rotation, 6 * Time.deltaTime);
        }

    }


    bool setToGround;
    /// <summary>
    /// The human also casts camera-layer rays for syncCamera. Every racer then casts 500 units down
    /// on layerMask, and only hits on objects whose name contains "Track" are used.
    /// </summary>
    void setRaycast()
    {

        if (!isRival)
        {
            Ray2D ray = new Ray2D(new Vector2(bottom.position.x, bottom.position.y), Vector3.down);
            RaycastHit2D camHit = Physics2D.Raycast(ray.origin, ray.direction, 500f, cameraLayerMask);

            if (camHit)
                currentCameraHit = camHit;

            ray = new Ray2D(new Vector2(bottom.position.x, bottom.position.y), Vector3.up);
			camHit = Physics2D.Raycast(ray.origin, ray.direction, 500f, cameraLayerMask);

			Ray2D topRay = new Ray2D(new Vector2(bottom.position.x, bottom.position.y), Vector3.up);
			RaycastHit2D topCamHit = Physics2D.Raycast(topRay.origin, topRay.direction, 500f, cameraLayerMask);

			currentTopCameraHit = topCamHit;
        }

        Ray2D rayBottom = new Ray2D(new Vector2(bottom.position.x, bottom.position.y), Vector3.down);
        RaycastHit2D hit = Physics2D.Raycast(rayBottom.origin, rayBottom.direction, 500f, layerMask);

        if (hit)
        {
            if (hit.transform.gameObject.name.Contains("Track"))
            {
                currentRaytracePosition = hit.point;
                currentHit = hit;

                // Not applied in waiting, ready or deccelerate. A hit distance of 0.35 or less
                // counts as ground, and anything farther counts as air.
                if (state == State.driving || state == State.jumping || state == State.jumpingEnable || state == State.starting || state == State.crashing || state == State.finish)
                {
                    if (hit.distance <= 0.35f)
                    {
                        if (driveMode != DriveMode.ground)
                        {
                            setDriveMode(DriveMode.ground);
                        }
                        if (trail.time - 0.05f > 0)
                            trail.time -= 0.05f;
                        else
                            trail.time = 0f;
                    }
                    else
                    {
                        if (driveMode != DriveMode.air)
                            setDriveMode(DriveMode.air);
                    }
                }

                // Bands for setRotation: below 0.55 is on track, 0.55 to 1 is between tracks, and
                // beyond 1 is off track. In the middle band onTrack keeps its previous value, and
                // betweenTracks stays set after returning below 0.55 unless onTrack was false just
                // before.
                if (hit.distance < 0.55f)
                {
                    onTrack = true;
                    if (lastOnTrack != onTrack)
                    {
                        // On regaining the track this cancels every LeanTween attached to this
                        // object, including the camera-lead tweens and a rival's pending auto-jump
                        // call.
                        LeanTween.cancel(gameObject);
                        betweenTracks = false;
                    }
                }
                else if (hit.distance >= 0.5f && hit.distance <= 1f)
                {
                    betweenTracks = true;
                    betweenTracksValue = Utils.convertRange(0.5f, 1f, 0f, 1f, hit.distance);
                }
                else
                {
                    onTrack = false;
                    betweenTracks = false;
                }

                lastOnTrack = onTrack;
            }
        }
    }

    /// <summary>
    /// In Update this runs before the snowboard input block, so off the last slope that block
    /// overwrites the gravity set here within the same frame.
    /// </summary>
    void setRotation()
    {
        if (controller.gameType == AlpinCross.GameType.snowboard)
        {
            if (body.velocity.y > 0 && onTrack)
            {
                accelerate = false;
                body.gravityScale = 0.5f;
            }
            // Below a horizontal speed of 5, the body gets low gravity and a negative torque;
            // braking is excluded.
            if (body.velocity.x < 5 && state != State.deccelerate)
            {
                body.gravityScale = 0.3f;
                body.AddTorque(-50);
            }
        }

        if (betweenTracks && totalTime > 0.1f)
        {
            Vector3 diff;
            // Always takes the difference pointing toward +x, so the angle stays within -90 to 90
            // degrees; a step of (1, -1) gives -45 degrees.
            if (currentRaytracePosition.x > lastRaytracePosition.x)
                diff = currentRaytracePosition - lastRaytracePosition;
            else
                diff = lastRaytracePosition - currentRaytracePosition;

            float rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
            Quaternion slopeRotation = Quaternion.Euler(0f, 0f, rot_z);

            if (transform.position.x > lastPosition.x)
                diff = transform.position - lastPosition;
            else
                diff = lastPosition - transform.position;

            rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
            Quaternion motionRotation = Quaternion.Euler(0f, 0f, rot_z);

            // Between tracks, the figure blends from the slope angle toward the motion angle as
            // the hit distance grows.
            player.transform.rotation = Quaternion.Lerp(slopeRotation, motionRotation, betweenTracksValue);
        }
        else if (onTrack && totalTime > 0.1f)
        {
            Vector3 diff;
            if (currentRaytracePosition.x > lastRaytracePosition.x)
                diff = currentRaytracePosition - lastRaytracePosition;
            else
                diff = lastRaytracePosition - currentRaytracePosition;

            float rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
            Quaternion slopeRotation = Quaternion.Euler(0f, 0f, rot_z);

            player.transform.rotation = slopeRotation;
        }
        else if (!onTrack && totalTime > 0.1f)
        {
            Vector3 diff;
            if (transform.position.x > lastPosition.x)
                diff = transform.position - lastPosition;
            else
                diff = lastPosition - transform.position;

            float rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
            Quaternion motionRotation = Quaternion.Euler(0f, 0f, rot_z);

            // Off track, the figure eases toward its direction of motion at 2 times deltaTime per
            // frame.
            player.transform.rotation = Quaternion.Lerp(player.transform.rotation, motionRotation, 2 * Time.deltaTime);
        }
    }
}
