/// <summary>
/// A sponsor. Each level adds BaseMPS money per second.
/// </summary>
public class Sponsor
{
    public int ID;
    public string Name;
    public double BaseCost;
    public double BaseMPS;
    public int Level;
}
