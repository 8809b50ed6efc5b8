/*
 * Moves one short-track skater: the steered one through Rigidbody2D velocity, or a rival along a
 * LeanTween Bezier path. prepare sets the starting speed and gives rivals their first path.
 * setState drives the animations, the delayed change from start to drive, and the finish.
 * Shorttrack calls move for the steered skater and updatePosition for the rivals each frame. Edge
 * contacts change speed and steering, and lap triggers count lapCount down until decelerate
 * reports the finish.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ShorttrackPlayer : MonoBehaviour {

  public Rigidbody2D body;
  public Collider2D bodyCollider;
  public SkeletonAnimation skeletonAnimation;
  public Shorttrack controller;
  public Text counterLabel;
  public bool isRival;
  public string playerName;

  //Wegpunkte

  public List<ShorttrackPath> pathList;
  public ShorttrackPath currentPath;
  public float iter;
  private LTBezierPath ltBezierPath;

  public float autoRotationSpeed = 2f;
  public float maxSpeed = 6f;
  /// <summary>
  /// For the steered skater this is the velocity magnitude; for a rival it divides path progress,
  /// so a larger value makes the rival slower.
  /// </summary>
  private float currentSpeed;
  private float currentRotation;
  private float currentMaxSpeed;
  /// <summary>
  /// Laps remaining; the first LapCounter crossing is not counted.
  /// </summary>
  public int lapCount = 5;
  /// <summary>
  /// Re-armed by the HalfTrack trigger, so a LapCounter crossing counts at most once per lap.
  /// </summary>
  private bool lapCountEnable = true;
  private bool firstLap;

  public State state;
  public CollisionState collisionState;

  public enum State {
    waiting,
    prepare,
    start,
    drive,
    decelerate,
    stop,
  }

  public enum CollisionState {
    none,
    outer,
    inner,
  }

  public void prepare () {
    currentRotation = autoRotationSpeed;
    if(!isRival) {
      currentSpeed = 0;
    } else {
      // A rival starts with divisor 50, which is slow; setAcceleration later tweens it down to
      // currentMaxSpeed.
      currentSpeed = 50;
      currentPath.enable = false;
      ltBezierPath = new LTBezierPath (currentPath.leanTweenPath.vec3);
      ltBezierPath.orientToPath2d = true;
      ltBezierPath.orientToPath = true;
    }
    firstLap = true;
    currentMaxSpeed = maxSpeed;

    this.setState(State.prepare);
  }

  public void setLap () {
    // The first crossing only clears firstLap. Example: lapCount 5 needs six crossings, and the
    // sixth brings it to 0 and starts decelerate.
    if(!firstLap) {
      lapCount--;
      controller.gameInterface.countLaps(playerName, lapCount);
      if(lapCount.Equals(0)) {
        setState(State.decelerate);
      }
    }
    firstLap = false;
  }

  public void startGame (){
    this.setState(State.start);
    startAutoMove();
  }

  public void setAutoStart (){
    // Random start delay from 0.15 to 0.6 seconds.
    float offSet = Random.Range(0.15f, 0.6f);
    LeanTween.delayedCall(this.gameObject, offSet, startAutoMove);
    startAutoMove();
  }

  private void startAutoMove (){
    setState(State.start);
  }

  //State-Handler 
  public void setState (State newState){
    switch (newState) {
      case State.prepare:
        skeletonAnimation.state.SetAnimation(0, "short_track_02_get_set", false);
        break;
      case State.start:
        // Begins the speed tween and schedules the drive state 1.4 s later.
        setAcceleration();
        skeletonAnimation.state.SetAnimation(0, "short_track_03_running_sprint", true);
        LeanTween.delayedCall(this.gameObject, 1.4f, startDrive);		
        break;
      case State.drive:
        skeletonAnimation.state.SetAnimation(0, "short_track_04_running", true);
        break;
      case State.decelerate:

        // runningInList is read before finishRace records this skater, so the win animation plays
        // when it is still empty.
        if(this.controller.gameBase.runningInList.Count == 0) {
          skeletonAnimation.state.SetAnimation(0, "short_track_08_win", true);
        } else {
          skeletonAnimation.state.SetAnimation(0, "short_track_07_lose", true);
        }
        this.controller.finishRace(playerName);
        setDeceleration();
        SoundFX.playSound("deccelerate", "SFX");
        break;
      case State.stop:
        break;
    }
    // state is assigned after the switch, so the handlers above still see the previous state.
    state = newState;
  }

  //CollisionState-Handler 
  public void setCollisionState (CollisionState newState){
    switch (newState) {
      case CollisionState.none:
        setAcceleration();
        break;

      case CollisionState.inner:
        // Inner sets currentSpeed to half of maxSpeed and outer to a third; with the default 6
        // that gives 3 and 2.
        currentSpeed = maxSpeed/2;
        break;

      case CollisionState.outer:
        currentSpeed = maxSpeed/3;
        break;
    }
    collisionState = newState;
  }
	
  private void setAcceleration () {
    // Tweens currentSpeed to currentMaxSpeed over 3 s with easeOutExpo, so most of the change
    // happens early.
    LeanTween.value(gameObject, currentSpeed, currentMaxSpeed, 3f).setEase(LeanTweenType.easeOutExpo).setOnUpdate((float val) => {
      currentSpeed = val;
    });
  }

  private void setDeceleration () {
    if(!isRival) {
      body.velocity = new Vector2(0,0);
    }
    // Slides toward 4 units less than the current world x over 1.8 s; rivals turn to -180 degrees
    // and the steered skater to 0.
    LeanTween.moveLocalX(this.gameObject, this.transform.position.x -4, 1.8f).setEase(LeanTweenType.easeOutSine);
    if(isRival) {
      LeanTween.rotateZ(this.gameObject, -180, 1.5f);
    } else {
      LeanTween.rotateZ(this.gameObject, 0, 0.5f);
    }
  }

  private void startDrive() {
    setState(State.drive);
  }

  void FixedUpdate () {
    // sortingOrder is 300 minus the absolute y, truncated, so skaters farther from y = 0 draw
    // behind. Example: y 2.7 and y -2.7 both give 297.
    Renderer playerRenderer = this.skeletonAnimation.GetComponent<Renderer>();
    if(this.transform.position.y >= 0) {
      playerRenderer.sortingOrder = (int) (300 - this.transform.position.y);
    } else {
      playerRenderer.sortingOrder = (int) (300 + this.transform.position.y);
    }
  }

  public void updatePosition () {
    if (state != State.decelerate) {
      ltBezierPath.placeLocal2d (this.transform, iter);
      // Example: currentSpeed 6 and a 0.02 s frame add about 0.0033, about 300 frames per path.
      iter += Time.smoothDeltaTime / currentSpeed;
      if (iter>1) {
        iter = 0;
        this.changePath();
      }
    }
  }

  private void changePath () {
    // Recursively draws random paths until one is enabled and not current, then frees the old
    // path, claims the new one and picks a max speed within ±0.5 of maxSpeed.
    int index = Random.Range(0, pathList.Count);
    var nextPath = pathList[index];
    if(nextPath == currentPath || !nextPath.enable) {
      this.changePath();
    } else {
      currentPath.enable = true;
      currentPath = nextPath;
      currentPath.enable = false;
      ltBezierPath = new LTBezierPath (currentPath.leanTweenPath.vec3);

      currentMaxSpeed = maxSpeed + Random.Range(-0.5f, 0.5f);
    }
  }

  public void move (bool mouseIsDown) {
    if (state == State.drive || state == State.start) {
      var angles = body.transform.eulerAngles;
		
      // Only the non-rival skater steers.
      if(!isRival) {
        if (mouseIsDown) {
          // A press adds currentRotation to z, and against the inner edge subtracts it.
          if (collisionState == CollisionState.none) {
            angles.z += currentRotation;
          } else if (collisionState == CollisionState.outer) {
            angles.z += currentRotation*1f;
          } else if (collisionState == CollisionState.inner) {
            angles.z -= currentRotation*1f;
          }
		
          body.transform.eulerAngles = angles;
        } else {
          // With no press, an edge contact turns the skater 2.5 degrees per call: up at the outer
          // edge, down at the inner edge.
          if (collisionState == CollisionState.outer) {
            angles.z += 2.5f;
            body.transform.eulerAngles = angles;
			
          } 
          if (collisionState == CollisionState.inner) {
            angles.z -= 2.5f;
            body.transform.eulerAngles = angles;
          }
        }
      }

      // Speed and turn rate creep up by 0.005 and 0.002 per call.
      currentSpeed += 0.005f;
      currentRotation += 0.002f;

      // Velocity runs along the body's negative x axis.
      body.velocity = - body.transform.right * currentSpeed;
    }
  }

  public void setCollision (ShorttrackCollider.State collState) {
    if(collState == ShorttrackCollider.State.inner) {
      setCollisionState(CollisionState.inner);
    } else if(collState == ShorttrackCollider.State.outer) {
      setCollisionState(CollisionState.outer);
    }
  }
  /// <summary>
  /// After leaving an edge, speed jumps to maxSpeed and the turn rate resets at once, and the
  /// collision state clears 0.25 s later.
  /// </summary>
  public void exitCollision (ShorttrackCollider.State collState) {
    if(collState == ShorttrackCollider.State.inner) {
      LeanTween.delayedCall(this.gameObject, 0.25f, resetCollision);
    } else {
      LeanTween.delayedCall(this.gameObject, 0.25f, resetCollision);
    }
    currentSpeed = this.maxSpeed;
    currentRotation = autoRotationSpeed;
  }
  private void resetCollision () {
    setCollisionState(CollisionState.none);
  }

  private void OnTriggerEnter2D(Collider2D coll) {
    // Triggers are identified by object name.
    if(coll.name == "LapCounter" && this.lapCountEnable) {
      this.lapCountEnable = false;
      setLap();
    }

    if(coll.name == "HalfTrack") {
      this.lapCountEnable = true;
    }
  }
}
