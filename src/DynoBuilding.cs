/// <summary>
/// The dyno garage, where the car is driven onto the rollers.
/// </summary>
public class DynoBuilding : Building
{
}
