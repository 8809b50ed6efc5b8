/*
 * Moves a luge along a LeanTween Bezier path and lets the player shift the body sideways within
 * the track. startGame builds the path and enters accelerate. While accelerating, each press plays
 * the start animation and lowers speedDiv, and updatePosition advances the path by smoothDeltaTime
 * / speedDiv. move runs each frame with the press state: it steers from vertical drag while
 * driving, speeds up on release, and raises speedDiv while braking until finish. LugeBody reports
 * bank contacts, which add penalties, or switch to driving at the start bank and to braking at the
 * finish bank.
 */
using UnityEngine;

public class Luge : MonoBehaviour {

  /// <summary>
  /// Divisor on path progress, so lower is faster: prepare sets 100, presses and free riding lower
  /// it toward maxSpeed, and braking raises it until it would reach 50.
  /// </summary>
  public float speedDiv;

  public State state;
  public CollusionState collusionState;

  public GameBase gameBase;
  public Rigidbody2D body;
  public Transform assetsHolder;
  public Camera inputCamera;
  public bool finished;
  public bool gameStarted;
  /// <summary>
  /// Smallest value speedDiv may fall to, so it caps top speed.
  /// </summary>
  public int maxSpeed = 20;
  public int minSpeed = 100;

  public Transform backLeft;
  public Transform backRight;
  public Transform frontLeft;
  public Transform frontRight;
  public ParticleSystem driveRight;
  public ParticleSystem driveLeft;
  public ParticleSystem brakeRight;
  public ParticleSystem brakeLeft;
  public ParticleSystem particleRight;
  public ParticleSystem particleLeft;

  public GameInterface gameInterface;
  public Spine.Unity.SkeletonAnimation anim;
  public GameObject startPaticle;

  private float cameraOffset;
  private string dir;
  private string drift;

  //Path
  public LeanTweenPath ltPath;
  private LTBezierPath ltBezierPath;
  /// <summary>
  /// Path parameter from 0 to 1; it wraps back to 0 once past 1.
  /// </summary>
  private float iter;

  /// <summary>
  /// Drag anchor in world coordinates: move measures the offset from startTouchPos and applies it
  /// to startBodyPos, and both are moved to the current values when the drag reverses.
  /// </summary>
  private Vector3 startTouchPos;
  private Vector3 currentTouchPos;
  private Vector3 lastTouchPos;
  private Vector3 startBodyPos;
  private Vector3 newBodyPos;

  private Vector3 lastPosition;
  private float lastRotation;

  /// <summary>
  /// Set on any bank contact and cleared only by prepare; once true, releasing no longer lowers
  /// speedDiv.
  /// </summary>
  private bool firstContact;

  public enum State{
    waiting,
    accelerate,
    driving,
    deccelerate,
    finish
  }

  public enum CollusionState{
    none,
    left,
    right,
  }


  void Start () {
    setState(State.waiting);
  }

  public void prepare (){
    gameStarted = false;
    speedDiv = 100;
    firstContact = false;
    Camera.main.orthographic = true;
    Camera.main.orthographicSize = 6.67f;
    gameInterface.prepare();
  }

  public void startGame (){
    // updatePosition reads ltBezierPath, so startGame must run before it.
    ltBezierPath = new LTBezierPath (ltPath.vec3);
    ltBezierPath.orientToPath2d = true;
    ltBezierPath.orientToPath = true;
    dir = "forward";
    drift = "none";

    lastPosition = this.transform.position;

    setState(State.accelerate);
    gameInterface.startGame();
  }

  public void updatePosition () {
    // Example: at speedDiv 100 a 0.02 s frame adds 0.0002, so the path takes 5000 frames (about
    // 100 s); at speedDiv 20 it takes about 20 s.
    ltBezierPath.placeLocal2d (this.transform, iter);
    iter += Time.smoothDeltaTime / speedDiv;
    if (iter>1) {
      iter = 0;
    }
    // The camera's z angle eases toward the sled's by a factor of 4 * deltaTime each frame.
    rotateTransform(Camera.main.transform, Camera.main.transform.eulerAngles, this.transform.localEulerAngles, 4f);

    // The camera follows the body with a 2-unit x lead and keeps its own z.
    cameraOffset = 2f;
    var cameraPos = Camera.main.transform.position;
    Camera.main.transform.position = new Vector3 (body.transform.position.x + cameraOffset, body.transform.position.y, cameraPos.z);
		
    float distance = Vector3.Distance(transform.position, lastPosition);
    float momentDistance = distance * 100;

    lastPosition = transform.position;
  }

  private Vector3 getTouchPos (Vector3 coords) {
    // A depth equal to the camera's distance from z = 0 puts the converted point on the z = 0
    // plane, and z is then dropped.
    float dist = - inputCamera.transform.position.z;
    Vector3 screenPos = new Vector3(coords.x, coords.y, dist);
    Vector3 worldPos = inputCamera.ScreenToWorldPoint(screenPos);
    Vector2 touchPos = new Vector2(worldPos.x, worldPos.y);
    return touchPos;
  }

  public void setMouseDown () {
    // The touch point and the body's current local position become the baseline that move measures
    // drag from.
    startTouchPos = getTouchPos(Input.mousePosition);
    startBodyPos = body.transform.localPosition;
    newBodyPos = body.transform.localPosition;
    lastRotation = this.transform.eulerAngles.z;
    dir = "forward";
		
    //Start
    if(state == State.accelerate) {
      SoundFX.playSingleSound("driving", false);
      // 02_start is restarted only when the current track has completed or its string form differs
      // from that name. Each restart spawns an active copy of the start cloud under the sled's
      // grandparent, at the template's position.
      if(anim.state.GetCurrent(0).IsComplete || anim.state.GetCurrent(0).ToString() != "02_start"){
        anim.state.SetAnimation(0, "02_start", false);
        GameObject cloud = Instantiate(startPaticle);
        cloud.transform.SetParent(this.transform.parent.transform.parent);
        cloud.transform.position = startPaticle.transform.position;
        cloud.SetActive(true);
      }
			
      gameStarted = true;
      // Each press lowers speedDiv by maxSpeed/2 (integer 10 at the default 20) if the result
      // stays at or above maxSpeed. Example: from 100, presses give 90, 80, ... 20, and at 20 the
      // check 10 >= 20 fails.
      if(speedDiv - maxSpeed/2 >= maxSpeed){
        speedDiv = speedDiv - maxSpeed/2;
      }
    }
  }

  public void onMouseUp () {
    startBodyPos = body.transform.localPosition;
    newBodyPos = body.transform.localPosition;
    lastRotation = this.transform.eulerAngles.z;
    dir = "forward";
    // Releasing stops any physics drift of the body.
    body.velocity = new Vector2(0f, 0f);

    if (state == State.driving) {
      // While driving, the body glides back to local y 0 over one second; the next press in move
      // cancels this tween.
      LeanTween.moveLocalY(body.gameObject, 0f, 1f).setEase(LeanTweenType.easeInSine);
    }
  }

  public void move (bool mouseIsDown) {
    // During deccelerate only the braking branch runs, and steering and presses are ignored.
    if (state != State.deccelerate) {
      if(mouseIsDown){
        // Cancels the return-to-centre tween so that the drag controls the body.
        LeanTween.cancel(body.gameObject);
        if (state == State.driving) {
          currentTouchPos = getTouchPos(Input.mousePosition);
          float yDist = Mathf.Abs(currentTouchPos.y - startTouchPos.y);
                
          //Drehung des Körpers
          if(yDist > 0.2f){
            if(currentTouchPos.y < startTouchPos.y){
              dir = "right";
              if(currentTouchPos.y > lastTouchPos.y){
                startTouchPos = currentTouchPos;
                startBodyPos = body.transform.localPosition;
              }
            }else if(currentTouchPos.y > startTouchPos.y){
              dir = "left";
              if(currentTouchPos.y < lastTouchPos.y){
                startTouchPos = currentTouchPos;
                startBodyPos = body.transform.localPosition;
              }
            }
          } else {
            dir = "forward";
          }
          // The target is the anchor shifted by twice the drag, with 12 degrees of tilt per unit
          // of drag. Example: a 0.5 downward drag targets y - 1.0 with rotation -6, which becomes
          // -0.12 after the division by 50.
          newBodyPos = startBodyPos;
          float bodyRotation = yDist * 12f;
			  	bool shiftBody = true;
          // No shift toward a bank the sled is already touching; the tilt still applies.
          if(dir == "right"){
            newBodyPos.y = newBodyPos.y - yDist*2;
            bodyRotation = -bodyRotation;
            if(collusionState == CollusionState.right){
              shiftBody = false;
            }
          }else if(dir == "left"){
            newBodyPos.y = newBodyPos.y + yDist*2;
            if(collusionState == CollusionState.left){
              shiftBody = false;
            }
          }

          // The body moves only along its local y axis.
          newBodyPos.x = 0;
          newBodyPos.z = 0;

          if(shiftBody){
            // Lerp by 2 * deltaTime covers a fraction of the remaining gap each frame, so the body
            // eases toward the target.
            body.transform.localPosition = Vector3.Lerp(body.transform.localPosition, newBodyPos, 2f * Time.deltaTime);
          }
		
          lastTouchPos = currentTouchPos;
          Vector3 newBodyRotation = new Vector3(0,0, bodyRotation/50);
          rotateTransform(assetsHolder, assetsHolder.localEulerAngles, newBodyRotation, 1.1f);

          // Picks the animation by how far the body lags its target: more than 2 units below gives
          // 03_idle_right, more than 2 above gives 03_idle_left, and anything else gives
          // 03_idle_ride.
          if(body.transform.localPosition.y - newBodyPos.y < -2){
            setRideAnimation("03_idle_right");
          }else if(body.transform.localPosition.y - newBodyPos.y > 2){
            setRideAnimation("03_idle_left");
          } else {
            setRideAnimation("03_idle_ride");
          }
        }
      }else{
        // With no press, outside accelerate and before any bank contact, speedDiv drops by 1 per
        // call down to maxSpeed, so the sled speeds up on its own.
        if(state != State.accelerate && state != State.deccelerate && !firstContact) { 
          if(speedDiv - 1 >= maxSpeed) { speedDiv--; } else { speedDiv = maxSpeed; }
        }
        if (state == State.driving) {
          setRideAnimation("03_idle_ride");
        }
      }
    } else { // Bremsvorgang
      // Braking raises speedDiv by 1 per call until the next step would reach 50. Example: from
      // 45, calls give 46 to 49, and the call at 49 switches to finish.
      if (speedDiv + 1 < 50) {
        speedDiv++;
      } else {
        setState(State.finish);
      }
    }
    //Anpassung der Position der Eispaticles an die Animationen
    driveLeft.transform.position = backLeft.position;
    driveRight.transform.position = backRight.position;
    brakeLeft.transform.position = backLeft.position;
    brakeRight.transform.position = backRight.position;
    particleLeft.transform.position = frontLeft.position;
    particleRight.transform.position = frontRight.position;
  }

  private void setRideAnimation (string animName) {
    // The animation is queued only while driving and when it differs from the current track, which
    // also stops the steer sound from repeating every frame.
    if (state == State.driving && anim.state.GetCurrent(0).ToString() != animName) {
      anim.state.AddAnimation(0, animName, true, 0.1f);
      SoundFX.playSingleSound("steer", false);
    }
  }

  private void rotateTransform (Transform trans, Vector3 origin, Vector3 target, float speed) {
    // Only the z angle is eased; x and y are forced to 0.
    origin.x = 0;
    origin.y = 0;
    target.x = 0;
    target.y = 0;
    // Unwraps the target so the lerp takes the short way. Example: origin 350 and target 10 differ
    // by -340, so the target becomes 370 and the angle moves up through 360.
    if(target.z - origin.z > 180f){
      target.z -= 360f;
    }
    if(target.z - origin.z < -180f){
      target.z += 360f;
    }
    // t = speed * deltaTime moves a fraction of the gap per frame, not a fixed angular rate.
    trans.localEulerAngles = Vector3.Lerp(origin, target, speed * Time.deltaTime);
  }

  // Status
  private void setState (State newState) {
    switch (newState) {
      case State.waiting:
        anim.state.SetAnimation(0, "01_ready", true);
        state = newState;
        break;
      case State.accelerate:
        state = newState;
        break;
      case State.driving:
        anim.state.SetAnimation(0, "03_idle_ride", true);
        state = newState;
        driveRight.Play();
        driveLeft.Play();
        break;
      case State.deccelerate:
        anim.state.SetAnimation(0, "04_break", false);
        state = newState;
        gameInterface.stopStopWatch();
        driveRight.Stop();
        driveLeft.Stop();
        brakeLeft.Play();
        brakeRight.Play();
        SoundFX.stopSound("driving", "SFX");
        SoundFX.playSound("deccelerate", "SFX");
        break;
      case State.finish:
        anim.state.SetAnimation(0, "05_stop", true);
        // setFinish runs while state is still deccelerate, and only then is state set to finish.
        setFinish();
        state = newState;
        body.velocity = new Vector2(0f, 0f);
        brakeLeft.Stop();
        brakeRight.Stop();
        break;
      default:
        break;
      }
  }

  // Status Kufe am Rand
  private void setCollusionState (CollusionState newCollState) {
    switch (newCollState) {
      case CollusionState.left:
        // Effects and the penalty fire only on the change into left, so the repeated enter calls
        // from LugeBody's trigger and collision handlers add one penalty.
        if(collusionState != CollusionState.left) { 
          particleLeft.Play();
          body.velocity = new Vector2 (0f, 0f); 
          SoundFX.playSingleSound("error", false);
          SoundFX.playSingleSound("crash", false);
          gameInterface.addPenaltyPoint();
        }
			  // Any contact disables the free speed-up in move for the rest of the run.
			  firstContact = true;
        collusionState = newCollState;
        break;

      case CollusionState.right:
        if(collusionState != CollusionState.right) { 
          particleRight.Play(); 
          body.velocity = new Vector2 (0f, 0f); 
          SoundFX.playSingleSound("error", false);
          SoundFX.playSingleSound("crash", false);
          // Each bank contact adds a penalty point.
          gameInterface.addPenaltyPoint();
        }
        firstContact = true;
        collusionState = newCollState;
        break;

      case CollusionState.none:
        // Particles stop only when leaving an actual contact.
        if(collusionState != CollusionState.none) { 
          particleRight.Stop(); 
          particleLeft.Stop(); 
        }
        collusionState = newCollState;
        break;
    }
  }

  public void setCollision (LugeBank bank) {
    // Bank contacts are ignored while braking.
    if (state != State.deccelerate) {
      // Left and right banks set the contact side, and the start and finish banks change the race
      // state.
      if(bank.state == LugeBank.State.left) {
        setCollusionState(CollusionState.left);
      } else if(bank.state == LugeBank.State.right) {
        setCollusionState(CollusionState.right);
      } 
      if(bank.state == LugeBank.State.start) { 
        setState(State.driving);
      }
      if(bank.state == LugeBank.State.finish) {
        setState(State.deccelerate);
      }
    }
  }

  public void exitCollision () {
    setCollusionState(CollusionState.none);
  }

  private void setFinish() {
    finished = true;
    gameStarted = false;
    // Hands gameBase the Luge result with the three stopwatch times held by gameInterface.
    gameBase.setRaceResult("Luge", 2, gameInterface.fieteTime, gameInterface.heinTime, gameInterface.hinnerkTime);
    SoundFX.playSound ("targetApplaus", "SFX");
  }

}
