/// <summary>
/// Phase of the car's drive and race sequence; None means the car is idle in the garage.
/// </summary>
public enum GameState
{
    None,
    DriveToRace,
    CountdownToRace,
    Race,
    DriveFromRace,
    DriveToPaint,
    DriveFromPaint,
    DriveToDyno,
    DriveFromDyno
}
