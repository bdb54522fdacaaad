using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path through Bezier points, sampled into waypoints: curvePointCount waypoints a segment, each
/// gap measured in resolution steps. The car is moved along it by distance.
/// </summary>
public class CarPath
{
    public List<Waypoint> waypoints = new List<Waypoint>();
    public float currentDistance;

    public CarPath(int curvePointCount, int resolution, BezierPoint[] points)
    {
        Vector3 previous = points[0].transform.position;
        float distance = 0;
        waypoints.Add(new Waypoint() { position = previous, distance = 0 });
        for (int i = 0; i < points.Length - 1; i++)
        {
            for (int j = 1; j <= curvePointCount; j++)
            {
                for (int k = 1; k <= resolution; k++)
                {
                    Vector3 next = GetPoint(points[i], points[i + 1], (j - 1 + k / (float)resolution) / curvePointCount);
                    distance += Vector3.Distance(previous, next);
                    previous = next;
                }
                waypoints.Add(new Waypoint() { position = previous, distance = distance });
            }
        }
    }

    static Vector3 GetPoint(BezierPoint from, BezierPoint to, float t)
    {
        Vector3 p0 = from.transform.position;
        Vector3 p1 = p0 + from.handle2;
        Vector3 p3 = to.transform.position;
        Vector3 p2 = p3 + to.handle1;
        float u = 1 - t;
        return p0 * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + p3 * (t * t * t);
    }

    public void ResetDistance()
    {
        currentDistance = 0;
    }

    /// <summary>
    /// Moves on by step. Past the end it rewinds and returns null, or with loop wraps round and
    /// counts a lap.
    /// </summary>
    public Waypoint GetNextPointAtDistance(float step, bool loop = false)
    {
        float length = waypoints[waypoints.Count - 1].distance;
        currentDistance += step;
        if (currentDistance > length)
        {
            if (!loop)
            {
                ResetDistance();
                return null;
            }
            currentDistance -= length;
            CarMoveController.Instance.Lap++;
        }
        int i = 1;
        while (i < waypoints.Count - 1 && waypoints[i].distance < currentDistance)
        {
            i++;
        }
        Waypoint a = waypoints[i - 1];
        Waypoint b = waypoints[i];
        float t = b.distance > a.distance ? (currentDistance - a.distance) / (b.distance - a.distance) : 0;
        return new Waypoint() { position = Vector3.Lerp(a.position, b.position, t), distance = currentDistance };
    }
}
