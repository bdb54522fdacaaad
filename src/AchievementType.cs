/// <summary>
/// The kind of value an achievement is unlocked by: taps on the car or research points earned.
/// </summary>
public enum AchievementType
{
    Click,
    Score
}
