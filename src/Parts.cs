/// <summary>
/// The 18 upgradable car parts. StateController.AllCarParts lists them in this order.
/// </summary>
public enum Parts
{
    FrontTires,
    FrontSuspension,
    Steering,
    Exhaust,
    RearSuspension,
    Electronics,
    RearTires,
    Cooling,
    Chasis,
    FrontWing,
    Fluids,
    Brakes,
    Gearbox,
    RearWing,
    ERS,
    Aerodynamics,
    Engine,
    Turbo
}
