using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editor helper holding waypoints relative to this object; Speed and MaxTurnRate are not read
/// here.
/// </summary>
public class PathContainerScript : MonoBehaviour
{
    //Holds a list of Waypoints
    [SerializeField]
    public List<Waypoint> WayPoints;

    [SerializeField]
    public float Speed;
    [SerializeField]
    public float MaxTurnRate;



    /// <summary>
    /// This function is called when the scene view needs to draw the gizmos.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        // An unassigned list just draws nothing.
        if (WayPoints == null)
        {
            return;
        }

        //Loop over the WayPoints List
        for (int i = 1; i < WayPoints.Count; i++)
        {

            //Sets the gizmo color to green
            Gizmos.color = Color.green;

            //Draws a line between each WayPoint.
            Gizmos.DrawLine(WayPoints[i].Position + transform.position, WayPoints[i - 1].Position + transform.position);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}


//Basic Waypoint class (could be extended to includ other AI params)
[System.Serializable]
public class Waypoint
{

    //The world-space where the waypoint resides
    [SerializeField]
    public Vector3 Position;
}
