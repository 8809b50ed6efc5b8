/*
 * Runs one skier through a run, from waiting through start, driving, jump, tricks, landing and
 * braking to the finish, with setState applying each step's animation, sound, camera and physics
 * side effects. Call prepare before a run: it captures the camera offset, gravity and starting
 * positions that later steps read. An outside caller drives onUpdate once per step. That method
 * syncs the visual player object to the physics transform, raycasts the ground beneath `bottom`,
 * tilts the visual to match, follows with the camera and triggers landing and braking. Jump
 * platforms call enterJump and exitJump, and swipes call setTrick.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class FreestylePlayer : MonoBehaviour
{
	public string playerName;
	public Freestyle controller;

	public SkeletonAnimation anim;

	public State state = State.waiting;
	public JumpDirection jumpDirection = JumpDirection.down;

	public Transform bottom;
	public TrailRenderer trail;
	public ParticleSystem particle;
	public ParticleSystem jumpParticle;
	public ParticleSystem deccelerateParticle;
	public Transform particleCoords;
	public int trickCounter;

	public float totalTime;
	public Transform finalPosition;
	public Transform goal;

	public Transform floor;

	public GameObject player;
	public Rigidbody2D body;
	public GameObject groundTrail01;
	public GameObject groundTrail02;

	public bool tapJump = false;

	int result;
    RaycastHit2D currentHit;
    RaycastHit2D currentCameraHit;
    /// <summary>
    /// Layers hit by the ground ray that drives the track contact, landing and rotation logic.
    /// </summary>
    public LayerMask layerMask;
    public LayerMask cameraLayerMask;

	/// <summary>
	/// True while ground lies under 0.55 units below `bottom`; lastOnTrack keeps the previous value
	/// so a return onto the track can clear betweenTracks.
	/// </summary>
	bool onTrack;
	bool lastOnTrack;
	bool betweenTracks = false;
	bool jumpReset = false;
	bool setTelemark = false;

	/// <summary>
	/// Blend weight for setRotation, taken from the ground distance between 0.5 and 1 units: it
	/// weights the ground slope at 0 and the direction of motion at 1.
	/// </summary>
	float betweenTracksValue;
	/// <summary>
	/// Set on passing the goal as x velocity divided by the distance left to finalPosition; every
	/// braking step subtracts twice this value. For example, at velocity 20 and distance 40 it is
	/// 0.5, so x velocity drops by 1 per step.
	/// </summary>
	float velocityFactor;
	/// <summary>
	/// Extra camera height, tweened from 0 to 1 after landing and added in syncCamera.
	/// </summary>
	float yDivCam = 0f;
    float lastHit = 10;

	/// <summary>
	/// Transform position from the previous active onUpdate, used for the up/down test and for the
	/// direction of motion in setRotation.
	/// </summary>
	Vector3 lastPosition;
	/// <summary>
	/// Current and previous ground hit points; their difference gives the slope angle of the track.
	/// </summary>
	Vector3 currentRaytracePosition;
	Vector3 lastRaytracePosition;
	Vector3 defaultCamPos;
	/// <summary>
	/// Added to the player position to place the camera; jumping tweens x down to 0.
	/// </summary>
	Vector3 camOffset;
	/// <summary>
	/// Landing detection waits until more than one second after this time.
	/// </summary>
	float startJumpTime;
	float defaultGravity;
	float flightGravity;

	public float startAngle;
	Vector3 platformStartPos;

	/// <summary>
	/// Keeps the body static so it cannot fall before the run starts.
	/// </summary>
	void Start()
	{
		body.bodyType = RigidbodyType2D.Static;
		defaultGravity = body.gravityScale;
	}

	/// <summary>
	/// Resets all per-run state. Call it before startGame or setAutoStart, because it captures the
	/// camera offset and gravity that later steps use.
	/// </summary>
	public void prepare()
	{
		onTrack = true;
		lastOnTrack = true;
		betweenTracks = false;
		jumpReset = false;
		setTelemark = false;
		lastHit = 10;
		yDivCam = 0f;
		trickCounter = 0;

		lastPosition = transform.position;
        currentRaytracePosition = transform.position;
        // Offsetting the previous hit by 0.1 in x gives a first slope difference of (0.1, 0, 0),
        // which is an angle of 0.
        lastRaytracePosition = new Vector3(transform.position.x + 0.1f, transform.position.y, transform.position.z);
		defaultCamPos = Camera.main.transform.position;

		// Captured again so that setLanding restores the body's current gravity after the flight
		// gravity of 1.
		defaultGravity = body.gravityScale;

        camOffset = new Vector3(0f,0f,0f);

        // Uses absolute start coordinates: a start at (-12, 5) gives an offset of (12, 5), which
        // puts the camera at (0, 10).
        camOffset.x = Mathf.Abs(transform.position.x);
        camOffset.y = Mathf.Abs(transform.position.y);

		trail.time = 0;
		setState(State.waiting);
	}

	public void startGame()
	{
		setState(State.ready);
	}

	public void setAutoStart()
	{
		setState(State.starting);
	}

	/// <summary>
	/// Each case runs its side effects before it stores the new state, so code called from here,
	/// such as setJump, still sees the old state. Nothing guards which transitions are allowed, so
	/// callers check the current state themselves.
	/// </summary>
	public void setState(State newState)
	{
		switch(newState)
		{
			case State.waiting:

				anim.state.SetAnimation(0, "ski_freestyle_01_idle", false);
				state = State.waiting;
				body.bodyType = RigidbodyType2D.Static;

			break;

			case State.ready:

				anim.state.SetAnimation(0, "ski_freestyle_02_get_set", false);
				state = State.ready;

			break;

			case State.starting:

				state = State.starting;
				anim.state.SetAnimation(0, "ski_freestyle_03_start", false);

				// After 0.2 s setStartingState makes the body dynamic. The call is tied to
				// gameObject, so LeanTween.cancel on it would drop the call.
				LeanTween.delayedCall(gameObject, 0.2f, setStartingState);
			
			break;

			case State.driving:

				// The loop starts at volume 0 and fades to its default over 0.5 s. It is skipped
				// if the sound is not found.
				SoundFX.setVolume(0, "drivingLoop", "SFX");

				Sound driving = SoundFX.getSound("drivingLoop", "SFX");

				if(driving)
				{
					SoundFX.fadeSoundToVolume(driving.defaultVolume, 0.5f, "drivingLoop", "SFX");
					SoundFX.playSound("drivingLoop", "SFX");
				}

				state = State.driving;

			break;

			case State.jumpingEnable:
				
				state = State.jumpingEnable;

			break;

			case State.jumping:

				// Ground trails stay hidden in the air; setLanding clears them and shows them
				// again.
				groundTrail01.SetActive(false);
				groundTrail02.SetActive(false);

				setJump();

				state = State.jumping;

			break;

			case State.startLanding:

				LeanTween.value(Camera.main.gameObject, Camera.main.transform.position.z, -7f, 2f).setEase(LeanTweenType.easeInCubic).setOnUpdate( (float val) => 
				{
			        Vector3 camPos = Camera.main.transform.position;
			        camPos.z = val;
			        Camera.main.transform.position = camPos;
				});

				state = State.startLanding;

			break;

			case State.landing:

				setLanding();

				state = State.landing;

			break;

			case State.deccelerate:

				setDeccelerate();
				
				state = State.deccelerate;

			break;

			case State.finish:

				deccelerateParticle.Stop();
				particle.Stop();

				// setResult runs before the position is read, and a position of 1 or less plays
				// the looping win animation.
				controller.setResult();
				print(controller.gameInterface.fietePosition);
				if(controller.gameInterface.fietePosition <= 1)
				{
					anim.state.SetAnimation(0, "ski_freestyle_09_win", true);
				}
				else
				{
					anim.state.SetAnimation(0, "ski_freestyle_09_lose", true);
				}
				state = State.finish;

			break;
		}
	}

	/// <summary>
	/// Begins physical movement: a dynamic body lets gravity carry the skier. The riding loop is
	/// queued 0.6 s after the start animation.
	/// </summary>
	void setStartingState()
	{
		controller.hideStopLight();
		setState(State.driving);
		anim.state.AddAnimation(0, "ski_freestyle_04_idle_fahrt", true, 0.6f);
		particle.Play();
		body.bodyType = RigidbodyType2D.Dynamic;

		LeanTween.value(Camera.main.gameObject, Camera.main.transform.position.z, -8f, 3f).setOnUpdate( (float val) => 
		{
	        Vector3 camPos = Camera.main.transform.position;
	        camPos.z = val;
	        Camera.main.transform.position = camPos;
		});
	}

	/// <summary>
	/// tapJump plays the backwards roll once, schedules the return to the idle loop after the
	/// roll's duration and adds 2 tricks. Otherwise the idle loop plays.
	/// </summary>
	void setJump()
	{

	   string sAnimation = "ski_freestyle_04_jump_idle";
	   startJumpTime = Time.time;

       if(tapJump)
       {
           sAnimation = "ski_freestyle_07_jump_roll_backwards";

           anim.state.SetAnimation(0, sAnimation, false);

           float duration = anim.skeleton.Data.FindAnimation(sAnimation).Duration;
           LeanTween.delayedCall(gameObject, duration, resetJumpIdle);
           trickCounter+= 2;
       }
       else
       {
           anim.state.SetAnimation(0, sAnimation, true);
       }

       // A one-off sideways push at takeoff. The gravity scale of 1 holds for the whole flight
       // until setLanding restores defaultGravity.
       Vector2 force = new Vector2(20, 0);

       body.AddForce(force);

       body.gravityScale = 1f;

       particle.Stop();
       jumpParticle.Play();

       LeanTween.value(Camera.main.gameObject, Camera.main.transform.position.z, -5f, 3f).setEase(LeanTweenType.easeOutCubic).setOnUpdate( (float val) => 
       {
           Vector3 camPos = Camera.main.transform.position;
           camPos.z = val;
           Camera.main.transform.position = camPos;
       });

       // Tweens the horizontal camera offset to 0 over 4 s, so the camera centres on the skier in
       // flight.
       LeanTween.value(Camera.main.gameObject, camOffset.x, 0, 4f).setOnUpdate( (float val) => 
       {
           camOffset.x = val;
       });

       SoundFX.stopSound("drivingLoop", "SFX");
       SoundFX.playSound("startJump", "SFX");

       SoundFX.setVolume(0, "airLoop", "SFX");
       Sound airSound = SoundFX.getSound("airLoop", "SFX");
       if(airSound)
       {
           // Resets the pitch, because onUpdate lowers it while the skier descends.
           airSound.sound.pitch = 1f;
           SoundFX.fadeSoundToVolume(airSound.defaultVolume, 1f, "airLoop", "SFX");
           SoundFX.playSound("airLoop", "SFX");
       }

       controller.gameInterface.fadeInMeterStatus();
	}

	/// <summary>
	/// Has an effect only after enterJump has set jumpingEnable; other states ignore the call.
	/// </summary>
	public void exitJump()
	{
       if(state == State.jumpingEnable)
       {
           setState(State.jumping);
       }
	}

	public void setTrick()
	{
		// Only the jump idle loop accepts a trick, so swipes during a running trick, the roll or
		// any other animation are ignored.
		if(anim.state.GetCurrent(0).ToString() == "ski_freestyle_04_jump_idle")
		{
			string sAnimation = "none";

            switch(controller.swipeDerection)
            {
				case Freestyle.SwipeDerection.left  : sAnimation = "ski_freestyle_07_jump_roll_backwards";

													  anim.timeScale = 2;
		
		                                           	  break; 

                case Freestyle.SwipeDerection.up    : sAnimation = "ski_freestyle_07_jump_hook";
		
                                                      anim.timeScale = 3;

                                                      break; 

                case Freestyle.SwipeDerection.right : sAnimation = "ski_freestyle_07_jump_slato";
		
                                                       anim.timeScale = 1;

			                                          break; 

                case Freestyle.SwipeDerection.down  : sAnimation = "ski_freestyle_07_jump_spagat";
		
                                                      break; 
            }

			if(sAnimation != "none")
			{
                trickCounter++;

				anim.state.SetAnimation(0, sAnimation, false);

				// The wait is scaled by timeScale: a hook lasting 1.5 s at time scale 3 returns to
				// idle after 0.5 s. A down swipe keeps the current scale.
				float duration = anim.skeleton.Data.FindAnimation(sAnimation).Duration / anim.timeScale;
				LeanTween.delayedCall(gameObject, duration, resetJumpIdle);
				SoundFX.playSound("swipe", "SFX");
			}
			else
			{
				// A swipe with none of the four directions returns straight to idle without
				// counting a trick.
				resetJumpIdle();
			}
		}

	}

	/// <summary>
	/// Scheduled with delayedCall on gameObject, so setLanding's cancel stops it from overriding
	/// the landing.
	/// </summary>
	void resetJumpIdle()
	{
		anim.timeScale = 1;
		anim.state.SetAnimation(0, "ski_freestyle_04_jump_idle", true);
		SoundFX.playSound("wand", "SFX");
	}

	public void enterJump(FreestyleJumpOffPlatform jump)
	{
		platformStartPos = jump.startPosition.position;
		setState(State.jumpingEnable);
	}

	public void setLanding()
	{
		// A trick's pending return to the jump idle loop must not replace the landing; its speed reset still applies.
		LeanTween.cancel(gameObject);
		anim.timeScale = 1;
		particle.Play();
		anim.state.SetAnimation(0, "ski_freestyle_08_landing", false);
		// Gives back the gravity that was captured in prepare or Start.
		body.gravityScale = defaultGravity;

		// Clearing before activation keeps the trails from drawing a segment from the takeoff
		// point.
		groundTrail01.GetComponent<TrailRenderer>().Clear();
		groundTrail02.GetComponent<TrailRenderer>().Clear();
		groundTrail01.SetActive(true);
		groundTrail02.SetActive(true);

		// Started after the cancel, so it survives; it raises the camera by 1 unit over 3 s.
		LeanTween.value(gameObject, 0f, 1f, 3f).setOnUpdate( (float val) => 
		{
			yDivCam = val;
		});

		SoundFX.playSound("hitScratch", "SFX");
		SoundFX.stopSound("airLoop", "SFX");

		SoundFX.setVolume(0, "drivingLoop", "SFX");
		Sound driving = SoundFX.getSound("drivingLoop", "SFX");
		if(driving)
		{
			SoundFX.fadeSoundToVolume(driving.defaultVolume, 0.5f, "drivingLoop", "SFX");
			SoundFX.playSound("drivingLoop", "SFX");
		}
	}

	/// <summary>
	/// Only swaps effects and sounds; the braking itself happens in onUpdate.
	/// </summary>
	public void setDeccelerate()
	{
		particle.Stop();
		deccelerateParticle.Play();
		SoundFX.stopSound("hitScratch", "SFX");
		SoundFX.stopSound("airLoop", "SFX");
		SoundFX.stopSound("drivingLoop", "SFX");
		SoundFX.stopSound("startJump", "SFX");

		SoundFX.playSound("deccelerate", "SFX");

	}

    /// <summary>
    /// Keeps the camera's own z, so the z tweens are not overwritten. A player at (30, -4) with
    /// camOffset (0, 5) and yDivCam 1 puts the camera at (30, 2).
    /// </summary>
    void syncCamera()
    {
        Vector3 camPos = player.transform.position;
        camPos.y += camOffset.y +yDivCam;
        camPos.x += camOffset.x;
        camPos.z = Camera.main.transform.position.z;
        Camera.main.transform.position = camPos; 
    }

    /// <summary>
    /// totalTime grows by fixedDeltaTime on each call, whatever the real frame time.
    /// </summary>
    public void onUpdate()
    {
        if(state == State.finish)
        {
            return;
        }

        // The active states are driving, jumpingEnable, jumping, startLanding and landing.
        if(state != State.waiting && state != State.ready && state != State.deccelerate && state != State.finish && state != State.starting)
        {
            if(state != State.finish)
            {

                totalTime += Time.fixedDeltaTime;

                player.transform.position = transform.position;

                setRaycast();

              	// In flight the slope rotation is skipped, and the visual is eased back to level
              	// further down instead.
              	if(state != State.starting && state != State.jumping)
                {
                	setRotation();
               	}
               	
                if(state != State.waiting)
                {
                    syncCamera();  
                }

                if(transform.position.y > lastPosition.y)
                {
                    jumpDirection = JumpDirection.up;
                }
                else
                {
                    jumpDirection = JumpDirection.down;

                    Sound airSound = SoundFX.getSound("airLoop", "SFX");
                    if(airSound)
                    {
                        if(airSound.sound.isPlaying)
                        {
                            // Lowers the pitch by 0.0025 per descending step and stops above 0.5:
                            // from 1 it settles at 0.5025 after 199 steps.
                            if(airSound.sound.pitch - 0.0025f > 0.5f)
                            {
                                airSound.sound.pitch -= 0.0025f;
                            }
                        }
                    }
                }

              	// The cast truncates toward zero: a floor at 0 and a skier at -10 give 3.33, so 3;
              	// a skier at 10 gives -3, and Abs makes that 3.
              	int meterStatus = (int)((floor.transform.position.y - transform.position.y) / 3);

                controller.gameInterface.setMeterStatus(Mathf.Abs(meterStatus));

                

                if(state != State.deccelerate)
                {
                    // Passing goal.x levels the skier over 0.3 s and starts braking; this is
                    // checked only in the active states.
                    if(transform.position.x > goal.position.x)
                    {
                        LeanTween.rotate(player, new Vector3(0, 0, 0), 0.3f);
                        float distanceTotal = Mathf.Abs(transform.position.x - finalPosition.position.x);

                        velocityFactor = body.velocity.x / distanceTotal;

                        setState(State.deccelerate);
   
                    }
                }

                // Stored after setRaycast and setRotation, so those compare against the previous
                // step.
                lastPosition = transform.position;

                lastRaytracePosition = currentRaytracePosition;
            }
            
            if(state == State.jumping)
            {
                player.transform.eulerAngles = Vector3.Lerp(player.transform.eulerAngles, new Vector3(0, 0, 0), 3f * Time.deltaTime);
            }
           

        }

        if(state == State.driving)
        {
            Sound drivingSound = SoundFX.getSound("drivingLoop", "SFX");

            if(drivingSound)
            {
                if(drivingSound.sound.isPlaying)
                {
                    // Raises the pitch by 0.01 per step while driving and stops at about 1.79.
                    if(drivingSound.sound.pitch + 0.01f < 1.8f)
                    {
                         drivingSound.sound.pitch += 0.01f;
                    }
                }
            }
        } 

        if(state == State.deccelerate)
        {
            // Brakes until the next step would leave less than 0.1. With velocityFactor 0.5, x
            // velocity falls 20, 19, …, 1, and then it is zeroed, the body frozen and the run
            // finished.
            if(body.velocity.x - (velocityFactor * 2f)  >= 0.1f)
            {
                body.velocity = new Vector2(body.velocity.x - (velocityFactor * 2f), body.velocity.y);
            }
            else
            {
                body.velocity = new Vector2(0, 0);
                body.bodyType = RigidbodyType2D.Static;

                setState(State.finish);
            }

            // The active block skips braking, so the visual and the camera are synced here.
            player.transform.position = transform.position;

            syncCamera();
        }

       	if(state == State.driving || state == State.jumpingEnable || state == State.landing)
       	{
       		// The particle follows particleCoords and eases toward the player's tilt at 2 ×
       		// deltaTime.
       		particle.transform.position = particleCoords.transform.position;
       		particle.transform.rotation = Quaternion.Lerp(particle.transform.rotation, player.transform.rotation, 2f * Time.deltaTime);
       	}

    }

    /// <summary>
    /// Two downward rays of 500 units from `bottom`. The camera-layer hit is only stored; the
    /// ground hit drives landing and track contact.
    /// </summary>
    void setRaycast()
    {
       Ray2D ray = new Ray2D(new Vector2(bottom.position.x, bottom.position.y), Vector3.down);
        RaycastHit2D cameraHit = Physics2D.Raycast(ray.origin, ray.direction, 500, cameraLayerMask);

        if(cameraHit)
        {
            currentCameraHit = cameraHit; 
        }


        Ray2D ray2 = new Ray2D(new Vector2(bottom.position.x, bottom.position.y), Vector3.down);
        RaycastHit2D hit = Physics2D.Raycast(ray2.origin, ray2.direction, 500, layerMask);

        if(hit)
        {
            currentRaytracePosition = hit.point;

            currentHit = hit;
          
            // A jump turns into startLanding only more than 1 s after takeoff, while descending,
            // and with a hill within 40 units.
            if(Time.time - startJumpTime > 1f && jumpDirection == JumpDirection.down && state == State.jumping)
            {
                if(hit.distance <= 40)
                {
                	// Reads SkijumpingTrackType from the hit object, so ground colliders on
                	// layerMask need that component.
                	SkijumpingTrackType trackType = hit.transform.GetComponent<SkijumpingTrackType>();
                	if(trackType.trackType == SkijumpingTrackType.TrackType.hill)
                    {
                    	setState(State.startLanding);
                	}
                }
            }

            if(state == State.startLanding)
            {
                // Landing completes when the hill is within 0.5 units, and the height meter then
                // fades out.
                if(hit.distance <= 0.5f)
                {
                  	SkijumpingTrackType trackType = hit.transform.GetComponent<SkijumpingTrackType>();
                	if(trackType.trackType == SkijumpingTrackType.TrackType.hill)
                    {
                    	setState(State.landing);
                       	controller.gameInterface.fadeOutMeterStatus();
                	}
                }
            }

            // Bands by distance: below 0.55 is on the track, up to 1 is between tracks with a
            // blend weight, and anything further is airborne. betweenTracks clears only when
            // onTrack changes back to true.
            if(hit.distance < 0.55f)
            {
                onTrack = true;

                if(lastOnTrack != onTrack)
                {
                    betweenTracks = false;
                }
            }
            else if(hit.distance >= 0.5f && hit.distance <= 1f)
            {
                onTrack = false;
                betweenTracks = true;
                betweenTracksValue = Utils.convertRange(0.5f,1f, 0f, 1f, hit.distance);
            }
            else
            {
                onTrack = false;
                betweenTracks = false;
            }

            lastOnTrack = onTrack;
            
        }
    }

    /// <summary>
    /// Nothing happens in the first 0.1 s. Each difference is flipped to point toward +x, so angles
    /// stay between -90 and 90. For example, hits at (10, 2) and then (11, 1) give (1, -1), which
    /// is -45°.
    /// </summary>
    void setRotation()
    {
        if(betweenTracks && totalTime > 0.1f)
        {
            Vector3 dif;

            if(currentRaytracePosition.x > lastRaytracePosition.x)
            {
                dif  = currentRaytracePosition - lastRaytracePosition;
            }
            else
            {
                 dif = lastRaytracePosition - currentRaytracePosition;
            }

            float angle = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
            Quaternion rot = Quaternion.Euler(0, 0, angle);

            if(transform.position.x > lastPosition.x)
            {
                dif  = transform.position - lastPosition;
            }
            else
            {
                 dif = lastPosition - transform.position;
            }

            angle = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
            Quaternion rot2 = Quaternion.Euler(0, 0, angle);

            // Blends from the ground slope toward the direction of motion as the ground gap grows
            // from 0.5 to 1.
            player.transform.rotation = Quaternion.Lerp(rot,rot2, betweenTracksValue);
        }
        else if(onTrack && totalTime > 0.1f)
        {
            Vector3 dif;

            if(currentRaytracePosition.x > lastRaytracePosition.x)
            {
                dif  = currentRaytracePosition - lastRaytracePosition;
            }
            else
            {
                 dif = lastRaytracePosition - currentRaytracePosition;
            }

            float angle = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
            Quaternion rot = Quaternion.Euler(0, 0, angle);
            player.transform.rotation = rot;
        }
        else if(!onTrack && totalTime > 0.1f)
        {
            Vector3 dif;

            if(transform.position.x > lastPosition.x)
            {
                dif  = transform.position - lastPosition;
            }
            else
            {
                 dif = lastPosition - transform.position;
            }

            float angle = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
            Quaternion rot = Quaternion.Euler(0, 0, angle);

           
            // Airborne without the jump state, the visual eases toward the direction of motion at
            // 3 × deltaTime.
            player.transform.rotation = Quaternion.Lerp(player.transform.rotation,rot, 3f * Time.deltaTime);
        }
    }

    /// <summary>
    /// Set on each active step; no change in height counts as down.
    /// </summary>
    public enum JumpDirection {
        down, up
    }

    /// <summary>
    /// Listed in run order; setState gives each state its side effects.
    /// </summary>
    public enum State {
        waiting, ready, starting, driving, jumpingEnable, jumping, startLanding, landing, deccelerate, finish
    }
}
