/*
 * A LeanTweenPath with a flag that a rival clears while riding it, so other rivals skip it.
 */
using UnityEngine;

public class ShorttrackPath : MonoBehaviour {
  public LeanTweenPath leanTweenPath;
  public bool enable = true;
}
