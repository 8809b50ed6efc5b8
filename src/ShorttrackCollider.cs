/*
 * Passes a ShorttrackPlayer's solid contact with this inner or outer edge to the player, which
 * changes its speed and steering until shortly after it leaves.
 */
using UnityEngine;

public class ShorttrackCollider : MonoBehaviour {
  public State state;

  void OnCollisionEnter2D (Collision2D coll){
    ShorttrackPlayer player = coll.transform.GetComponent<ShorttrackPlayer>();
    if(player){
      player.setCollision(state);
    }
  }

  void OnCollisionExit2D (Collision2D coll){
    ShorttrackPlayer player = coll.transform.GetComponent<ShorttrackPlayer>();
    if(player){
      player.exitCollision(state);
    }
  }

  public enum State {
    outer,
    inner
  }
}
