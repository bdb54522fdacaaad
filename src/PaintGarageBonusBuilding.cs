/// <summary>
/// The paint garage, where the car's paint job is changed.
/// </summary>
public class PaintGarageBonusBuilding : Building
{
}
