/*
 * Course hazard trigger that plays its particle effect when a racer who is not braking or finished
 * touches it. The human racer always crashes, and a rival either crashes or jumps over it.
 */
using UnityEngine;

public class AlpinCrossObstacle : MonoBehaviour
{
    public ParticleSystem particle;
    private bool enable = true;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        AlpinCrossPlayer aCP = coll.transform.GetComponent<AlpinCrossPlayer>();
        if (aCP && aCP.state != AlpinCrossPlayer.State.deccelerate && aCP.state != AlpinCrossPlayer.State.finish)
        {
            particle.Play();
            if (!aCP.isRival)
                aCP.setState(AlpinCrossPlayer.State.crashing);
            else
            {
                // The int overload of Random.Range excludes the upper bound, so r is 0, 1 or 2 and
                // a rival crashes one time in three.
                int r = Random.Range(0, 3);

                if (r == 0)
                    aCP.setState(AlpinCrossPlayer.State.crashing);
                else
                {
                    aCP.tapJump = true;
                    aCP.setState(AlpinCrossPlayer.State.jumping);
                }
            }
        }
    }
}
