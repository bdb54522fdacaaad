/// <summary>
/// Whether the car speeds up or slows down in the current acceleration zone.
/// </summary>
public enum AccelerationState
{
    Accelerate,
    Decelerate
}
