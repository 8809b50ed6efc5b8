/*
 * Puts a SuperGTrackAsset reference on a gate collider's object.
 */
using UnityEngine;

public class GateCollider : MonoBehaviour {

	public SuperGTrackAsset gate;
}
