/// <summary>
/// A staff member who, once bought, multiplies the research income of one part by BonusToGet.
/// LvlThreshold is the part level at which they can be hired.
/// </summary>
public class Person
{
    public int ID;
    public double Cost;
    public Parts PartToUpgrade;
    public float BonusToGet;
    public int LvlThreshold;
    public bool bought;
}
