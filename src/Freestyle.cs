/*
 * Routes the freestyle ski game's lifecycle and touch input to its interface and player objects.
 * prepare moves and widens the main camera, then prepares both objects, and onUpdate forwards each
 * frame to the player. A press starts a ready player or triggers a jump while jumping is enabled.
 * The matching release measures the gesture since that press, records a quick enough swipe's main
 * direction, and asks a jumping player for a trick.
 */
using System.Collections.Generic;
using UnityEngine;

public class Freestyle : MonoBehaviour {

  public GameBase gameBase;

  public GameInterface gameInterface;
  public FreestylePlayer player;
  public List<FigureSkateResultPanel> resultPanels;

  /// <summary>
  /// Time and screen position of the last press; stopTouch measures the gesture from these, so
  /// startTouch must run first.
  /// </summary>
  private float fingerStartTime;
  private Vector2 fingerStartPos = Vector2.zero;
  /// <summary>
  /// A gesture is a swipe only if it travels more than 50 pixels in under 1.5 seconds.
  /// </summary>
  private float minSwipeDist = 50;
  private float maxSwipeTime = 1.5f;
  public SwipeDerection swipeDerection = SwipeDerection.none;

  public enum SwipeDerection{
    none,
    left,
    up,
    right,
    down
  }

  public void prepare () {
    var mainCameraPosition = Camera.main.transform.position;
    mainCameraPosition.z = -4;
    Camera.main.transform.position = mainCameraPosition;
    Camera.main.fieldOfView = 105;
    gameInterface.prepare();
    player.prepare();
  }

  public void startGame () {
    gameInterface.startGame();
    player.startGame();
  }

  public void onUpdate () {
    player.onUpdate();
  }

  public void startTouch() {
    fingerStartTime = Time.time;
    fingerStartPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

    if (player.state == FreestylePlayer.State.ready) {
      player.setState(FreestylePlayer.State.starting);
    } else if (player.state == FreestylePlayer.State.jumpingEnable) {
      player.tapJump = true;
      player.setState(FreestylePlayer.State.jumping);
    }
  }

  public void stopTouch() {
    Vector2 touchPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
    float gestureTime = Time.time - fingerStartTime;
    float gestureDist = (touchPos - fingerStartPos).magnitude;
    // Reset first so that a tap or a slow drag leaves the direction at none.
    swipeDerection = SwipeDerection.none;
    if(gestureTime < maxSwipeTime && gestureDist > minSwipeDist){
      Vector2 direction = touchPos - fingerStartPos;
      Vector2 swipeType = Vector2.zero;

      // The larger axis wins, and a tie goes to vertical. Example: a drag of (80, -30) gives
      // Vector2.right, so the direction becomes right.
      if(Mathf.Abs(direction.x) > Mathf.Abs(direction.y)){
        swipeType = Vector2.right * Mathf.Sign(direction.x);
      }else{
        swipeType = Vector2.up * Mathf.Sign(direction.y);
      }

      if(swipeType.x != 0.0f){
        if(swipeType.x > 0.0f){
          swipeDerection = Freestyle.SwipeDerection.right;
        }else{
          swipeDerection = Freestyle.SwipeDerection.left;
        }
      }

      if(swipeType.y != 0.0f){
        if(swipeType.y > 0.0f){
          swipeDerection = Freestyle.SwipeDerection.up;
        }else{
          swipeDerection = Freestyle.SwipeDerection.down;
        }
      }
    }

    // Only a recognised swipe during the jumping state triggers a trick; swipes in any other state
    // are dropped.
    if (swipeDerection != SwipeDerection.none && player.state == FreestylePlayer.State.jumping) {
      player.setTrick();
    }
  }

  public void hideStopLight () {
    gameInterface.hideStopLight();
  }

  //---------------------- Results ----------------------//
	
  public void setResult(){
    gameInterface.setPoints(player.trickCounter, 12, "SkiFreestyle");
  }

  //---------------------- Interface ----------------------//

  public void hideGameinterface () {
    gameInterface.reset();
  }
}
