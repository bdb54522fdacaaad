using UnityEngine;

/// <summary>
/// A point of a car path with its two handles, given as offsets from the point: handle1 towards the
/// previous point, handle2 towards the next.
/// </summary>
public class BezierPoint : MonoBehaviour
{
    public Vector3 handle1;
    public Vector3 handle2;
}
