using UnityEngine;

/// <summary>
/// Sits on a trigger collider along a path; the car entering it takes its acceleration mode and
/// strength.
/// </summary>
public class AccelerationZone : MonoBehaviour
{
    public AccelerationState accelerationState;
    public float accelerationMultiplier = 1;
}
