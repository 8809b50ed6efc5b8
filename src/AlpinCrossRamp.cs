/*
 * Ramp trigger. A racer who enters it, unless braking or finished, becomes ready to jump with this
 * ramp's start point as the reference for jump force. Leaving it marks the racer as off the ramp
 * and plays the ramp's particles.
 */
using UnityEngine;

public class AlpinCrossRamp : MonoBehaviour
{
    public Transform startPosition;
    public ParticleSystem particle;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        AlpinCrossPlayer aCP = collision.transform.GetComponent<AlpinCrossPlayer>();
        if (aCP && aCP.state != AlpinCrossPlayer.State.deccelerate && aCP.state != AlpinCrossPlayer.State.finish)
        {
            aCP.enterJump(this);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        AlpinCrossPlayer aCP = collision.transform.GetComponent<AlpinCrossPlayer>();
        if (aCP && aCP.state != AlpinCrossPlayer.State.deccelerate && aCP.state != AlpinCrossPlayer.State.finish)
        {
            aCP.exitJump();
            particle.Play();
        }
    }
}
