/*
 * An edge zone of the slalom course that tells a touching player which side it hit. On entry it
 * always reports the zone's state, while staying it reports on every physics step except for abort
 * zones, and on exit it ends the collision.
 */
using UnityEngine;

public class SkiSlalomBorder : MonoBehaviour
{
    public enum State { left, right, abort }
    public State state = State.left;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        SkiSlalomPlayer player = coll.transform.GetComponent<SkiSlalomPlayer>();

        if (player)
            player.setCollision(state);
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        if (state != State.abort)
        {
            SkiSlalomPlayer player = coll.transform.GetComponent<SkiSlalomPlayer>();

            if (player)
                player.setCollision(state);
        }
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        SkiSlalomPlayer player = coll.transform.GetComponent<SkiSlalomPlayer>();

        if (player)
            player.stopCollision();
    }
}
