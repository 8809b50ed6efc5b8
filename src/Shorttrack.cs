/*
 * Runs the short-track race between the steered skater fiete and two rivals. prepare resets flags
 * and prepares the interface and every skater. startGame starts fiete directly and sets the rivals
 * to auto-start. Each frame after start, onUpdate turns mouse buttons or the first touch into the
 * touchBegan flag, steers fiete with it, and advances the rivals along their paths.
 */
using UnityEngine;

public class Shorttrack : MonoBehaviour {

  public GameBase gameBase;

  public GameInterface gameInterface;
  public ShorttrackPlayer fiete;
  public ShorttrackPlayer hein;
  public ShorttrackPlayer hinnerk;
  public bool finished;
  public bool isMoving;
  public bool gameStarted;
  private bool touchBegan;

  public void prepare (){
    finished = false;
    isMoving = false;
    gameStarted = false;
    touchBegan = false;
    gameInterface.gameObject.SetActive(false);

    gameInterface.prepare();
    fiete.prepare();
    hein.prepare();
    hinnerk.prepare();
  }

  public void startGame (){
    gameStarted = true;
    gameInterface.startGame();
    fiete.startGame();
    hein.setAutoStart();
    hinnerk.setAutoStart();
    isMoving = true;


    gameBase.stopAutoStepBack();
    SoundFX.playSound("moving", "SFX");
  }

  public void onUpdate () {
    if (gameStarted) {
      // On desktop either mouse button presses, and a release is handled only after a press was
      // accepted.
      if (!Application.isMobilePlatform) {
        if (Input.GetMouseButtonDown(1)) {
          this.onTouchBegan(Input.mousePosition);
        }
        if (Input.GetMouseButtonDown(0)) {
          this.onTouchBegan(Input.mousePosition);
        } else if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) {
          if (this.touchBegan) {
            this.onTouchRelease(Input.mousePosition);
          }
        }
      } else {
        this.OnScreenTouch();
      }

			
      // fiete steers with the flag, while hein and hinnerk only follow their Bezier paths.
      fiete.move(touchBegan);
      hein.updatePosition();
      hinnerk.updatePosition();
    }
  }

  /// <summary>
  /// Only the first touch counts; Moved and Stationary phases leave the flag as it is, so holding
  /// keeps steering.
  /// </summary>
  void OnScreenTouch() {
    if (Input.touchCount > 0) {
      Touch touch = Input.GetTouch(0);
      if (touch.phase==TouchPhase.Began) {
        this.onTouchBegan(touch.position);
      } else if (touch.phase==TouchPhase.Ended) {
        this.onTouchRelease(touch.position);
      }
    }
  }

  private void onTouchBegan (Vector3 screenTouchPosition) {
    // A press counts only while fiete is starting or driving, so presses at other times do
    // nothing.
    if (fiete.state == ShorttrackPlayer.State.drive || fiete.state == ShorttrackPlayer.State.start) {
      touchBegan = true;
    }
  }

  private void onTouchRelease (Vector3 screenTouchPosition) {
    touchBegan = false;
  }

  // ---------------------- Control Player ---------------------- //

  public void finishRace(string playerName) {
    // The sounds change when runningInList holds 2 entries before this finish is passed to
    // gameBase.
    if(gameBase.runningInList.Count == 2) {
      SoundFX.stopSound("moving", "SFX");
      SoundFX.playSound("finalApplaus", "SFX");
    }
    gameBase.finishRace(playerName);
  }

}
