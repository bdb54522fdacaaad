using UnityEngine;

/// <summary>
/// A point on a car path and its distance from the path's start.
/// </summary>
public class Waypoint
{
    public Vector3 position;
    public float distance;
}
