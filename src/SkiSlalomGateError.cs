/*
 * Applies a penalty to the slalom player through setPenalty whenever it enters this trigger.
 */
using UnityEngine;


public class SkiSlalomGateError : MonoBehaviour
{
   
    private void OnTriggerEnter2D(Collider2D coll)
    {
        SkiSlalomPlayer player = coll.transform.GetComponent<SkiSlalomPlayer>();

        if (player)
        {
            player.setPenalty();
        }
    }
}
