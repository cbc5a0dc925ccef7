/*
 * A patrol waypoint with optional sub-points, returning a sub-point's position by index or at
 * random.
 */
using UnityEngine;
using Invector;
using System.Collections.Generic;

[System.Serializable()]
public class vWaypoint : vPoint
{
    public List<vPoint> subPoints;
	public bool randomPatrolPoint;
    #region Gizmos Variables

    public SphereCollider sphereCollider;

    #endregion

    public Vector3 GetRandomSubPoint()
    {
        // Random.Range excludes its maximum, so the index runs from 0 to Count-1; an empty list
        // gives 0, and GetSubPoint then falls back.
        int randomIndex = Random.Range(0, subPoints.Count);
        return GetSubPoint(randomIndex);
    }
    
	public Vector3 GetSubPoint(int index)
    {
        // A null or empty list, or an index at or beyond Count, returns the waypoint's own
        // position.
        if (subPoints != null && subPoints.Count > 0&&index<subPoints.Count)
            return subPoints[index].position;
        else
            return transform.position;
    }
}
