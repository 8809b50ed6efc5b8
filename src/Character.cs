/*
 * Controls one racer in the speed skating or biathlon event. Start picks the animation names and
 * top speed from gameBase.gameName, and startMove with setEnableMove opens the race. After that,
 * setSpeed (taps) or autoMove sets currentMotorSpeed, which move feeds into the joint motors,
 * animations and sounds. The racer flagged isCameraTrigger also steers the camera in syncCamera,
 * and setPosition writes the live rank to gameBase. Touching the Finish trigger fixes
 * finalPosition from how many names gameBase.runningInList already holds.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class Character : MonoBehaviour {
	
	public string playerName;
	public GameInterface gameInterface;
	public SkeletonAnimation skeletonAnimation;
	public GameBase gameBase;
	public bool isCameraTrigger;
	public GameObject shadow;
	public Collider2D coll;
	public WheelJoint2D wheelJoint;
	public HingeJoint2D frontWheelJoint;
	public HingeJoint2D rearWheelJoint;
	public Rigidbody2D body;
	public Character fiete;
	
	[HideInInspector]
	public bool hasStarted;
	[HideInInspector]
	public bool enableToMove;
	[HideInInspector]
	public bool finished;
	[HideInInspector]
	public int position;
	
	public float currentMotorSpeed;
	string idleAnim;
	string prepareAnim;
	string startAnim;
	string diveUpAnim;
	
	/// <summary>
	/// Start raises this to 1500 for SpeedSkating and lowers it to 800 for Biathlon.
	/// </summary>
	float maxSpeed = 1000;
	
	/// <summary>
	/// A value of -1000 means not yet measured; syncCamera records the real offset on its first
	/// call.
	/// </summary>
	float cameraOffset = -1000;
	
	int clickCount;
	float lastClickTime;
	string moveAnim;
	bool playStartAnim = true;
	
	
	/// <summary>
	/// Biathlon camera baselines, which stay at -1000 until syncCamera sets them.
	/// </summary>
	float groundPos = -1000;
	float groundDiv = -1000;
	float horizontalOffset;
	
	string losingAnim;
	string winningAnim;
	string hurdleJump;
	string hurdleCrash;
	bool jumpEnable = true;
	float multiplier;
	float halfScreen;
	bool playStopIdle;
	bool playBikeIdle;
	bool lastIncrease;
	float originMotorSpeed;
	float camGroundPos;
	bool disableCollider = true;
	bool hasWon;
	float timescale;

	public int finalPosition;
	
	// Use this for initialization
	void Start () {
		multiplier = 0.035f;
		// Camera lead: x/2 − x/3 is one sixth of the screen width, e.g. 320 for a width of 1920.
		halfScreen = Utils.getScreenSize().x * 0.5f - Utils.getScreenSize().x / 3;
		if (gameBase.gameName == "SpeedSkating") {
			maxSpeed = 1500;
			idleAnim = "speedskating_01_idle";
			prepareAnim = "speedskating_02_get_set";
			startAnim = "speedskating_03_running_sprint";
			moveAnim = "speedskating_04_running";
			losingAnim = "speedskating_07_lose";
			winningAnim = "speedskating_08_win";
		} if (gameBase.gameName == "Biathlon") {
			maxSpeed = 800;
			startAnim = "bike_00_idle";
			idleAnim = "bike_00_idle";
			prepareAnim = "bike_00_idle";
			moveAnim = "bike_01_spinning";
			losingAnim = "bike_05_losing";
			winningAnim = "bike_05_winning";
		}
		
		// A random start offset of up to 0.9 s keeps the racers' idle loops out of step.
		float randomTime = Random.Range(0f, 0.9f);
		skeletonAnimation.state.AddAnimation(0, idleAnim, true, randomTime);
	}
	
	public void prepare () {
		hasStarted = false;
		skeletonAnimation.state.AddAnimation(0, prepareAnim, false, 0.0f);
	}

	public void autoMove () {
		print("SpeedSkaning AutoMove");
		// Speed for a computer racer, taken from maxSpeed/2 to about maxSpeed/1.15; for 1500 that
		// is roughly 750..1306.
		currentMotorSpeed = maxSpeed/1.5f + (Random.Range(0, maxSpeed/2.7f) - maxSpeed/6);
		playAutoRunningSound();
		originMotorSpeed = currentMotorSpeed;
		startMove();
	}
	
	public void playAutoRunningSound () {
		// Pitch follows speed and reaches 1.0 at a speed of 1000.
		float pitch = currentMotorSpeed / 1000;
		setSound("moving", true);
		pitchSound("running", pitch);
	}
	
	public void startMove () {
		
		float startTime = 0;
		float delayTime = 0;
		// On the first call, this plays the start animation (except on the camera racer) and hands
		// setEnableMove to InvokeRepeating with delayTime. Later calls, once enableToMove is set,
		// mark the racer as started.
		if (playStartAnim) {
			if (!isCameraTrigger) {
				skeletonAnimation.state.SetAnimation(0, startAnim, false);
			}
			float animLength = skeletonAnimation.skeleton.Data.FindAnimation(startAnim).Duration;
			startTime = startTime + animLength;
			if (gameBase.gameName == "SpeedSkating") {
				// SpeedSkating loops the start animation after its single play ends and waits 0.1
				// s before enabling movement.
				skeletonAnimation.state.AddAnimation(0, startAnim, true, animLength);
				delayTime = 0.1f;
			}
			InvokeRepeating("setEnableMove", delayTime, 0);
		} else if (enableToMove) {
			if (gameBase.gameName != "SpeedSkating") {
				skeletonAnimation.state.SetAnimation(0, moveAnim, true);
			}
			hasStarted = true;
			// Stopping before playing restarts the moving sound, because setSound does not restart
			// a sound that is already playing.
			if (isCameraTrigger && gameBase.gameName == "SpeedSkating") {
				setSound("moving", false);
				setSound("moving", true);
			}
		}
		
		playStartAnim = false;
	}
	
	void setEnableMove () {
		enableToMove = true;
	}
	
	void showShadow () {
		if (shadow) {
			shadow.SetActive(true);
		}
	}

	public void setSpeed () {
		if (!finished) {
			// A racer in bike idle that is moving forward takes its speed from the body (velocity
			// × 40) without counting a tap.
			if (playBikeIdle) {
				if (body.velocity.x > 0) {
					currentMotorSpeed = body.velocity.x * 40;
					setMotor();
					playBikeIdle = false;
					return;
				}
			}
			
			clickCount++;
			// Faster taps give more speed. A tap 0.3 s after the last one with maxSpeed 1500 gives
			// 0.8 × 1500 = 1200, and a gap over 1.1 s makes the speed negative.
			currentMotorSpeed = (1.1f - (Time.time - lastClickTime)) * maxSpeed;
			setLastClickTime();
			playStopIdle = false;
		}
		playBikeIdle = false;
		
	}
	
	public void setLastClickTime () {
		lastClickTime = Time.time;
	}
	
	public void decelerate () {
		// Each call removes one fiftieth of maxSpeed (30 at 1500) but never goes below 400.
		if (currentMotorSpeed - (maxSpeed/50) >= 400) {
			currentMotorSpeed -= (maxSpeed/50);
		} else {
			currentMotorSpeed = 400;
		}
	}
	
	public void stopMove () {
	}
	
	public void setMotor () {
		if (!finished) {
			JointMotor2D motor;
			if (wheelJoint) {
				motor = wheelJoint.motor;
				// Each joint that is present gets the negated speed, and absent joints are
				// skipped.
				motor.motorSpeed = -currentMotorSpeed;
				wheelJoint.motor = motor;
			}
			if (rearWheelJoint) {
				motor = rearWheelJoint.motor;
				motor.motorSpeed = -currentMotorSpeed;
				rearWheelJoint.motor = motor;
			}
			if (frontWheelJoint) {
				motor = frontWheelJoint.motor;
				motor.motorSpeed = -currentMotorSpeed;
				frontWheelJoint.motor = motor;
			}
			// Because && binds tighter than ||, this is true when the racer has started and
			// stopped, or for the camera racer with at most one tap once movement is enabled.
			if (currentMotorSpeed <= 0 && hasStarted || (isCameraTrigger && clickCount <= 1 && enableToMove)) {
				stopMove();
				if (gameBase.gameName == "SpeedSkating") {
					setSound("idle", true);
				}
				
			}
			
			if (gameBase.gameName == "SpeedSkating") {
				float pitch = currentMotorSpeed / 1000;
				// Pitch is only updated above 0.3, which means speeds over 300.
				if (pitch > 0.3) {
					pitchSound("running", pitch);
				}
			}
		}
	}
	
	public void move () {
		if (!finished) {
			if (isCameraTrigger) {
				setMotor();
			} else if (!playBikeIdle) {
				setMotor();
			}
			if (isCameraTrigger) {
				syncCamera();
			}
			if (gameBase.gameName != "SpeedSkating") {
				// Animation speed follows horizontal velocity with a floor of 0.5; e.g. 8 gives
				// 0.8 and 3 gives 0.5.
				float scale = body.velocity.x / 10;
				if (scale < 0.5f) {
					scale = 0.5f;
				}
				skeletonAnimation.state.TimeScale = scale;
				
			}
			if (gameBase.gameName == "SpeedSkating") {
				if (body.velocity.x < 10) {
					// Below velocity 10, a tap within the last 0.05 s keeps the start animation;
					// otherwise the skater drops to idle and its sound switches to idle.
					if (skeletonAnimation.state.GetCurrent(0).ToString() != startAnim.ToString()) {
						if (Time.time - lastClickTime < 0.05f) {
							skeletonAnimation.state.SetAnimation(0, startAnim, true);
						} else {
							skeletonAnimation.state.SetAnimation(0, idleAnim, true);
							setSound("moving", false);
							setSound("idle", true);
						}
						
					}
				} else {
					if (skeletonAnimation.state.GetCurrent(0).ToString() != moveAnim) {
						skeletonAnimation.state.SetAnimation(0, moveAnim, true);
						setSound("moving", true);
					}
				}
			}
		} else {
			if (gameBase.gameName == "SpeedSkating" || gameBase.gameName == "Biathlon") {
				if (isCameraTrigger) {
					syncCamera();
				}
			}
		}
	}
	
	public void deccelerate () {
		if (isCameraTrigger) {
			syncCamera();
		}
		// Slows the racer by 2 per call and zeroes vertical velocity; a velocity of 2 or less is
		// left unchanged.
		if (body.velocity.x - 2 > 0) {
			body.velocity = new Vector2(body.velocity.x - 2, 0);
		}
		
	}
	
	public void syncCamera () {
		Vector3 camPos = Camera.main.transform.position;
		Vector3 pos = transform.position;
		// The first call records the camera's x distance from the racer, so the camera keeps that
		// starting offset.
		if (cameraOffset <= -100) {
			cameraOffset = Camera.main.transform.position.x - pos.x;
			horizontalOffset = -cameraOffset;
		}
		float camY = camPos.y;
		if (gameBase.gameName == "Biathlon") {
			if (groundPos < -100) {
				// In Biathlon the camera holds groundPos until the racer rises 0.5 above it. It
				// then follows the rise relative to the height where that happened, and dropping
				// back resets that reference.
				groundPos = pos.y + 4.9f;
			}
			if (!lastIncrease) {
				if (pos.y >= groundPos + 0.5f) {
					if (groundDiv < -100) {
						camGroundPos = camPos.y;
						groundDiv = pos.y;
					}
					camY = pos.y - groundDiv + camGroundPos;
				} else {
					camY = groundPos;
					groundDiv = -1000;
				}
				
			} else {
				// While lastIncrease is set, the camera simply stays 4.9 above the racer.
				camY = pos.y + 4.9f;
			}
			
		}
		
		// The offset moves by 0.035 per call toward −halfScreen in third place, 0 in second and
		// +halfScreen in first, and the camera x is the racer x minus the offset. In third and
		// second place it stops within 0.035 of its target unless it lands on it exactly.
		if (position == 3) {
			if (horizontalOffset != -halfScreen) {
				if (horizontalOffset + multiplier < -halfScreen) {
					horizontalOffset += multiplier;
				} else if (horizontalOffset - multiplier > -halfScreen) {
					horizontalOffset -= multiplier;
				}
			} else {
				horizontalOffset = -halfScreen;
			}
		} else if (position == 2) {
			if (horizontalOffset != 0) {
				if (horizontalOffset - multiplier > 0) {
					horizontalOffset -= multiplier;
				} else if (horizontalOffset + multiplier < 0) {
					horizontalOffset += multiplier;
				}
			} else {
				horizontalOffset = 0;
			}
		} else if (position == 1) {
			if (horizontalOffset + multiplier < halfScreen) {
				horizontalOffset += multiplier;
			} else {
				horizontalOffset = halfScreen;
			}
		}
		Vector3 newPos = new Vector3(pos.x - horizontalOffset, camY, camPos.z);
		Camera.main.transform.position = newPos;
	}
	
	public void setPosition () {
		if (!finished) {
			// Rank starts at 3 and drops by one for each other rival further left, so with two
			// rivals it runs from 1 to 3.
			position = 3;
			foreach (Character rival in gameBase.rivals) {
				if (rival != this) {
					if (transform.position.x > rival.transform.position.x) {
						position--;
					}
				}
			}
			gameBase.fietePosition = position;
		}
	}
	
	void moveToFinalPosition (bool won) {
		hasWon = won;
		if (gameBase.gameName == "SpeedSkating") {
			setFinalAnim();
			setSound("moving", false);
			setSound("idle", true);
		}
		
	}
	
	void setFinalAnim () {
		if (hasWon) {
			skeletonAnimation.state.AddAnimation(0, winningAnim, true, 0.1f);
		} else {
			skeletonAnimation.state.AddAnimation(0, losingAnim, true, 0.1f);
		}
		setSound("moving", false);
		setSound("jump", false);
		
		if (isCameraTrigger) {
			SoundFX.playSound("gameApplaus", "GUISounds");
		}
	}
	
	public void setPodiumAnim (bool won) {
		if (won) {
			skeletonAnimation.state.SetAnimation(0, "dash_05_winning", true);
		} else {
			skeletonAnimation.state.SetAnimation(0, "dash_00_idle", true);
		}
	}
	
	void resetMoveAnim () {
		if (!finished) {
			skeletonAnimation.state.SetAnimation(0, moveAnim, true);
		} else {
			setFinalAnim();
		}
	}
	
	void resetRunningSound () {
		setSound("moving", false);
		setSound("moving", true);
	}
	
	void resetJumpEnable () {
		jumpEnable = true;
		LeanTween.cancel(gameObject);
	}
	
	void OnTriggerEnter2D (Collider2D coll) {
		// The finished flag makes only the first Finish contact count.
		if (coll.name == "Finish" && !finished) {
			finished = true;
			if (wheelJoint && gameBase.gameName != "SpeedSkating") {
				JointMotor2D motor = wheelJoint.motor;
				motor.motorSpeed = 0;
				wheelJoint.motor = motor;
				body.velocity = new Vector2(0, 0);
			}
			if (frontWheelJoint) {
				frontWheelJoint.useMotor = false;
			}
			if (rearWheelJoint) {
				rearWheelJoint.useMotor = false;
			}
			// Placement comes from the names already in gameBase.runningInList: none means first
			// place and the win animation, one means second, two means third. Any other count
			// leaves finalPosition unchanged.
			if (gameBase.runningInList.Count == 0) {
				finalPosition = 1;
				moveToFinalPosition(true);
			} else {
				moveToFinalPosition(false);
				if (gameBase.runningInList.Count == 1) {
					finalPosition = 2;
				} if (gameBase.runningInList.Count == 2) {
					finalPosition = 3;
				}
			}
			if (isCameraTrigger && gameBase.gameName == "SpeedSkating") {
				SoundFX.playSound("targetApplaus", "SFX");
			}
			if (gameBase.gameName == "SpeedSkating") {
				int pos = gameBase.finishRace(playerName);
			}
		}
	}
	
	void setSound (string soundName, bool play) {
		// Sounds sit under a child named Sounds, with one child per sound name; a missing node or
		// AudioSource is silently ignored.
		if (transform.Find("Sounds")) {
			Transform sounds = transform.Find("Sounds");
			if (sounds.Find(soundName)) {
				AudioSource sound = sounds.Find(soundName).GetComponent<AudioSource>();
				if (sound) {
					if (play) {
						// A sound that is already playing is not restarted, so callers stop it
						// first when they need a restart.
						if (!sound.isPlaying) {
							sound.Play();
						}
					} else {
						sound.Stop();
					}
				}
			}
		}
	}
	
	void pitchSound (string soundName, float pitch = 1) {
		if (transform.Find("Sounds")) {
			Transform sounds = transform.Find("Sounds");
			if (sounds.Find(soundName)) {
				AudioSource sound = sounds.Find(soundName).GetComponent<AudioSource>();
				if (sound) {
					sound.pitch = pitch;
				}
			}
		}
	}
}
