/// <summary>
/// The path the car is currently following, or None when it is not moving along one.
/// </summary>
public enum ActivePath
{
    None,
    DriveToRacetrackPath,
    RacePath,
    DriveFromRacePath,
    DriveToPaintPath,
    DriveFromPaintPath,
    DriveToDynoPath,
    DriveFromDynoPath
}
