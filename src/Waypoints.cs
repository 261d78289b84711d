using UnityEngine;

/// <summary>
/// The chain of waypoints is this object's children, in order. After the last one the chain starts
/// over at the first.
/// </summary>
public class Waypoints : MonoBehaviour
{
    /// <summary>
    /// Gives the first waypoint for null, else the one after currentWaypoint.
    /// </summary>
    public Transform GetNextWayPoint(Transform currentWaypoint)
    {
        if (currentWaypoint == null || currentWaypoint.GetSiblingIndex() == transform.childCount - 1)
        {
            return transform.GetChild(0);
        }
        return transform.GetChild(currentWaypoint.GetSiblingIndex() + 1);
    }
}
