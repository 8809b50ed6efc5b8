using UnityEngine;

/// <summary>
/// Top navigation bar; UI and the games only switch its GameObject on and off.
/// </summary>
public class TopNavi : MonoBehaviour {
}
