/*
 * Runs one ski jumper through a jump as a state machine that moves from waiting, ready and
 * starting through driving, the take-off window, flight or a fall, landing and deceleration to
 * finish. Each step in setState or its helpers swaps Spine animations, particles, sounds and
 * LeanTween camera tweens. The body stays Static until the start delay ends and again once it has
 * stopped. A caller must run prepare, then startGame and setAutoStart, and must call onUpdate
 * repeatedly. Each onUpdate call casts rays below and above the jumper, tilts it to the slope or
 * its motion, moves the camera, and checks for landing and the goal.
 */
using UnityEngine;

/// <summary>The ski jumping player.</summary>
public class SkiJumpingPlayer : MonoBehaviour
{
    /// <summary>The player's name.</summary>
    public string playerName;

    /// <summary>The controller.</summary>
    public Skijumping controller;

    /// <summary>The animation.</summary>
    public Spine.Unity.SkeletonAnimation anim;

    /// <summary>The state.</summary>
    public State state;

    /// <summary>The jump direction.</summary>
    public JumpDirection jumpDirection;

    /// <summary>The jump off position.</summary>
    public Transform jumpOffPosition;

    /// <summary>The bottom.</summary>
    public Transform bottom;

    /// <summary>The trail.</summary>
    public TrailRenderer trail;

    /// <summary>The particle.</summary>
    public ParticleSystem particle;

    /// <summary>The jump particle.</summary>
    public ParticleSystem jumpParticle;

    /// <summary>The deccelerate particle.</summary>
    public ParticleSystem deccelerateParticle;

    /// <summary>The crash particle.</summary>
    public ParticleSystem crashParticle;

    /// <summary>The particle coordinates.</summary>
    public Transform particleCoords;

    /// <summary>The total time.</summary>
    public float totalTime;

    /// <summary>The final position.</summary>
    public Transform finalPosition;

    /// <summary>The goal.</summary>
    public Transform goal;

    /// <summary>The zoom in.</summary>
    private bool zoomIn;

    /// <summary>The player.</summary>
    public GameObject player;

    /// <summary>The body.</summary>
    public Rigidbody2D body;

    /// <summary>The ground trail 01.</summary>
    public GameObject groundTrail01;

    /// <summary>The ground trail 02.</summary>
    public GameObject groundTrail02;

    /// <summary>true to tap jump.</summary>
    public bool tapJump;

    /// <summary>The result.</summary>
    private int result;

    /// <summary>The current hit.</summary>
    private RaycastHit2D currentHit;

    /// <summary>The current camera hit.</summary>
    private RaycastHit2D currentCameraHit;

    /// <summary>The current top camera hit.</summary>
    private RaycastHit2D currentTopCameraHit;

    /// <summary>The layer mask.</summary>
    public LayerMask layerMask;

    /// <summary>The camera layer mask.</summary>
    public LayerMask cameraLayerMask;

    /// <summary>true to on track.</summary>
    private bool onTrack = false;

    /// <summary>true to last on track.</summary>
    private bool lastOnTrack = false;

    /// <summary>true to between tracks.</summary>
    private bool betweenTracks = false;

    /// <summary>true to jump reset.</summary>
    private bool jumpReset = false;

    /// <summary>true to set telemark.</summary>
    private bool setTelemark = false;

    /// <summary>true to set crash.</summary>
    private bool setCrash = false;

    /// <summary>Z-coordinate of the factor.</summary>
    private float zFactor = 3.0f;

    /// <summary>The between tracks value.</summary>
    private float betweenTracksValue;

    /// <summary>The velocity factor.</summary>
    private float velocityFactor;

    /// <summary>The div cam.</summary>
    private float xDivCam;

    /// <summary>The last hit.</summary>
    private float lastHit;

    /// <summary>The last position.</summary>
    private Vector3 lastPosition;

    /// <summary>The current raytrace position.</summary>
    private Vector3 currentRaytracePosition;

    /// <summary>The last raytrace position.</summary>
    private Vector3 lastRaytracePosition;

    /// <summary>The default camera position.</summary>
    private Vector3 defaultCamPos;

    /// <summary>The cam offset.</summary>
    private Vector3 camOffset;

    /// <summary>Time of the start jump.</summary>
    private float startJumpTime;

    /// <summary>The default gravity.</summary>
    private float defaultGravity;

    /// <summary>The flight gravity.</summary>
    private float flightGravity;

    /// <summary>The distance of the last hit.</summary>
    private float lastHitDistance;

    /// <summary>The start angle.</summary>
    public float startAngle = 0.0f;

    /// <summary>The platform start position.</summary>
    private Vector3 platformStartPos;

    /// <summary>The maximum distance.</summary>
    private float maxDistance;

    /// <summary>Start this object.</summary>
    private void Start()
    {
        // Static keeps the jumper fixed at the start until setStartingState switches the body to
        // Dynamic.
        body.bodyType = RigidbodyType2D.Static;
        defaultGravity = body.gravityScale;
    }

    /// <summary>The prepare.</summary>
    public void prepare()
    {
        // Clears every per-run flag so a repeated run starts like the first one; this must come
        // before startGame because it also records the camera baseline and enters the waiting
        // state.
        onTrack = true;
        lastOnTrack = true;
        betweenTracks = false;
        jumpReset = false;
        setTelemark = false;
        setCrash = false;
        groundTrail01.SetActive(false);
        groundTrail02.SetActive(false);
        lastHit = 10;
        // With lastHitDistance at 0, the first onUpdate reads any ground hit at a positive
        // distance as moving up.
        lastHitDistance = 0;

        lastPosition = transform.position;
        currentRaytracePosition = transform.position;
        // Putting the last trace point 0.1 to the right means setRotation's flip makes the first
        // slope direction (0.1, 0), an angle of 0 degrees, rather than a zero vector.
        lastRaytracePosition = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
        defaultCamPos = Camera.main.transform.position;
        defaultGravity = body.gravityScale;
        // camOffset holds the absolute start coordinates, which syncCamera adds to the jumper's
        // position; a start at (-40, 12) gives an offset of (40, 12).
        camOffset = new Vector3(0, 0, 0);
        camOffset.x = Mathf.Abs(transform.position.x);
        camOffset.y = Mathf.Abs(transform.position.y);
        trail.time = 0;
        setState(State.waiting);
    }

    /// <summary>Starts a game.</summary>
    public void startGame()
    {
        setState(State.ready);
    }

    /// <summary>Sets an automatic start.</summary>
    public void setAutoStart()
    {
        setState(State.starting);
    }

    /// <summary>The state.</summary>
    public enum State { waiting, ready, starting, driving, jumpingEnable, jumping, falling, landing, deccelerate, finish };

    /// <summary>Sets a state.</summary>
    /// <param name="newState">State of the new.</param>
    public void setState(State newState)
    {
        switch (newState)
        {
            case State.waiting:
                anim.state.SetAnimation(0, "ski_jump_01_idle", true);
                state = newState;
                // Back to Static so the body no longer falls or slides while waiting.
                body.bodyType = RigidbodyType2D.Static;
                break;

            case State.ready:
                state = newState;
                break;

            case State.starting:
                state = newState;
                anim.state.SetAnimation(0, "ski_jump_02_start", false);
                // The 0.2 s delay lets the start animation begin before setStartingState releases
                // the body and switches to driving.
                LeanTween.delayedCall(gameObject, 0.2f, setStartingState);

                // The loop is muted first and then faded to its default volume over 0.5 s; if
                // getSound returns nothing, the fade and play are skipped.
                SoundFX.setVolume(0f, "drivingLoop");
                Sound drivingLoopS = SoundFX.getSound("drivingLoop");
                if (drivingLoopS)
                {
                    SoundFX.fadeSoundToVolume(drivingLoopS.defaultVolume, 0.5f, "drivingLoop");
                    SoundFX.playSound("drivingLoop");
                }
                break;

            case State.driving:
                state = newState;
                break;

            case State.jumpingEnable:
                state = newState;
                break;

            case State.jumping:
                // No state is set here. setJump decides: in tap mode it moves to jumping only from
                // jumpingEnable, and otherwise it goes to falling.
                setJump();
                break;

            case State.falling:
                state = newState;
                break;

            case State.landing:
                // setLanding runs before the state changes, so it still sees jumping or falling
                // and picks the telemark or bad landing and the distance bonus from that.
                setLanding();
                state = newState;
                break;

            case State.deccelerate:
                setDeccelerate();
                state = newState;
                break;

            case State.finish:
                // Only a fieteDistance strictly greater than both others plays the win animation,
                // so a tie plays the lose animation.
                if (controller.gameInterface.fieteDistance > controller.gameInterface.heinDistance && controller.gameInterface.fieteDistance > controller.gameInterface.hinnerkDistance)
                {
                    anim.state.SetAnimation(0, "ski_jump_07_win", true);
                }
                else
                {
                    anim.state.SetAnimation(0, "ski_jump_06_lose", true);
                }
                deccelerateParticle.Stop();
                particle.Stop();
                controller.setResult();
                state = newState;
                break;
        }
    }

    /// <summary>Sets the starting state.</summary>
    private void setStartingState()
    {
        controller.hideStopLight();
        setState(State.driving);
        // The ride loop is queued 0.6 s after the start animation.
        anim.state.AddAnimation(0, "ski_jump_03_idle_fahrt", true, 0.6f);
        body.bodyType = RigidbodyType2D.Dynamic;

        xDivCam = 0;
        // xDivCam eases from 0 to 3 over 2 s, and syncCamera adds it to the camera x so the camera
        // leads the jumper.
        LeanTween.value(gameObject, 0, 3, 2).setEase(LeanTweenType.easeOutCubic).setOnUpdate((float val) =>
        {
            xDivCam = val;
        });

        LeanTween.value(Camera.main.gameObject, Camera.main.fieldOfView, 115f, 2).setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate((float val) =>
        {
            Camera.main.fieldOfView = val;
        });
    }

    /// <summary>Sets a jump.</summary>
    private void setJump()
    {
        string flightAnimation = "ski_jump_05_flight";
        if (tapJump)
        {
            if (state == State.jumpingEnable)
            {
                state = State.jumping;
                // Take-off force grows with the square of the distance from the platform start. An
                // xDist of 10 gives Xlength 5 and force (25, 90), and an xDist of 20 gives Xlength
                // 20 and force (100, 360).
                float xDist = Vector2.Distance(platformStartPos, transform.position);
                float Xlength = (xDist * xDist) / 20;
                // Flight uses a third of the default gravity until setLanding restores it.
                body.gravityScale = defaultGravity / 3;
                Vector2 force = new Vector2(Xlength * 5, Xlength * 18);
                body.AddForce(force);
                transform.eulerAngles = new Vector3(0, 0, 5);
                anim.state.AddAnimation(0, "ski_jump_05_flight", true, 0.4f);
                // Compares the straight-line distance travelled with the platform's horizontal
                // length less 0.2 to choose the sound.
                if (xDist >= jumpOffPosition.position.x - platformStartPos.x - 0.2f)
                {
                    SoundFX.playSound("wand");
                }
                else {
                    SoundFX.playSound("swoosh");
                }
            }
        }
        else
        {
            // Without tap mode, take-off counts as failed. setCrash makes the first hill contact
            // play the crash particle, an upward kick of 100 follows, and the state becomes
            // falling.
            flightAnimation = "ski_jump_05_flight_struggle";
            setCrash = true;
            particle.Stop();
            body.AddForce(new Vector2(0, 100));
            setState(State.falling);
        }

        // The steps from here run in both branches.
        anim.state.SetAnimation(0, "ski_jump_04_jump", false);
        anim.state.AddAnimation(0, flightAnimation, true, 0.4f);

        flightGravity = body.gravityScale;
        trail.time = 0.5f;

        // startJumpTime gives setRaycast a 0.2 s window after take-off in which no landing is
        // detected.
        startJumpTime = Time.time;
        LeanTween.value(Camera.main.gameObject, Camera.main.fieldOfView, 85f, 1).setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate((float val) =>
        {
        });

        // The camera lead eases to -camOffset.x over 2 s, which cancels the camOffset.x added in
        // syncCamera, so the camera x converges on the jumper's x.
        LeanTween.value(gameObject, xDivCam, -camOffset.x, 2).setEase(LeanTweenType.easeOutCubic).setOnUpdate(
            (float val) =>
            {
                xDivCam = val;
            });

        SoundFX.stopSound("drivingLoop");
        SoundFX.playSound("startJump");

        SoundFX.setVolume(0f, "airLoop");
        Sound airLoopS = SoundFX.getSound("airLoop");
        if (airLoopS)
        {
            // Pitch resets to 1 because onUpdate lowers it while the jumper descends.
            airLoopS.sound.pitch = 1f;
            SoundFX.fadeSoundToVolume(airLoopS.defaultVolume, 1f, "airLoop");
            SoundFX.playSound("airLoop");
        }
    }

    /// <summary>Resets the jumping.</summary>
    public void resetJumping()
    {
        // jumpReset turns off the struggle check in setRaycast until prepare runs again. The state
        // is set directly, so no take-off force, camera tween or extra sound is applied apart from
        // the one below.
        jumpReset = true;
        setCrash = false;
        transform.eulerAngles = new Vector3(0, 0, -35);
        anim.state.AddAnimation(0, "ski_jump_05_flight", true, 0.4f);
        state = State.jumping;
        SoundFX.playSound("wand");
    }

    /// <summary>Enter jump.</summary>
    /// <param name="jump">The jump.</param>
    public void enterJump(JumpOffPlatform jump)
    {
        // setJump measures xDist from this stored position.
        platformStartPos = jump.startPosition.position;
        setState(State.jumpingEnable);
    }

    /// <summary>Exit jump.</summary>
    public void exitJump()
    {
        // Only in non-tap mode, where leaving the platform sends setJump into its fall branch.
        if (!tapJump && state == State.jumpingEnable)
        {
            setState(State.jumping);
        }
    }

    /// <summary>Sets a landing.</summary>
    public void setLanding()
    {
        particle.Play();
        // The trail shortens by 0.08 only while it is longer than 0.8; with the 0.5 set in
        // setJump, 0.5 - 0.8 is negative, so the trail is cleared.
        if (trail.time - 0.8f > 0f)
        {
            trail.time -= 0.08f;
        }
        else {
            trail.time = 0f;
        }

        // state still holds its value from before landing: jumping means a controlled flight, and
        // falling means a struggle or crash.
        if (state == State.jumping) {
            anim.state.SetAnimation(0, "ski_jump_06_landing_telemark", false);
            setTelemark = true;
        } else {
            anim.state.SetAnimation(0, "ski_jump_06_landing_bad", false);
            setTelemark = false;
        }
        SoundFX.playSound("hitScratch");
        SoundFX.stopSound("airLoop");

        SoundFX.setVolume(0f, "drivingLoop");
        Sound drivingLoopS = SoundFX.getSound("drivingLoop");
        if (drivingLoopS)
        {
            SoundFX.fadeSoundToVolume(drivingLoopS.defaultVolume, 0.5f, "drivingLoop");
            SoundFX.playSound("drivingLoop");
        }
        body.gravityScale = defaultGravity;

        //calculate distance
        int additionalDistance = 0;
        // The base is the truncated horizontal distance past the jump-off point. At a base of 60,
        // a telemark scores 80 and a bad landing 40; at a base of 40, a bad landing stays at 40.
        if (setTelemark) {
            additionalDistance = 20;
        } else if ((int)(player.transform.position.x - jumpOffPosition.position.x) > 50) {
            additionalDistance = -20;
        }
        controller.gameInterface.fieteDistance = (int)(player.transform.position.x - jumpOffPosition.position.x) + additionalDistance;
    }

    /// <summary>Executes the 2D collision enter action.</summary>
    /// <param name="coll">The collision.</param>
    private void OnCollisionEnter2D(Collision2D coll)
    {
        //check if we hit the ground with jump
        var trackType = coll.transform.GetComponent<SkijumpingTrackType>();
        // Colliders without the track type component are ignored. setCrash is cleared here, so the
        // crash particle plays once per failed jump.
        if (trackType && trackType.trackType == SkijumpingTrackType.TrackType.hill)
        {
            if (setCrash)
            {
                setCrash = false;
                crashParticle.Play();
            }
            // Ground trails appear on every hill contact, and only prepare turns them off again.
            groundTrail01.SetActive(true);
            groundTrail02.SetActive(true);
        }
    }

    /// <summary>Sets a deccelerate.</summary>
    public void setDeccelerate()
    {
        deccelerateParticle.Play();
        trail.time = 0;

        // The camera lead returns to 0 over 1 s while the field of view narrows to 85 over 1.5 s.
        LeanTween.value(gameObject, xDivCam, 0, 1).setEase(LeanTweenType.easeOutCubic).setOnUpdate((float val) =>
        {
            xDivCam = val;
        });

        LeanTween.value(Camera.main.gameObject, Camera.main.fieldOfView, 85f, 1.5f).setEase(LeanTweenType.easeOutCubic)
            .setOnUpdate((float val) =>
            {
                Camera.main.fieldOfView = val;
            });

        // Stops every run sound so that only the deceleration sound plays.
        SoundFX.stopSound("hitScratch");
        SoundFX.stopSound("airLoop");
        SoundFX.stopSound("drivingLoop");
        SoundFX.stopSound("startJump");
        SoundFX.playSound("deccelerate");
    }

    /// <summary>Sync camera.</summary>
    private void syncCamera()
    {
        var camPos = player.transform.position;
        // Camera x is the jumper's x plus the tweened lead plus the start offset.
        camPos.x = camPos.x + xDivCam + camOffset.x;
        camPos.z = Camera.main.transform.position.z;

        // Lowers the camera by half the ground ray's distance, so 8 units above the hill lowers it
        // by 4. currentCameraHit keeps the last hit, so a miss reuses the old distance.
        camPos.y = (camPos.y + camOffset.y) - currentCameraHit.distance / 2.0f;

        if (currentTopCameraHit)
        {
            // A hit above the jumper overrides y and puts the camera exactly that ray's length
            // above the jumper.
            camPos.y = player.transform.position.y + currentTopCameraHit.distance;
        }

        if (currentCameraHit)
        {
            // Shifts z from the recorded default by the ground distance divided by 3.5, so a
            // distance of 7 moves it by 2.
            camPos.z = defaultCamPos.z - currentCameraHit.distance / 3.5f;
        }
        Camera.main.transform.position = camPos;
    }

    /// <summary>Executes the update action.</summary>
    public void onUpdate()
    {
        // Once finished, the jumper gets no camera, rotation, sound or movement updates.
        if (state == State.finish)
            return;

        // Only driving, jumpingEnable, jumping, falling and landing pass this check.
        if (state != State.waiting && state != State.ready && state != State.deccelerate && state != State.finish && state != State.starting && state != State.finish)
        {
            // totalTime advances by the fixed timestep on each call, whenever the call is made,
            // and setRotation waits until it exceeds 0.1.
            totalTime += Time.fixedDeltaTime;
            // The visible player object follows the physics body's transform.
            player.transform.position = transform.position;
            setRaycast();
            if (state != State.starting)
            {
                setRotation();
            }
            if (state != State.waiting)
            {
                syncCamera();
            }
            // A growing ground gap means up. Any other case means down, including an unchanged
            // gap, and lowers the air loop pitch by 0.0025 per call while keeping it above 0.5,
            // which takes about 200 calls from 1.0.
            if (currentHit.distance > lastHitDistance)
            {
                jumpDirection = JumpDirection.up;
            }
            else
            {
                jumpDirection = JumpDirection.down;
                Sound airLoopS = SoundFX.getSound("airLoop");
                if (airLoopS && airLoopS.sound.isPlaying) {
                    if (airLoopS.sound.pitch - 0.0025f > 0.5f) {
                        airLoopS.sound.pitch -= 0.0025f;
                    }
                }
            }
            lastHitDistance = currentHit.distance;

            if (state != State.deccelerate)
            {
                // Past the goal, the jumper levels out and velocityFactor is set so the x speed
                // falls off over the distance left to finalPosition.
                if (transform.position.x > goal.position.x)
                {
                    LeanTween.rotate(player, new Vector3(0f, 0f, 0f), 0.3f);
                    float remainingDistance = Mathf.Abs(transform.position.x - finalPosition.position.x);
                    velocityFactor = body.velocity.x / remainingDistance;
                    setState(State.deccelerate);
                }
            }

            // Kept for the next call's motion and slope directions.
            lastPosition = transform.position;
            lastRaytracePosition = currentRaytracePosition;
        }

        // The driving loop rises in pitch by 0.01 per call and stays below 1.8.
        if (state == State.driving || state == State.jumpingEnable)
        {
            Sound drivingLoopS = SoundFX.getSound("drivingLoop");
            if (drivingLoopS && drivingLoopS.sound.isPlaying)
            {
                if (drivingLoopS.sound.pitch + 0.01f < 1.8f)
                {
                    drivingLoopS.sound.pitch += 0.01f;
                }
            }
        }

        if (state == State.deccelerate)
        {
            // The speed drops by twice velocityFactor per call. At 20 units/s with 10 left, the
            // factor is 2 and the steps are 20, 16, 12, 8, 4; since 4 - 4 is below 0.1, the body
            // stops, turns Static and finishes.
            if (body.velocity.x - (velocityFactor * 2) >= 0.1f)
            {
                body.velocity = new Vector2(body.velocity.x - (velocityFactor * 2), body.velocity.y);
            } else {
                body.velocity = new Vector2(0, 0);
                body.bodyType = RigidbodyType2D.Static;
                setState(State.finish);
            }

            player.transform.position = transform.position;
            syncCamera();
        }

        if (state == State.landing || state == State.deccelerate)
        {
            // The ground particle follows particleCoords and the player's tilt only while landing
            // or decelerating.
            particle.transform.position = particleCoords.transform.position;
            particle.transform.eulerAngles = player.transform.eulerAngles;
        }
    }

    /// <summary>Sets a raycast.</summary>
    private void setRaycast()
    {

        Ray2D ray = new Ray2D(new Vector2(bottom.position.x, bottom.position.y), Vector3.down);
        // The camera ray looks 500 units down; on a miss, the previous currentCameraHit is kept.
        RaycastHit2D cameraRay = Physics2D.Raycast(ray.origin, ray.direction, 500, cameraLayerMask);
        if (cameraRay)
        {
            currentCameraHit = cameraRay;
        }

        Ray2D topRay = new Ray2D(new Vector2(bottom.position.x, bottom.position.y), Vector3.up);
        var topCameraRay = Physics2D.Raycast(topRay.origin, topRay.direction, 500, cameraLayerMask);
        // The top ray is stored on every call, so a miss clears the override in syncCamera.
        currentTopCameraHit = topCameraRay;

        Ray2D ray2 = new Ray2D(new Vector2(bottom.position.x, bottom.position.y), Vector3.down);
        // The track ray uses layerMask and drives landing, struggling and the on-track checks.
        RaycastHit2D raytrace = Physics2D.Raycast(ray2.origin, ray2.direction, 500, layerMask);

        if (raytrace)
        {
            currentRaytracePosition = raytrace.point;
            currentHit = raytrace;
            //jumping
            if (state == State.jumping || state == State.falling)
            {
                // Landing needs at least 0.2 s since take-off, a descending jumper, a gap of at
                // most 0.5, and hill ground below.
                if (Time.time - startJumpTime > 0.2 && jumpDirection == JumpDirection.down && raytrace.distance <= 0.5f)
                {
                    var trackType = raytrace.transform.GetComponent<SkijumpingTrackType>();
                    if (trackType.trackType == SkijumpingTrackType.TrackType.hill)
                    {
                        setState(State.landing);
                    }
                }
            }
            // A clean flight turns into a struggle when descending with a gap between 1 and 15.5,
            // unless resetJumping ran. The current track entry's text is compared with the flight
            // animation name.
            if (!jumpReset && state == State.jumping && raytrace.distance > 1f && raytrace.distance <= 15.5f && jumpDirection == JumpDirection.down && anim.state.GetCurrent(0).ToString() == "ski_jump_05_flight")
            {
                anim.state.SetAnimation(0, "ski_jump_05_flight_struggle", false);
                setCrash = true;
                setState(State.falling);
            }
            //calc track
            if (raytrace.distance < 0.55f)
            {
                onTrack = true;
                // betweenTracks is cleared here only when onTrack switches from false to true.
                if (lastOnTrack != onTrack)
                {
                    betweenTracks = false;
                }
            } else if (raytrace.distance >= 0.5f && raytrace.distance <= 1.0f) {
                betweenTracks = true;
                // Passes the 0.5–1.0 gap range and a 0–1 target range, giving the blend weight
                // used by setRotation.
                betweenTracksValue = Utils.convertRange(0.5f, 1.0f, 0.0f, 1.0f, raytrace.distance);
            }
            else {
                onTrack = false;
                betweenTracks = false;
            }
            lastOnTrack = onTrack;
        }
    }

    /// <summary>Rotate player.</summary>
    public void rotatePlayer()
    {
        // Angle from the player toward the touch position, less startAngle; a touch straight above
        // gives 90 minus startAngle.
        float tapAngle = getAngle(Utils.getTouchPos(Input.mousePosition), player.transform.position);
        tapAngle -= startAngle;

        player.transform.eulerAngles = new Vector3(0, 0, tapAngle);
    }

    /// <summary>Gets an angle.</summary>
    /// <param name="from">from.</param>
    /// <param name="to">to.</param>
    /// <returns>The angle.</returns>
    public float getAngle(Vector3 from, Vector3 to)
    {
        // The angle is measured from "to" toward "from", in degrees within -180 to 180.
        Vector3 direction = from - to;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        return angle;
    }

    /// <summary>The jump direction.</summary>
    public enum JumpDirection
    {
        /// <summary>
        /// Recomputed on every active onUpdate from the change in the ground ray distance.
        /// </summary>
        down, up
    }
    ;

    /// <summary>Sets the rotation.</summary>
    private void setRotation()
    {
        // All three modes wait until totalTime exceeds 0.1, and between tracks takes priority over
        // on or off track.
        if (betweenTracks && totalTime > 0.1f) {
            Vector3 direction;
            // Flipping the vector keeps its x non-negative, so the angle stays within -90 to 90
            // and the jumper faces right even when it moves backward.
            if (currentRaytracePosition.x > lastRaytracePosition.x)
            {
                direction = currentRaytracePosition - lastRaytracePosition;
            } else {
                direction = lastRaytracePosition - currentRaytracePosition;
            }
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            Quaternion slopeRotation = Quaternion.Euler(0, 0, angle);

            if (transform.position.x > lastPosition.x)
            {
                direction = transform.position - lastPosition;
            } else {
                direction = lastPosition - transform.position;
            }
            angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            Quaternion motionRotation = Quaternion.Euler(0, 0, angle);

            // The blend weight picks the rotation: 0 gives the slope angle, 1 the motion angle,
            // and 0.5 the halfway rotation.
            player.transform.rotation = Quaternion.Lerp(slopeRotation, motionRotation, betweenTracksValue);
        } else if (onTrack && totalTime > 0.1f) {
            Vector3 direction;
            if (currentRaytracePosition.x > lastRaytracePosition.x)
            {
                direction = currentRaytracePosition - lastRaytracePosition;
            } else {
                direction = lastRaytracePosition - currentRaytracePosition;
            }
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            Quaternion slopeRotation = Quaternion.Euler(0, 0, angle);
            player.transform.rotation = slopeRotation;
        } else if(!onTrack && totalTime > 0.1f) {
            Vector3 direction;
            if (transform.position.x > lastPosition.x)
            {
                direction = transform.position - lastPosition;
            } else {
                direction = lastPosition - transform.position;
            }
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            Quaternion motionRotation = Quaternion.Euler(0, 0, angle);
            player.transform.rotation = motionRotation;
        }
    }
};
