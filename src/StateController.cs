using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the team's current state: every car part, staff member, sponsor and building, plus the
/// paint job. SaveController.FillValues creates them and then builds the All... lists.
/// </summary>
public class StateController : MonoBehaviour
{
    private static StateController _instance;

    public static StateController Instance
    {
        get
        {
            if (!_instance) _instance = FindObjectOfType<StateController>();
            return _instance;
        }
    }

    public Part FTires, FSuspension, Steering, Exhaust, RSuspension, Electronics;
    public Part RTires, Cooling, Chasis, FWing, Fluids, Brakes;
    public Part Gearbox, RWing, ERS, Aerodynamics, Engine, Turbo;

    public Person FTires1Guy, FSuspension1Guy, Steering1Guy, Exhaust1Guy, RSuspension1Guy;
    public Person Electronics1Guy, RTires1Guy, Cooling1Guy, Chasis1Guy, FWing1Guy, Fluids1Guy;
    public Person Brakes1Guy, Gearbox1Guy, RWing1Guy, ERS1Guy, Aerodynamics1Guy, Engine1Guy;
    public Person Turbo1Guy;
    public Person FTires2Guy, FSuspension2Guy, Steering2Guy, Exhaust2Guy, RSuspension2Guy;
    public Person Electronics2Guy, RTires2Guy, Cooling2Guy, Chasis2Guy, FWing2Guy, Fluids2Guy;
    public Person Brakes2Guy, Gearbox2Guy, RWing2Guy, ERS2Guy, Aerodynamics2Guy, Engine2Guy;
    public Person Turbo2Guy;

    public Sponsor S1, S2, S3, S4, S5, S6, S7, S8, S9, S10;
    public Sponsor S11, S12, S13, S14, S15, S16, S17, S18, S19, S20;

    public PaintGarageBonusBuilding PaintGarage;
    public WindTunnelBonusBuilding WindTunnel;
    public DynoBuilding Dyno;
    public OfficeBuilding Office;
    public GarageBuilding Garage;

    public int paintJobNumber;
    // A paint job being previewed; while tempPaintJob is true, tempPaintJobNumber is shown
    // instead of paintJobNumber.
    public bool tempPaintJob;
    public int tempPaintJobNumber;

    public List<Sponsor> AllSponsors = new List<Sponsor>();
    public List<Part> AllCarParts = new List<Part>();
    public List<Building> AllBuildings = new List<Building>();
    public List<Person> AllPeople = new List<Person>();

    /// <summary>
    /// The second car comes with garage level 50. The null test is needed because FillValues sets
    /// the Office level, which makes GameController read this, before it creates the Garage.
    /// </summary>
    public bool HaveTwoCars
    {
        get
        {
            return Garage != null && Garage.Level >= 50;
        }
    }

    public void CreateAllSponsors()
    {
        AllSponsors.Clear();
        AllSponsors.AddRange(new[] { S1, S2, S3, S4, S5, S6, S7, S8, S9, S10, S11, S12, S13, S14,
            S15, S16, S17, S18, S19, S20 });
    }

    /// <summary>
    /// Lists the parts in the order of the Parts enum.
    /// </summary>
    public void CreateAllCarParts()
    {
        AllCarParts.Clear();
        AllCarParts.AddRange(new[] { FTires, FSuspension, Steering, Exhaust, RSuspension,
            Electronics, RTires, Cooling, Chasis, FWing, Fluids, Brakes, Gearbox, RWing, ERS,
            Aerodynamics, Engine, Turbo });
    }

    public void CreateAllBuildings()
    {
        AllBuildings.Clear();
        AllBuildings.AddRange(new Building[] { Garage, Office, WindTunnel, PaintGarage, Dyno });
    }

    /// <summary>
    /// Lists the staff in ID order: the first tier (IDs 0-17), then the second (IDs 18-35).
    /// </summary>
    public void CreateAllPeople()
    {
        AllPeople.Clear();
        AllPeople.AddRange(new[] { FTires1Guy, FSuspension1Guy, Steering1Guy, Exhaust1Guy,
            RSuspension1Guy, Electronics1Guy, RTires1Guy, Cooling1Guy, Chasis1Guy, FWing1Guy,
            Fluids1Guy, Brakes1Guy, Gearbox1Guy, RWing1Guy, ERS1Guy, Aerodynamics1Guy, Engine1Guy,
            Turbo1Guy, FTires2Guy, FSuspension2Guy, Steering2Guy, Exhaust2Guy, RSuspension2Guy,
            Electronics2Guy, RTires2Guy, Cooling2Guy, Chasis2Guy, FWing2Guy, Fluids2Guy,
            Brakes2Guy, Gearbox2Guy, RWing2Guy, ERS2Guy, Aerodynamics2Guy, Engine2Guy, Turbo2Guy });
    }
}
