/*
 * Disables the gate's linked error collider as soon as the player enters this trigger, so that
 * collider no longer reacts to the player.
 */
using UnityEngine;

public class SkiSlalomGate : MonoBehaviour
{
    public Collider2D errorCollider;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        SkiSlalomPlayer player = coll.transform.GetComponent<SkiSlalomPlayer>();

        if (player)
        {
            errorCollider.enabled = false;
        }
    }

}
