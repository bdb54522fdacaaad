/*
 * Groups the save by area: balances and rates, one level per part, building levels, two staff
 * tiers, twenty sponsor levels, then purchase flags, camera, tutorial and settings. It holds no
 * logic. The field names are the JSON keys, so renaming a field makes existing saves load that
 * value as its default.
 */
using UnityEngine;

/// <summary>
/// Everything a save holds. SaveController turns it into JSON for PlayerPrefs and reads it back;
/// JsonUtility handles only public fields, so these must stay fields.
/// </summary>
[System.Serializable]
public class SaveClass
{
    /// <summary>
    /// MoneyController.RecalculateEverything rebuilds rpps and mps from levels, so RPps and Moneyps
    /// hold values that can be derived again.
    /// </summary>
    public double RP;
    public double Money;
    public double RPps;
    public double Moneyps;
    public int noOfSuccessfulDrives;

    /// <summary>
    /// One level per car part, in the order of the Parts enum; Chasis keeps the enum's spelling.
    /// </summary>
    public int FTiresLvl;
    public int FSusLvl;
    public int SteeringLvl;
    public int ExhaustLvl;
    public int RSusLvl;
    public int ElectronicsLvl;
    public int RTiresLvl;
    public int CoolingLvl;
    public int ChasisLvl;
    public int FWingLvl;
    public int FluidsLvl;
    public int BrakesLvl;
    public int GearboxLvl;
    public int RWingLvl;
    public int ERSLvl;
    public int AerodynamicsLvl;
    public int EngineLvl;
    public int TurboLvl;

    /// <summary>
    /// Building levels; WindTunnelLvl belongs to the Aero building of the Buildings enum.
    /// </summary>
    public int GarageLvl;
    public int PaintGarageLvl;
    public int DynoLvl;
    public int WindTunnelLvl;
    public int OfficeLvl;

    /// <summary>
    /// Whether each part's first-tier staff member, IDs 0-17 in AllPeople, is bought; the next
    /// block holds the second tier.
    /// </summary>
    public bool FTires1ManBought;
    public bool FSus1ManBought;
    public bool Steering1ManBought;
    public bool Exhaust1ManBought;
    public bool RSus1ManBought;
    public bool Electronics1ManBought;
    public bool RTires1ManBought;
    public bool Cooling1ManBought;
    public bool Chasis1ManBought;
    public bool FWing1ManBought;
    public bool Fluids1ManBought;
    public bool Brakes1ManBought;
    public bool Gearbox1ManBought;
    public bool RWing1ManBought;
    public bool ERS1ManBought;
    public bool Aerodynamics1ManBought;
    public bool Engine1ManBought;
    public bool Turbo1ManBought;

    public bool FTires2ManBought;
    public bool FSus2ManBought;
    public bool Steering2ManBought;
    public bool Exhaust2ManBought;
    public bool RSus2ManBought;
    public bool Electronics2ManBought;
    public bool RTires2ManBought;
    public bool Cooling2ManBought;
    public bool Chasis2ManBought;
    public bool FWing2ManBought;
    public bool Fluids2ManBought;
    public bool Brakes2ManBought;
    public bool Gearbox2ManBought;
    public bool RWing2ManBought;
    public bool ERS2ManBought;
    public bool Aerodynamics2ManBought;
    public bool Engine2ManBought;
    public bool Turbo2ManBought;

    /// <summary>
    /// Levels of StateController's sponsors S1 to S20, which MoneyController multiplies by BaseMPS
    /// to get mps.
    /// </summary>
    public int S1Lvl;
    public int S2Lvl;
    public int S3Lvl;
    public int S4Lvl;
    public int S5Lvl;
    public int S6Lvl;
    public int S7Lvl;
    public int S8Lvl;
    public int S9Lvl;
    public int S10Lvl;
    public int S11Lvl;
    public int S12Lvl;
    public int S13Lvl;
    public int S14Lvl;
    public int S15Lvl;
    public int S16Lvl;
    public int S17Lvl;
    public int S18Lvl;
    public int S19Lvl;
    public int S20Lvl;

    public int PaintJobNumber;
    public bool FoundSteam;
    // Written with DateTime.Now.ToString() and read back with DateTime.Parse.
    public string DateString;
    /// <summary>
    /// Lifetime totals, written as a nested object because Stats is also marked Serializable.
    /// </summary>
    public Stats Stats;

    // IAPController's BoughtPaint, BoughtDyno, BoughtDriveForFree, BoughtEarningsBonus,
    // BoughtMoneyEver, BoughtPaintAndDyno and BoughtEverythingFlag.
    public bool bp;
    public bool bd;
    public bool bdf;
    public bool bb;
    public bool bm;
    public bool bpd;
    public bool be;

    public float trackRecord;
    public Vector3 cameraPos;
    public Vector3 cameraRot;
    public bool ratedGame;
    public int noOfDaysInARow;

    public bool showTutorial;
    // The int value of TutorialSteps.
    public int tutorialStep;
    public bool tutorialUsedGarageReward;
    public bool tutorialUsedOfficeReward;
    public bool tutorialUsedTwoCarsReward;

    /// <summary>
    /// Volumes for SoundsController, whose defaults are 1.0.
    /// </summary>
    public float music;
    public float sounds;
    public bool shadows;

    // Set for games started fresh on this version; picks the newer sponsor price table.
    public bool StartedWithVer2811Up;
}
