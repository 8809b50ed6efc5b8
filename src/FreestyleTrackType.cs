/*
 * Marks a track object as either a jump or a hill section.
 */
using UnityEngine;

public class FreestyleTrackType : MonoBehaviour
{
	public TrackType trackType;

	public enum TrackType {
	    jump, hill
	}
}
