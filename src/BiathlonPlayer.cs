/*
 * Runs one skier in the biathlon race. The skier is either the tapping, camera-followed one
 * (isCameraTrigger) or a rival with a randomised motor speed. Speed comes from the motors of two
 * HingeJoint2D wheels on a Rigidbody2D, and Spine animations and child AudioSources follow the
 * state. The flow is: prepare and setGetSet pose the skier, startMove or autoMove put it into
 * skating, then each call to move applies currentMotorSpeed, rubber-bands rivals against the skier
 * in fiete and drives the camera. Named trigger colliders switch states: coasting into the range,
 * shooting (ShootingRange for the camera skier, DispersionPattern for rivals, which calls
 * resumeRace afterwards), split times, rival slide zones and the finish.
 */
using UnityEngine;
using Spine.Unity;

public class BiathlonPlayer : MonoBehaviour 
{
	public string playerName;
	/// <summary>
	/// Awake replaces this with 800; motor speeds, rival speeds, the deceleration step and the
	/// animation timeScale all scale from it.
	/// </summary>
	private float maxSpeed = 1000f;
	/// <summary>
	/// Values at or below -100 mean "not measured yet"; the first syncCamera call stores the
	/// camera-to-skier x gap so the camera does not jump.
	/// </summary>
	private float cameraOffset = -1000f;
	public enum State{waiting, prepare, skating, sliding, startShooting, shooting, resume, idle}
	public State state;
	public enum Direction{forward, up, down}
	public Direction direction;
	public SkeletonAnimation skeletonAnimation;
	public Biathlon controller;
	public GameBase gameBase;
	public GameInterface gameInterface;
	public bool isCameraTrigger;
	public Collider2D coll;
	public HingeJoint2D frontWheelJoint;
	public HingeJoint2D rearWheelJoint;
	public Rigidbody2D body;
	public BiathlonPlayer fiete;
	public DispersionPattern dispersionPattern;
	public ShootingRange shootingRange;
	//String animations
	private string idleAnim;
	private string prepareAnim;
	private string startAnim;
	private string moveAnim;
	private string slideAnim;
	private string losingAnim;
	private string winningAnim;
	[HideInInspector] public bool hasStarted;
	[HideInInspector] public bool enableToMove;
	[HideInInspector] public bool finished;
	private bool playStartAnim = true;
	private float lastClickTime;
	/// <summary>
	/// -1000 sentinels: syncCamera sets groundPos on its first call, and sets groundDiv each time
	/// the skier climbs above the ground band (resetting it when the skier drops back).
	/// </summary>
	private float groundPos = -1000f;
	private float groundDiv = -1000f;
	/// <summary>
	/// Rank 1 to 3 from setPosition; syncCamera also uses it to pick the horizontal camera offset.
	/// </summary>
	[HideInInspector] public int position;
	/// <summary>
	/// Offset between the skier's x and the camera's x, eased toward the target for the current
	/// rank by multiplier per syncCamera call.
	/// </summary>
	private float horizontalOffset;
	private float multiplier;
	private float halfScreen;
	public float currentMotorSpeed;
	/// <summary>
	/// Base rival speed from autoMove; move restores it whenever the rival is not trailing far
	/// behind.
	/// </summary>
	private float originMotorSpeed;
	private bool playStopIdle;
	/// <summary>
	/// True while a rival coasts between the StartSlide and StopSlide triggers; move then leaves
	/// the motors untouched.
	/// </summary>
	private bool playAutoSlide;
	private bool lastIncrease;
	private float defaultGravityScale;
	private float defaultLinearDrag;
	/// <summary>
	/// The split collider handled last, so staying in or re-entering the same collider does not
	/// fire it twice in a row.
	/// </summary>
	private SplitTimeCollider lastSplitTimeCollider;
	public int currentSplitTimeID;
	private SplitTimeCollider.State currentSplitTimeState;
	private Vector3 lastPosition;

	public TrailRenderer leftTrail, rightTrail;
	private float camGroundPos;
	private bool hasWon;
	private float timescale;
	public int finalPosition;

	private void Awake()
	{
		enableToMove = false;
		multiplier = 0.035f;
		// Works out to one sixth of the reported screen width: a width of 12 gives 6 - 4 = 2.
		halfScreen = Utils.getScreenSize().x * 0.5f - Utils.getScreenSize().x / 3f;

		//Calculate the max. Speed
		maxSpeed = 800f;

		//Animation setup
		idleAnim = "biathlon_01_idle";
		prepareAnim = "biathlon_02_get_set";
		moveAnim = "biathlon_02_ski";
		slideAnim = "biathlon_02_idle_fahrt";
		losingAnim = "biathlon_03_lose";
		winningAnim = "biathlon_04_win";
		currentSplitTimeID = 0;

		//Déterminer la valeur de gravité par défaut
		defaultGravityScale = body.gravityScale;
		defaultLinearDrag = body.drag;
	}
	 
	public void prepare()
	{
		hasStarted = false;
		playAutoSlide = false;
		setState(State.waiting);
	}

	public void setGetSet()
	{
		setState(State.prepare);
	}

	public void startGame()
	{
		enableToMove = true;
	}

	/// <summary>
	/// For the camera skier, the camera x is snapped back onto the skier and the motor is held at
	/// zero before skating resumes. The rival branch resets the start flags so startMove takes its
	/// first-start path again. A rival's speed, zeroed by stopMotor while shooting, comes back in
	/// move from originMotorSpeed or through the catch-up ramp.
	/// </summary>
	public void resumeRace()
	{
		if(isCameraTrigger)
		{
			setState(State.prepare);
			Vector3 camPos = Camera.main.transform.position;
			camPos.x = transform.position.x;
			Camera.main.transform.position = camPos;
			gameObject.SetActive(true);
			stopMotor();
			startMove();
		}
		else
		{
			gameObject.SetActive(true);
			enableToMove = false;
			finished = false;
			playStartAnim = true;
			playStopIdle = false;
			playAutoSlide = false;
			lastIncrease = false;
			startGame();
			startMove();
		}

		// Posts the split time for the collider passed last, which at this point is the range
		// collider.
		setSplitTime();
	}

	public void setSplitTime()
	{
		string value = gameBase.gameInterface.getSplitTime();
		SplitTimePanel.addItem(this, value, currentSplitTimeID, currentSplitTimeState);
	}

	public void autoMove()
	{
		// Rival speed is maxSpeed/1.3 plus a random offset from -maxSpeed/6 to about +maxSpeed/4.9;
		// with maxSpeed 800 that gives roughly 482 to 778.
		currentMotorSpeed = maxSpeed / 1.3f + (Random.Range(0f, maxSpeed / 2.7f) - maxSpeed / 6f);
		// Kept so the rubber-banding in move can return to this base speed after catching up.
		originMotorSpeed = currentMotorSpeed;
		startMove();
	}

	/// <summary>
	/// States without a case here (resume, idle) leave state unchanged.
	/// </summary>
	private void setState(State newState)
	{
		switch(newState)
		{
			case State.waiting:
				skeletonAnimation.timeScale = 1f;
				skeletonAnimation.state.SetAnimation(0, idleAnim, true);
				state = newState;
				break;

			case State.prepare:
				skeletonAnimation.timeScale = 1f;
				skeletonAnimation.state.SetAnimation(0, prepareAnim, false);
				state = newState;
				break;

			case State.skating:
				
				// The loop animation and the default physics are set only when entering skating,
				// so repeated taps do not restart the animation.
				if(state != State.skating)
				{
					skeletonAnimation.state.SetAnimation(0, moveAnim, true);
					body.gravityScale = defaultGravityScale;
					body.drag = defaultLinearDrag;
				}

				playAutoSlide = false;
				state = newState;
				break;

			case State.sliding:
				state = newState;
				break;

			// Motors are switched off and drag set to zero so the skier coasts into the range. A
			// skier slower than 7 in x is pushed to 10 so it keeps rolling toward the range
			// collider.
			case State.startShooting:
				state = newState;
				frontWheelJoint.useMotor = false;
				rearWheelJoint.useMotor = false;
				body.velocity = body.velocity;
				body.drag = 0f;

				skeletonAnimation.state.SetAnimation(0, idleAnim, true);
				if(body.velocity.x < 7f) body.velocity = new Vector2(10f, body.velocity.y);
				break;

			case State.shooting:
				state = newState;
				// The camera skier closes the Pinhole transition, and its callback opens the
				// interactive range. Rivals show and run their simulated dispersion pattern
				// instead.
				if(isCameraTrigger)
				{
					Pinhole.close(startOpenShootingRange);
					SoundFX.fadeSoundToVolume(0f, 2f, "gameApplaus", "SFX");
				}
				else
				{
					dispersionPattern.fadeIn();
					dispersionPattern.simulateShooting();
				}
				stopMotor();
				skeletonAnimation.state.SetAnimation(0, idleAnim, true);
				break;
		}
	}

	/// <summary>
	/// JointMotor2D is a struct, so each motor is copied, changed and assigned back. useMotor is
	/// turned on with speed 0, and the body's velocity is zeroed.
	/// </summary>
	public void stopMotor()
	{
		currentMotorSpeed = 0f;

		JointMotor2D frontWheelJointMotor = frontWheelJoint.motor;
		frontWheelJointMotor.motorSpeed = 0f;
		frontWheelJoint.motor = frontWheelJointMotor;
		frontWheelJoint.useMotor = true;

		JointMotor2D rearWheelJointMotor = rearWheelJoint.motor;
		rearWheelJointMotor.motorSpeed = 0f;
		rearWheelJoint.motor = rearWheelJointMotor;
		rearWheelJoint.useMotor = true;

		body.velocity = new Vector2(0f, 0f);
	}

	private void startOpenShootingRange()
	{
		shootingRange.init();
		Pinhole.open(null);
	}

	public void startMove()
	{
		// Only the first call after playStartAnim is set enables movement by itself; later calls
		// skate only if enableToMove is already true. playStartAnim is cleared either way.
		if(playStartAnim)
		{
			setSound("spinning", true);
			setSound("idle", false);
			setEnableMove();
			setState(State.skating);
		}
		else if(enableToMove)
		{
			hasStarted = true;
			setSound("spinning", true);
			setSound("idle", false);
			setState(State.skating);
		}
		playStartAnim = false;
	}

	private void setEnableMove()
	{
		enableToMove = true;
	}

	/// <summary>
	/// Tap handler. Cancelling the tweens on body.gameObject drops the stopMove queued by the
	/// previous tap, so the skier only slides after 0.6 s with no tap.
	/// </summary>
	public void setSpeed()
	{
		LeanTween.cancel(body.gameObject);

		// TrackEntry.ToString gives the animation name, so this re-enters skating when track 0
		// shows anything but the ski loop.
		if(skeletonAnimation.state.GetCurrent(0).ToString() != moveAnim) setState(State.skating);
		if(state != State.skating) setState(State.skating);

		if(!finished && state != State.shooting)
		{
			// While auto-sliding forward, the motor speed is taken from the current x velocity: a
			// velocity of 10 gives 400.
			if(playAutoSlide && body.velocity.x > 0)
			{
				currentMotorSpeed = body.velocity.x * 40f;
				setMotor();
			}
			else
			{
				// Faster tapping gives more speed: a tap 0.3 s after the last gives 0.8 * 800 =
				// 640; a gap over 1.1 s gives a negative value, which decelerate() clamps to 0 in
				// the same frame before the motor is set.
				currentMotorSpeed = (1.1f - (Time.time - lastClickTime)) * maxSpeed;
				setLastClickTime();
				playStopIdle = false;
			}
		}
		playAutoSlide = false;
	}
	public void setLastClickTime()
	{
		lastClickTime = Time.time;
		// Queued on body.gameObject so the next setSpeed can cancel it.
		LeanTween.delayedCall(body.gameObject, 0.6f, stopMove);
	}

	/// <summary>
	/// No effect once finished or during the shooting states. A waiting skier only switches to
	/// sliding. Otherwise the motors are released, and going downhill plays the slide animation
	/// with 1.2x gravity until skating restores it.
	/// </summary>
	private void stopMove()
	{
		if(!finished)
		{
			if(state != State.shooting && state != State.startShooting)
			{
				if(state != State.waiting)
				{
					if(rearWheelJoint)
					{
						rearWheelJoint.useMotor = false;
					}

					if(frontWheelJoint)
					{
						frontWheelJoint.useMotor = false;
					}

					if(direction == Direction.up || direction == Direction.forward)
					{
						skeletonAnimation.state.SetAnimation(0, idleAnim, true);
						setSound("spinning", false);
						setSound("idle", false);
					}
					else if(direction == Direction.down)
					{
						skeletonAnimation.state.SetAnimation(0, slideAnim, true);
						body.gravityScale = defaultGravityScale * 1.2f;
						setSound("spinning", false);
						setSound("idle", true);
					}
				}

				setState(State.sliding);
				hasStarted = false;
			}
		}
	}

	/// <summary>
	/// Lowers the speed by maxSpeed / 50 (16 at 800) per call, never below 0: 40 becomes 24, then
	/// 8, then 0.
	/// </summary>
	public void decelerate()
	{
		if(currentMotorSpeed - maxSpeed / 50f >= 0f) currentMotorSpeed -= maxSpeed / 50f;
		else currentMotorSpeed = 0f;
	}

	/// <summary>
	/// Writes only the speed; the joints receive the negated currentMotorSpeed. Whether the motor
	/// actually drives depends on useMotor, which this method leaves alone.
	/// </summary>
	public void setMotor()
	{
		if(!finished && state != State.shooting)
		{
			if(frontWheelJoint)
			{
				JointMotor2D frontWheelJointMotor = frontWheelJoint.motor;
				frontWheelJointMotor.motorSpeed = -currentMotorSpeed;
				frontWheelJoint.motor = frontWheelJointMotor;
			}
			if(rearWheelJoint)
			{
				JointMotor2D rearWheelJointMotor = rearWheelJoint.motor;
				rearWheelJointMotor.motorSpeed = -currentMotorSpeed;
				rearWheelJoint.motor = rearWheelJointMotor;
			}
		}
	}

	private void startAutoSlide()
	{
		// Auto-slide is for rivals only; the player's slide comes from stopMove after a pause in
		// tapping.
		if(!finished && !playAutoSlide && !isCameraTrigger)
		{
			playAutoSlide = true;
			if(state != State.waiting)
			{
				if(rearWheelJoint)
				{
					rearWheelJoint.useMotor = false;
				}

				if(frontWheelJoint)
				{
					frontWheelJoint.useMotor = false;
				}

				if(direction == Direction.up || direction == Direction.forward)
				{
					skeletonAnimation.state.SetAnimation(0, idleAnim, true);
				}
				else if(direction == Direction.down)
				{
					skeletonAnimation.state.SetAnimation(0, slideAnim, true);
					setState(State.sliding);
				}
			}
			hasStarted = false;
			setSound("idle", true);
			setSound("spinning", false);
		}
	}

	/// <summary>
	/// Ends a rival's slide at the StopSlide trigger: flags cleared, skating re-entered, motors
	/// given the current speed, and skiing sound and animation restored.
	/// </summary>
	private void stopAutoSlide()
	{
		playAutoSlide = false;
		startMove();
		setMotor();
		setSound("idle", false);
		setSound("spinning", true);
		skeletonAnimation.state.SetAnimation(0, moveAnim, true);
	}

	public void move()
	{
		if(!finished && state != State.shooting)
		{
			if(isCameraTrigger)
			{
				// Holding the button keeps the last motor speed; otherwise after a gap over 0.25 s
				// since the last tap the motor is no longer set (startAutoSlide skips the player).
				if(gameBase.stopClick && controller.mouseIsDown)
				{
					setMotor();
				}
				else
				{
					if(Time.time - lastClickTime > 0.25f)
					{
						startAutoSlide();
					}
					else
					{
						setMotor();
					}
				}

				if(Mathf.Abs(body.velocity.x) < 3f) setSound("idle", false); 
			}
			else
			{
				if(!playAutoSlide)
				{
					setMotor();
				}
			}

			// Rubber-banding for rivals: if fiete is more than 2 * halfScreen ahead, or has
			// finished, the rival gains 5 per call while staying at least 100 below fiete's speed.
			// Otherwise it falls back to its base speed. With halfScreen 2, fiete at x 5 and the
			// rival at 0.5, 5 - 4 = 1 > 0.5, so the rival ramps up.
			if(isCameraTrigger && state != State.shooting)
			{
				syncCamera();
			}
			else
			{
				if((fiete.transform.position.x - halfScreen * 2) > transform.position.x || fiete.finished)
				{
					if(currentMotorSpeed + 5f <= fiete.currentMotorSpeed - 100f) currentMotorSpeed += 5f;
				}
				else
				{
					currentMotorSpeed = originMotorSpeed;
				}
			}

			if(state == State.skating)
			{
				// The ski animation speed follows the motor: 800 plays at 0.8.
				skeletonAnimation.timeScale = currentMotorSpeed / 1000f;
			}
			else
			{
				skeletonAnimation.timeScale = 1f;
			}

			//Anim-Richtung
			if(transform.position.y == lastPosition.y) 
			{
				direction = Direction.forward;
			}
			else if(transform.position.y < lastPosition.y) 
			{
				direction = Direction.down;
			}
			else if(transform.position.y > lastPosition.y) 
			{
				direction = Direction.up;
			}
			lastPosition = transform.position;
		}
		// After the finish the camera keeps following the camera skier even though the block above
		// is skipped.
		if(finished && isCameraTrigger) syncCamera();
	}

	/// <summary>
	/// Vertical tracking: groundPos is the skier's first y plus 4.9. While the skier stays below
	/// groundPos + 0.5 the camera y holds at groundPos. Above that, the camera moves with the
	/// height gained since the skier left the band. Example: first y 0 gives groundPos 4.9; at y
	/// 5.4 the climb base is stored, and at y 6.4 the camera sits 1 above the camera y stored at
	/// that moment.
	/// </summary>
	public void syncCamera()
	{
		if(state != State.shooting && gameBase.syncGameCamera)
		{
			Vector3 camPos = Camera.main.transform.position;
			Vector3 pos = transform.position;
			if(cameraOffset <= -100)
			{
				cameraOffset = (Camera.main.transform.position.x - pos.x);
				horizontalOffset = -cameraOffset;
			}

			float newYPos = camPos.y;
			if(groundPos < -100f)
			{
				groundPos = pos.y + 4.9f;
			}

			if(!lastIncrease)
			{
				if(pos.y >= groundPos + 0.5f)
				{
					if(groundDiv < -100f)
					{
						camGroundPos = camPos.y;
						groundDiv = pos.y;
					}
					newYPos = pos.y - groundDiv + camGroundPos;
				}
				else
				{
					newYPos = groundPos;
					groundDiv = -1000;
				}
			}
			else
			{
				newYPos = pos.y + 4.9f;
			}

			// The camera x is pos.x - horizontalOffset. Rank 3 eases toward -halfScreen (camera
			// ahead of the skier), rank 2 toward 0 (centred) and rank 1 toward +halfScreen (skier
			// shown on the right), in steps of 0.035.
			if(position == 3)
			{
				if(horizontalOffset != -halfScreen)
				{
					if(horizontalOffset + multiplier < -halfScreen) horizontalOffset += multiplier;
					else if(horizontalOffset - multiplier >-halfScreen) horizontalOffset -= multiplier;
				}
				else
				{
					horizontalOffset = -halfScreen;
				}
			}
			else if(position == 2)
			{
				if(horizontalOffset != 0f)
				{
					if(horizontalOffset - multiplier > 0f) horizontalOffset -= multiplier;
					else if(horizontalOffset + multiplier < 0f) horizontalOffset += multiplier;
				}
				else
				{
					horizontalOffset = 0f;
				}
			}
			else if(position == 1)
			{
				if(horizontalOffset + multiplier < halfScreen) horizontalOffset += multiplier;
				else horizontalOffset = halfScreen;
			}

			Vector3 newCamPos = new Vector3(pos.x - horizontalOffset, newYPos, camPos.z);
			Camera.main.transform.position = newCamPos;
		}
	}

	/// <summary>
	/// A loss shows the idle loop here, not the losing animation.
	/// </summary>
	public void setFinaleAnim(bool won)
	{
		if(won)
		{
			skeletonAnimation.state.SetAnimation(0, winningAnim, true);
		}
		else
		{
			skeletonAnimation.state.SetAnimation(0, idleAnim, true);
		}
	}

	/// <summary>
	/// Starts at 3 and subtracts one for each other skier in controller.rivals that this one is
	/// ahead of in x. Being ahead of both others gives 1. Each call overwrites
	/// gameBase.fietePosition.
	/// </summary>
	public void setPosition()
	{
		if(!finished)
		{
			position = 3;
			foreach(BiathlonPlayer bp in controller.rivals)
			{
				if(bp != this)
				{
					if(transform.position.x > bp.transform.position.x)
					{
						position--;
					}
				}
			}

			gameBase.fietePosition = position;
		}
	}

	private void moveToFinalPosition(bool won)
	{
		hasWon = won;

		skeletonAnimation.state.TimeScale = 1f;
		setFinalAnim();
		setSound("spinning", false);
		setSound("idle", false);
		setSound("brake", true);
	}

	/// <summary>
	/// AddAnimation queues the win or lose loop behind the current track 0 entry instead of cutting
	/// it off.
	/// </summary>
	private void setFinalAnim()
	{
		if(hasWon)
		{
			skeletonAnimation.state.AddAnimation(0, winningAnim, true, 0f);
		}
		else
		{
			skeletonAnimation.state.AddAnimation(0, losingAnim, true, 0f);
		}
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.name == "Finish")
		{
			if(!finished)
			{
				finished = true;
				if(frontWheelJoint) frontWheelJoint.useMotor = false;
				if(rearWheelJoint) rearWheelJoint.useMotor = false;

				// The size of gameBase.runningInList before finishRace runs decides the place: 0
				// gives first and a win, 1 second, 2 third. Any other count leaves finalPosition
				// unchanged.
				if(gameBase.runningInList.Count == 0)
				{
					finalPosition = 1;
					moveToFinalPosition(true);
				}
				else
				{
					moveToFinalPosition(false);

					if(gameBase.runningInList.Count == 1) finalPosition = 2;
					if(gameBase.runningInList.Count == 2) finalPosition = 3;
				}
				if(isCameraTrigger)
				{
					SoundFX.playSound("targetApplaus", "SFX");
				}
				int index = controller.gameBase.finishRace(playerName);

				// Five times the default drag brakes the skier now that the motors are off.
				body.drag = defaultLinearDrag * 5f;

				frontWheelJoint.useMotor = false;
				rearWheelJoint.useMotor = false;
			}
		}

		if(coll.name == "shootingRangeTrigger")
		{
			setState(State.startShooting);
		}
		if(isCameraTrigger)
		{
			if(coll.name == "AplauseTrigger")
			{
				coll.enabled = false;
				SoundFX.setVolume(1f, "gameApplaus", "SFX");
				SoundFX.playSound("gameApplaus", "SFX");
			}
		}

		// The range trigger above only starts the coast. A SplitTimeCollider in shootingRange
		// state then starts the actual shooting, and one in splitTime state posts a split time.
		SplitTimeCollider stc = coll.transform.GetComponent<SplitTimeCollider>();
		if(stc && stc != lastSplitTimeCollider)
		{
			currentSplitTimeID = stc.splitTimeID;
			currentSplitTimeState = stc.state;
			if(stc.state == SplitTimeCollider.State.splitTime) setSplitTime();
			else if(stc.state == SplitTimeCollider.State.shootingRange) setState(State.shooting);
			lastSplitTimeCollider = stc;
		}

		// Slide zones apply to rivals only.
		if(!isCameraTrigger)
		{
			if(coll.name == "StartSlide")
			{
				startAutoSlide();
			}
			if(coll.name == "StopSlide")
			{
				stopAutoSlide();
			}
		}
	}

	/// <summary>
	/// Looks up a child named "Sounds", then a child with the given name. A missing child or
	/// AudioSource is silently skipped.
	/// </summary>
	public void setSound(string soundName, bool play)
	{
		if(transform.Find("Sounds"))
		{
			Transform sounds = transform.Find("Sounds");

			if(sounds.Find(soundName))
			{
				AudioSource sound = sounds.Find(soundName).GetComponent<AudioSource>();
				if(sound)
				{
					if(play) sound.Play();
					else sound.Stop();
				}
			}
		}
	}
	/// <summary>
	/// Same lookup as setSound, but sets the pitch instead of playing or stopping.
	/// </summary>
	private void pitchSound(string soundName, float pitch = 1f)
	{
		if(transform.Find("Sounds"))
		{
			Transform sounds = transform.Find("Sounds");

			if(sounds.Find(soundName))
			{
				AudioSource sound = sounds.Find(soundName).GetComponent<AudioSource>();
				if(sound)
				{
					sound.pitch = pitch;
				}
			}
		}
	}
}
