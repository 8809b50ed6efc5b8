using UnityEngine;

/// <summary>The skijumping track type.</summary>
public class SkijumpingTrackType : MonoBehaviour
{
    /// <summary>Type of the track.</summary>
    public TrackType trackType;

    /// <summary>The track type.</summary>
    public enum TrackType
    {
        /// <summary>
        /// Only hill surfaces allow landing and ground trails; jump surfaces do not.
        /// </summary>
        jump, hill
    }
};
