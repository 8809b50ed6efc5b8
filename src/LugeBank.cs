/*
 * Marks a track collider's role for Luge.setCollision.
 */
using UnityEngine;

public class LugeBank: MonoBehaviour {
  public State state;

  public enum State {
    left,
    right,
    start,
    finish
  }
}
