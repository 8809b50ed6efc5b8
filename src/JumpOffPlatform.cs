/*
 * Forwards 2D trigger entry and exit by a SkiJumpingPlayer to that player's enterJump and
 * exitJump, and plays a particle effect on exit.
 */
using UnityEngine;

public class JumpOffPlatform : MonoBehaviour {

	public Transform startPosition;

	public ParticleSystem particle;

	void OnTriggerEnter2D(Collider2D collision) {
		SkiJumpingPlayer player = collision.transform.GetComponent<SkiJumpingPlayer>();
		if(player){
			player.enterJump(this);
		}

	}

	void OnTriggerExit2D(Collider2D collision) {
		SkiJumpingPlayer player = collision.transform.GetComponent<SkiJumpingPlayer>();
		if(player){
			player.exitJump();
			particle.Play();
		}
	}
}
