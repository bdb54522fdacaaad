/// <summary>
/// The team's buildings, plus Unknown for none in particular.
/// </summary>
public enum Buildings
{
    Garage,
    Office,
    Aero,
    Paint,
    Dyno,
    Unknown
}
