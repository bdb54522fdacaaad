/// <summary>
/// Tutorial progress. Saves store the underlying int, so the order must not change.
/// </summary>
public enum TutorialSteps
{
    First,
    OfferedDrive,
    InfoPanelDisplayed,
    Drive,
    DriveEnded
}
