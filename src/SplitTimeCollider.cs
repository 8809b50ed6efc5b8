/*
 * A data-only marker for a course checkpoint that holds its kind and split-time ID.
 */
using UnityEngine;

public class SplitTimeCollider : MonoBehaviour
{
	public enum State
    {
        splitTime,
        shootingRange,
        finish
    }

    public State state = State.splitTime;

    public int splitTimeID;
}
