/// <summary>
/// The garage. Its level sets the research points earned per tap on the car.
/// </summary>
public class GarageBuilding : Building
{
    public double BaseRPPT;
}
