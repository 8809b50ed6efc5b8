/*
 * Trigger zone that passes itself to a FreestylePlayer on entry, and on exit tells the player and
 * plays its particle effect.
 */
using UnityEngine;

public class FreestyleJumpOffPlatform : MonoBehaviour {

  public Transform startPosition;
  public ParticleSystem particle;

  void OnTriggerEnter2D (Collider2D collision) {
    FreestylePlayer player = collision.transform.GetComponent<FreestylePlayer>();
    if(player){
      player.enterJump(this);
    }
  }

  void OnTriggerExit2D (Collider2D collision) {
    FreestylePlayer player = collision.transform.GetComponent<FreestylePlayer>();
    if(player){
      player.exitJump();
      particle.Play();
    }
  }
}
