/// <summary>
/// The wind tunnel building.
/// </summary>
public class WindTunnelBonusBuilding : Building
{
}
