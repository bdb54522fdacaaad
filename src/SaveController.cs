/*
 * Keeps the game's whole progress as one serialized SaveClass in PlayerPrefs and rebuilds the
 * game's state objects from it at start. Save copies values from many singleton controllers into
 * the shared sc object, turns it into JSON with JsonUtility, and stores it under either a manual
 * key or an automatic key. A coroutine started in Start calls Save with the automatic key every
 * autoSaveTime seconds. Load uses whichever stored save is newer, or starts a new game when there
 * is none, then hands off to FillValues, which recreates every part, Person, building and sponsor
 * from fixed base numbers and restores their saved levels and flags. Save does nothing until
 * FillValues sets loadedEverything, so Load must run before any save can be written.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Other code reaches the single scene copy of this component through Instance rather than through
/// a serialized reference.
/// </summary>
public class SaveController : MonoBehaviour
{
    /// <summary>
    /// When false, Load ignores any stored save and starts a new game. The stored keys stay in
    /// PlayerPrefs until the next Save to the same slot overwrites them.
    /// </summary>
    public bool loadFromPrefs = true;
    /// <summary>
    /// Seconds between automatic saves. AutoSave reads it on every pass, so a change takes effect
    /// after the wait already in progress. It is measured in scaled game time, as WaitForSeconds
    /// is. With the default of 90, a save is attempted every 90 seconds, but it only writes once
    /// loading has finished.
    /// </summary>
    public int autoSaveTime = 90;
    /// <summary>
    /// Paint job number given to StateController on a new game. A loaded game uses its saved
    /// PaintJobNumber instead.
    /// </summary>
    public int defaultPaint;

    /// <summary>
    /// Cached scene instance behind Instance. It is null until the first lookup succeeds.
    /// </summary>
    private static SaveController _instance;

    public static SaveController Instance
    {
        get
        {
            // Unity's bool conversion on Object treats a destroyed component as false, so after
            // the cached object is destroyed the next access searches the scene again.
            // FindObjectOfType looks only at active objects, and if it finds none the getter
            // returns null to callers.
            if (!_instance) _instance = FindObjectOfType<SaveController>();
            return _instance;
        }
    }

    /// <summary>
    /// Becomes true near the end of FillValues and gates Save. While it is false, manual and
    /// automatic saves both return without touching PlayerPrefs.
    /// </summary>
    public bool loadedEverything;

    /// <summary>
    /// The single SaveClass object shared by Load, FillValues and Save. Load fills it from storage,
    /// or FillValues creates a fresh one for a new game. Every Save overwrites its fields in place
    /// and then serializes it. Fields that Save never copies, such as StartedWithVer2811Up,
    /// therefore carry over from the loaded data into each new save.
    /// </summary>
    private SaveClass sc;

    // Use this for initialization
    void Start()
    {
        // Only starts the autosave timer and leaves loading to Load. Until Load has run, the
        // timer's saves do nothing because loadedEverything is still false.
        StartCoroutine(AutoSave());
    }

    /// <summary>
    /// Loops without end and never breaks, so it runs until Unity stops the coroutine, for example
    /// when this GameObject is destroyed or deactivated.
    /// </summary>
    IEnumerator AutoSave()
    {
        while (true)
        {
            // The wait comes before the save, so the first automatic save happens one full
            // interval after Start rather than straight away.
            yield return new WaitForSeconds(autoSaveTime);
            // Passing true writes to the automatic slot and skips the plugin registration that
            // manual saves perform.
            Save(true);
        }
    }

    /// <summary>
    /// Takes a snapshot of the current game state into sc and writes it to PlayerPrefs. auto
    /// chooses the slot: the automatic key for timer saves, the manual key otherwise. The two slots
    /// are kept side by side, and Load later uses whichever one carries the later timestamp.
    /// </summary>
    public void Save(bool auto)
    {
        // sc is null before Load runs, so without this check the first field assignment would
        // throw. The check also stops the controllers' default values from before loading from
        // overwriting a stored save.
        if (loadedEverything)
        {
            // Scores are reported to the game services on every save, automatic ones included,
            // before any state is copied.
            GameServicesController.Instance.ReportRPScore();
            GameServicesController.Instance.ReportMoneyScore();
            // Only manual saves pass the lifetime RP and money totals to the plugin controller,
            // with false as the first argument. FillValues makes the same call with true after a
            // load.
            if (auto == false) PluginsController.Instance.RegisterRPValue(false, StatsController.Instance.Stats.totalRPEarned, StatsController.Instance.Stats.totalMoneyEarned);
            // Stores the current balances and per-second rates. The rates are kept so that the
            // next load can work out income for the time the game was closed. FillValues does not
            // write them back into MoneyController.
            sc.RP = MoneyController.Instance.researchPoints;
            sc.Money = MoneyController.Instance.money;
            sc.RPps = MoneyController.Instance.rpps;
            sc.Moneyps = MoneyController.Instance.mps;
            sc.noOfSuccessfulDrives = GameController.Instance.noOfSuccessfulDrives;

            // Only each part's Level is stored. Costs, base rates and thresholds are not saved,
            // because FillValues rebuilds them from constants on every load.
            sc.FWingLvl = StateController.Instance.FWing.Level;
            sc.FTiresLvl = StateController.Instance.FTires.Level;
            sc.FSusLvl = StateController.Instance.FSuspension.Level;
            sc.SteeringLvl = StateController.Instance.Steering.Level;
            sc.ExhaustLvl = StateController.Instance.Exhaust.Level;
            sc.RSusLvl = StateController.Instance.RSuspension.Level;
            sc.ElectronicsLvl = StateController.Instance.Electronics.Level;
            sc.RTiresLvl = StateController.Instance.RTires.Level;
            sc.CoolingLvl = StateController.Instance.Cooling.Level;
            sc.ChasisLvl = StateController.Instance.Chasis.Level;
            sc.FWingLvl = StateController.Instance.FWing.Level;
            sc.FluidsLvl = StateController.Instance.Fluids.Level;
            sc.BrakesLvl = StateController.Instance.Brakes.Level;
            sc.GearboxLvl = StateController.Instance.Gearbox.Level;
            sc.RWingLvl = StateController.Instance.RWing.Level;
            sc.ERSLvl = StateController.Instance.ERS.Level;
            sc.AerodynamicsLvl = StateController.Instance.Aerodynamics.Level;
            sc.EngineLvl = StateController.Instance.Engine.Level;
            sc.TurboLvl = StateController.Instance.Turbo.Level;

            sc.GarageLvl = StateController.Instance.Garage.Level;
            sc.PaintGarageLvl = StateController.Instance.PaintGarage.Level;
            sc.DynoLvl = StateController.Instance.Dyno.Level;
            sc.WindTunnelLvl = StateController.Instance.WindTunnel.Level;
            sc.OfficeLvl = StateController.Instance.Office.Level;

            // Stores one bought flag per first-tier Person, and the block below does the same for
            // the second tier. Every other Person value is rebuilt from constants in FillValues.
            sc.FTires1ManBought = StateController.Instance.FTires1Guy.bought;
            sc.FSus1ManBought = StateController.Instance.FSuspension1Guy.bought;
            sc.Steering1ManBought = StateController.Instance.Steering1Guy.bought;
            sc.Exhaust1ManBought = StateController.Instance.Exhaust1Guy.bought;
            sc.RSus1ManBought = StateController.Instance.RSuspension1Guy.bought;
            sc.Electronics1ManBought = StateController.Instance.Electronics1Guy.bought;
            sc.RTires1ManBought = StateController.Instance.RTires1Guy.bought;
            sc.Cooling1ManBought = StateController.Instance.Cooling1Guy.bought;
            sc.Chasis1ManBought = StateController.Instance.Chasis1Guy.bought;
            sc.FWing1ManBought = StateController.Instance.FWing1Guy.bought;
            sc.Fluids1ManBought = StateController.Instance.Fluids1Guy.bought;
            sc.Brakes1ManBought = StateController.Instance.Brakes1Guy.bought;
            sc.Gearbox1ManBought = StateController.Instance.Gearbox1Guy.bought;
            sc.RWing1ManBought = StateController.Instance.RWing1Guy.bought;
            sc.ERS1ManBought = StateController.Instance.ERS1Guy.bought;
            sc.Aerodynamics1ManBought = StateController.Instance.Aerodynamics1Guy.bought;
            sc.Engine1ManBought = StateController.Instance.Engine1Guy.bought;
            sc.Turbo1ManBought = StateController.Instance.Turbo1Guy.bought;

            sc.FTires2ManBought = StateController.Instance.FTires2Guy.bought;
            sc.FSus2ManBought = StateController.Instance.FSuspension2Guy.bought;
            sc.Steering2ManBought = StateController.Instance.Steering2Guy.bought;
            sc.Exhaust2ManBought = StateController.Instance.Exhaust2Guy.bought;
            sc.RSus2ManBought = StateController.Instance.RSuspension2Guy.bought;
            sc.Electronics2ManBought = StateController.Instance.Electronics2Guy.bought;
            sc.RTires2ManBought = StateController.Instance.RTires2Guy.bought;
            sc.Cooling2ManBought = StateController.Instance.Cooling2Guy.bought;
            sc.Chasis2ManBought = StateController.Instance.Chasis2Guy.bought;
            sc.FWing2ManBought = StateController.Instance.FWing2Guy.bought;
            sc.Fluids2ManBought = StateController.Instance.Fluids2Guy.bought;
            sc.Brakes2ManBought = StateController.Instance.Brakes2Guy.bought;
            sc.Gearbox2ManBought = StateController.Instance.Gearbox2Guy.bought;
            sc.RWing2ManBought = StateController.Instance.RWing2Guy.bought;
            sc.ERS2ManBought = StateController.Instance.ERS2Guy.bought;
            sc.Aerodynamics2ManBought = StateController.Instance.Aerodynamics2Guy.bought;
            sc.Engine2ManBought = StateController.Instance.Engine2Guy.bought;
            sc.Turbo2ManBought = StateController.Instance.Turbo2Guy.bought;

            // Stores sponsor levels S1 to S20. Which cost table those levels apply to is decided
            // on load by StartedWithVer2811Up, which Save does not touch.
            sc.S1Lvl = StateController.Instance.S1.Level;
            sc.S2Lvl = StateController.Instance.S2.Level;
            sc.S3Lvl = StateController.Instance.S3.Level;
            sc.S4Lvl = StateController.Instance.S4.Level;
            sc.S5Lvl = StateController.Instance.S5.Level;
            sc.S6Lvl = StateController.Instance.S6.Level;
            sc.S7Lvl = StateController.Instance.S7.Level;
            sc.S8Lvl = StateController.Instance.S8.Level;
            sc.S9Lvl = StateController.Instance.S9.Level;
            sc.S10Lvl = StateController.Instance.S10.Level;
            sc.S11Lvl = StateController.Instance.S11.Level;
            sc.S12Lvl = StateController.Instance.S12.Level;
            sc.S13Lvl = StateController.Instance.S13.Level;
            sc.S14Lvl = StateController.Instance.S14.Level;
            sc.S15Lvl = StateController.Instance.S15.Level;
            sc.S16Lvl = StateController.Instance.S16.Level;
            sc.S17Lvl = StateController.Instance.S17.Level;
            sc.S18Lvl = StateController.Instance.S18.Level;
            sc.S19Lvl = StateController.Instance.S19.Level;
            sc.S20Lvl = StateController.Instance.S20.Level;

            sc.PaintJobNumber = StateController.Instance.paintJobNumber;
            sc.FoundSteam = SteamClickHandle.Instance.foundSteam;
            // This timestamp is used twice on load: to choose between the two slots, and as the
            // start of the offline period. DateTime.ToString writes it and DateTime.Parse reads it
            // back, both in the current culture's format.
            sc.DateString = System.DateTime.Now.ToString();
            // The Stats object is assigned by reference and serialized a few lines below, so the
            // save captures the totals as they stand at this moment.
            sc.Stats = StatsController.Instance.Stats;

            // Purchase flags are stored under short field names. FillValues restores them one to
            // one in the same pairing, so a new flag needs a matching line in both places.
            sc.bp = IAPController.Instance.BoughtPaint;
            sc.bd = IAPController.Instance.BoughtDyno;
            sc.bdf = IAPController.Instance.BoughtDriveForFree;
            sc.bb = IAPController.Instance.BoughtEarningsBonus;
            sc.bm = IAPController.Instance.BoughtMoneyEver;
            sc.bpd = IAPController.Instance.BoughtPaintAndDyno;
            sc.be = IAPController.Instance.BoughtEverythingFlag;

            // Track record, camera position and rotation, the rating flag and the day streak.
            sc.trackRecord = GameController.Instance.trackRecord;
            sc.cameraPos = CameraMoveController.Instance.cameraPosition;
            sc.cameraRot = CameraMoveController.Instance.cameraRotation;
            sc.ratedGame = GameController.Instance.ratedGame;
            sc.noOfDaysInARow = GameController.Instance.noOfDaysInARow;

            sc.showTutorial = TutorialController.Instance.showTutorial;
            // The tutorial step is stored as its int value and FillValues casts it back.
            // Reordering the TutorialSteps members would therefore change which step an existing
            // save resumes at.
            sc.tutorialStep = (int)TutorialController.Instance.currentStep;
            sc.tutorialUsedGarageReward = TutorialController.Instance.garageRewardUsed;
            sc.tutorialUsedOfficeReward = TutorialController.Instance.officeRewardUsed;
            sc.tutorialUsedTwoCarsReward = TutorialController.Instance.twoCarsRewardUsed;

            // Music and sound volumes as currently set.
            sc.music = SoundsController.Instance.musicVolume;
            sc.sounds = SoundsController.Instance.soundsVolume;

            sc.shadows = GraphicsController.Instance.showShadows;

            // JsonUtility writes only the fields of SaveClass it can serialize; properties are
            // skipped.
            string json = JsonUtility.ToJson(sc);
            // Both the key name and the JSON pass through Extensions.EncryptDecrypt. Load applies
            // the same function once more to the stored string to get the JSON back, so applying
            // it twice must give back the input for saves to reload. Writing under the same key
            // replaces the previous save in that slot.
            PlayerPrefs.SetString(auto ? Extensions.EncryptDecrypt("scAuto") : Extensions.EncryptDecrypt("sc"), Extensions.EncryptDecrypt(json));
            // PlayerPrefs.Save writes the changed prefs to storage now rather than when the
            // application quits, so the save survives if the app stops abruptly afterwards.
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Decides which stored save to use, or none, and then always calls FillValues, so every path
    /// at start-up ends in the same rebuild. For example, if both slots exist and the automatic one
    /// was written a minute after the manual one, the automatic slot is loaded.
    /// </summary>
    public void Load()
    {
        // newGame stays false whenever loadFromPrefs is true and at least one slot key exists.
        bool newGame = false;

        // A new game starts when loading is switched off or when neither key exists. One present
        // slot is enough to load.
        if (!loadFromPrefs ||
            (!PlayerPrefs.HasKey(Extensions.EncryptDecrypt("sc")) &&
            !PlayerPrefs.HasKey(Extensions.EncryptDecrypt("scAuto"))))
        {
            newGame = true;
        }
        else
        {
            // Each slot is deserialized only when its key exists, otherwise it is null, and the
            // branch below uses those nulls to tell which slots are available. The key is passed
            // through EncryptDecrypt both to test for it and to read it, matching how Save stored
            // it.
            SaveClass manualSave = PlayerPrefs.HasKey(Extensions.EncryptDecrypt("sc")) ? JsonUtility.FromJson<SaveClass>(Extensions.EncryptDecrypt(PlayerPrefs.GetString(Extensions.EncryptDecrypt("sc")))) : null;
            SaveClass autoSave = PlayerPrefs.HasKey(Extensions.EncryptDecrypt("scAuto")) ? JsonUtility.FromJson<SaveClass>(Extensions.EncryptDecrypt(PlayerPrefs.GetString(Extensions.EncryptDecrypt("scAuto")))) : null;

            // When only one slot's key exists, that slot is used without comparing dates. Both
            // being absent cannot reach this point, because the check above already sent that case
            // to a new game.
            if (manualSave == null)
            {
                sc = autoSave;
            }
            else if (autoSave == null)
            {
                sc = manualSave;
            }
            else
            {
                // Both timestamps are parsed from the DateString that Save wrote.
                System.DateTime manualSaveDate = System.DateTime.Parse(manualSave.DateString);
                System.DateTime autoSaveDate = System.DateTime.Parse(autoSave.DateString);
                // Compare returns 1 only when the manual save is strictly later, and equal
                // timestamps fall to the automatic save. For example, a manual save at 10:00
                // against an automatic one at 10:01 loads the automatic one; a manual save at
                // 10:02 would win instead.
                sc = System.DateTime.Compare(manualSaveDate, autoSaveDate) == 1 ? manualSave : autoSave;
            }
        }

        // On a new game sc may still be null or hold nothing useful here, and FillValues replaces
        // it first thing.
        FillValues(newGame);
    }

    /// <summary>
    /// Rebuilds the game state from constants plus the saved levels and flags. It mostly follows
    /// the pattern newGame ? default : saved. Order matters throughout: Person entries exist before
    /// CreateAllPeople; parts, buildings and sponsors exist before their Create calls and the
    /// recalculation; Stats is set before the start counter is increased; and loadedEverything is
    /// set before the offline-income step.
    /// </summary>
    void FillValues(bool newGame)
    {
        if (newGame)
        {
            // A fresh SaveClass gives Save an object to fill later and holds the new-game flag set
            // below. The few reads of sc that are not guarded by newGame get this object's default
            // values.
            sc = new SaveClass();
        }

        StateController.Instance.paintJobNumber = newGame ? defaultPaint : sc.PaintJobNumber;

        // Only the balances are restored here. The saved per-second rates are used only for
        // offline income at the end.
        MoneyController.Instance.researchPoints = newGame ? 0 : sc.RP;
        MoneyController.Instance.money = newGame ? 0 : sc.Money;
        GameController.Instance.noOfSuccessfulDrives = newGame ? 0 : sc.noOfSuccessfulDrives;

        if (newGame)
        {
            // New games set StartedWithVer2811Up, which selects the first sponsor table below.
            // Save never clears it and keeps reusing sc, so the flag stays in every later save of
            // this game. A loaded save keeps whatever value it stored.
            sc.StartedWithVer2811Up = true;
        }

        // First-tier Person entries use IDs 0 to 17, one per part, in the order listed. Each has a
        // fixed Cost, the part it affects, BonusToGet 2 and LvlThreshold 5, except Engine and
        // Turbo, which use a threshold of 2. Only the bought flag comes from the save. Costs rise
        // along the list; for example, 6.3e3 here becomes 4.41e4 for front suspension, seven times
        // as much.
        StateController.Instance.FTires1Guy = new Person()
        {
            ID = 0,
            Cost = 6.3e3,
            PartToUpgrade = Parts.FrontTires,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.FTires1ManBought
        };

        StateController.Instance.FSuspension1Guy = new Person()
        {
            ID = 1,
            Cost = 4.41e4,
            PartToUpgrade = Parts.FrontSuspension,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.FSus1ManBought
        };

        StateController.Instance.Steering1Guy = new Person()
        {
            ID = 2,
            Cost = 346500,
            PartToUpgrade = Parts.Steering,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.Steering1ManBought
        };

        StateController.Instance.Exhaust1Guy = new Person()
        {
            ID = 3,
            Cost = 3.06e6,
            PartToUpgrade = Parts.Exhaust,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.Exhaust1ManBought
        };

        StateController.Instance.RSuspension1Guy = new Person()
        {
            ID = 4,
            Cost = 3.028e7,
            PartToUpgrade = Parts.RearSuspension,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.RSus1ManBought
        };

        StateController.Instance.Electronics1Guy = new Person()
        {
            ID = 5,
            Cost = 3.296e8,
            PartToUpgrade = Parts.Electronics,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.Electronics1ManBought
        };

        StateController.Instance.RTires1Guy = new Person()
        {
            ID = 6,
            Cost = 3.9e9,
            PartToUpgrade = Parts.RearTires,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.RTires1ManBought
        };

        StateController.Instance.Cooling1Guy = new Person()
        {
            ID = 7,
            Cost = 5.062e10,
            PartToUpgrade = Parts.Cooling,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.Cooling1ManBought
        };

        StateController.Instance.Chasis1Guy = new Person()
        {
            ID = 8,
            Cost = 7.05e11,
            PartToUpgrade = Parts.Chasis,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.Chasis1ManBought
        };

        StateController.Instance.FWing1Guy = new Person()
        {
            ID = 9,
            Cost = 9.85e12,
            PartToUpgrade = Parts.FrontWing,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.FWing1ManBought
        };

        StateController.Instance.Fluids1Guy = new Person()
        {
            ID = 10,
            Cost = 1.47e14,
            PartToUpgrade = Parts.Fluids,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.Fluids1ManBought
        };

        StateController.Instance.Brakes1Guy = new Person()
        {
            ID = 11,
            Cost = 2.2e15,
            PartToUpgrade = Parts.Brakes,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.Brakes1ManBought
        };

        StateController.Instance.Gearbox1Guy = new Person()
        {
            ID = 12,
            Cost = 3.516e16,
            PartToUpgrade = Parts.Gearbox,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.Gearbox1ManBought
        };

        StateController.Instance.RWing1Guy = new Person()
        {
            ID = 13,
            Cost = 5.953e17,
            PartToUpgrade = Parts.RearWing,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.RWing1ManBought
        };

        StateController.Instance.ERS1Guy = new Person()
        {
            ID = 14,
            Cost = 1.07e19,
            PartToUpgrade = Parts.ERS,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.ERS1ManBought
        };

        StateController.Instance.Aerodynamics1Guy = new Person()
        {
            ID = 15,
            Cost = 2.022e20,
            PartToUpgrade = Parts.Aerodynamics,
            BonusToGet = 2f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.Aerodynamics1ManBought
        };

        // The threshold drops to 2 for this entry and for Turbo1Guy, unlike the 5 used by the rest
        // of the first tier.
        StateController.Instance.Engine1Guy = new Person()
        {
            ID = 16,
            Cost = 4.03e21,
            PartToUpgrade = Parts.Engine,
            BonusToGet = 2f,
            LvlThreshold = 2,
            bought = newGame ? false : sc.Engine1ManBought
        };

        StateController.Instance.Turbo1Guy = new Person()
        {
            ID = 17,
            Cost = 7.95e22,
            PartToUpgrade = Parts.Turbo,
            BonusToGet = 2f,
            LvlThreshold = 2,
            bought = newGame ? false : sc.Turbo1ManBought
        };

        // Second-tier entries use IDs 18 to 35 in the same part order, with BonusToGet 10 and
        // LvlThreshold 10, except Turbo2Guy. Each costs roughly eight times its first-tier
        // counterpart; for example, 5.04e4 here against 6.3e3 for FTires1Guy.
        StateController.Instance.FTires2Guy = new Person()
        {
            ID = 18,
            Cost = 5.04e4,
            PartToUpgrade = Parts.FrontTires,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.FTires2ManBought
        };

        StateController.Instance.FSuspension2Guy = new Person()
        {
            ID = 19,
            Cost = 3.53e5,
            PartToUpgrade = Parts.FrontSuspension,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.FSus2ManBought
        };

        StateController.Instance.Steering2Guy = new Person()
        {
            ID = 20,
            Cost = 2770000,
            PartToUpgrade = Parts.Steering,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.Steering2ManBought
        };

        StateController.Instance.Exhaust2Guy = new Person()
        {
            ID = 21,
            Cost = 2.50e7,
            PartToUpgrade = Parts.Exhaust,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.Exhaust2ManBought
        };

        StateController.Instance.RSuspension2Guy = new Person()
        {
            ID = 22,
            Cost = 2.42e8,
            PartToUpgrade = Parts.RearSuspension,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.RSus2ManBought
        };

        StateController.Instance.Electronics2Guy = new Person()
        {
            ID = 23,
            Cost = 2.63e9,
            PartToUpgrade = Parts.Electronics,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.Electronics2ManBought
        };

        StateController.Instance.RTires2Guy = new Person()
        {
            ID = 24,
            Cost = 3.1e10,
            PartToUpgrade = Parts.RearTires,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.RTires2ManBought
        };

        StateController.Instance.Cooling2Guy = new Person()
        {
            ID = 25,
            Cost = 4.05e11,
            PartToUpgrade = Parts.Cooling,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.Cooling2ManBought
        };

        StateController.Instance.Chasis2Guy = new Person()
        {
            ID = 26,
            Cost = 5.6e12,
            PartToUpgrade = Parts.Chasis,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.Chasis2ManBought
        };

        StateController.Instance.FWing2Guy = new Person()
        {
            ID = 27,
            Cost = 7.88e13,
            PartToUpgrade = Parts.FrontWing,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.FWing2ManBought
        };

        StateController.Instance.Fluids2Guy = new Person()
        {
            ID = 28,
            Cost = 1.10e15,
            PartToUpgrade = Parts.Fluids,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.Fluids2ManBought
        };

        StateController.Instance.Brakes2Guy = new Person()
        {
            ID = 29,
            Cost = 1.765e16,
            PartToUpgrade = Parts.Brakes,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.Brakes2ManBought
        };

        StateController.Instance.Gearbox2Guy = new Person()
        {
            ID = 30,
            Cost = 2.8128e17,
            PartToUpgrade = Parts.Gearbox,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.Gearbox2ManBought
        };

        StateController.Instance.RWing2Guy = new Person()
        {
            ID = 31,
            Cost = 4.76e18,
            PartToUpgrade = Parts.RearWing,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.RWing2ManBought
        };

        StateController.Instance.ERS2Guy = new Person()
        {
            ID = 32,
            Cost = 8.543e19,
            PartToUpgrade = Parts.ERS,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.ERS2ManBought
        };

        StateController.Instance.Aerodynamics2Guy = new Person()
        {
            ID = 33,
            Cost = 1.6e21,
            PartToUpgrade = Parts.Aerodynamics,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.Aerodynamics2ManBought
        };

        StateController.Instance.Engine2Guy = new Person()
        {
            ID = 34,
            Cost = 3.22e22,
            PartToUpgrade = Parts.Engine,
            BonusToGet = 10f,
            LvlThreshold = 10,
            bought = newGame ? false : sc.Engine2ManBought
        };

        // This entry uses threshold 5 instead of the 10 used by the rest of its tier.
        StateController.Instance.Turbo2Guy = new Person()
        {
            ID = 35,
            Cost = 6.79e23,
            PartToUpgrade = Parts.Turbo,
            BonusToGet = 10f,
            LvlThreshold = 5,
            bought = newGame ? false : sc.Turbo2ManBought
        };

        // Runs only after all 36 Person fields hold new objects with their restored bought flags.
        StateController.Instance.CreateAllPeople();

        // Each building is built with its type, model resource name, BaseCost and CostInRP, then
        // gets its thresholds, and only then its saved level. PaintGarage, WindTunnel and Dyno are
        // priced with CostInRP false; Office and Garage use true.
        StateController.Instance.PaintGarage = new PaintGarageBonusBuilding()
        {
            Type = Buildings.Paint,
            ResourcesName = "Paint Garage Model",
            BaseCost = 5e5,
            CostInRP = false
        };
        // The paint garage and the dyno each get a single threshold of 1.
        StateController.Instance.PaintGarage.SetThresholds(new int[] { 1 });
        StateController.Instance.PaintGarage.Level = newGame ? 0 : sc.PaintGarageLvl;

        StateController.Instance.WindTunnel = new WindTunnelBonusBuilding()
        {
            Type = Buildings.Aero,
            ResourcesName = "Wind Tunnel Model",
            BaseCost = 1e6,
            CostInRP = false
        };
        StateController.Instance.WindTunnel.SetThresholds(new int[] { 30, 60, 100 });
        StateController.Instance.WindTunnel.Level = newGame ? 0 : sc.WindTunnelLvl;

        StateController.Instance.Dyno = new DynoBuilding()
        {
            Type = Buildings.Dyno,
            ResourcesName = "Dyno Garage Model",
            BaseCost = 2e5,
            CostInRP = false
        };
        StateController.Instance.Dyno.SetThresholds(new int[] { 1 });
        StateController.Instance.Dyno.Level = newGame ? 0 : sc.DynoLvl;

        StateController.Instance.Office = new OfficeBuilding()
        {
            Type = Buildings.Office,
            ResourcesName = "Office Model",
            BaseCost = 2.5e4,
            CostInRP = true
        };
        StateController.Instance.Office.SetThresholds(new int[] { 10, 15, 25 });
        StateController.Instance.Office.Level = newGame ? 0 : sc.OfficeLvl;

        // Garage is the only building here that is given BaseRPPT, set to 5.
        StateController.Instance.Garage = new GarageBuilding
        {
            Type = Buildings.Garage,
            ResourcesName = "Garage Model",
            BaseRPPT = 5,
            BaseCost = 900,
            CostInRP = true
        };
        StateController.Instance.Garage.SetThresholds(new int[] { 50, 100, 150 });
        StateController.Instance.Garage.Level = newGame ? 0 : sc.GarageLvl;

        // Each part is built with its type, model resource name, BaseCost and BaseRPPS, then gets
        // its thresholds where set, and then its saved level. Base cost and base RP per second
        // grow steeply along the list; for example, 450 and 1 here, 3780 and 8 for front
        // suspension, and 36280 and 75 for steering.
        StateController.Instance.FTires = new Part()
        {
            Type = Parts.FrontTires,
            ResourcesName = "Tire Model",
            BaseCost = 450,
            BaseRPPS = 1
        };
        StateController.Instance.FTires.SetThresholds(new int[] { 5, 10, 30, 75, 150 });
        StateController.Instance.FTires.Level = newGame ? 0 : sc.FTiresLvl;

        StateController.Instance.FSuspension = new Part()
        {
            Type = Parts.FrontSuspension,
            ResourcesName = "Front Suspension Model",
            BaseCost = 3780,
            BaseRPPS = 8
        };
        StateController.Instance.FSuspension.SetThresholds(new int[] { 5, 10, 30, 75, 150 });
        StateController.Instance.FSuspension.Level = newGame ? 0 : sc.FSusLvl;

        StateController.Instance.Steering = new Part()
        {
            Type = Parts.Steering,
            ResourcesName = "Steering Model",
            BaseCost = 36280,
            BaseRPPS = 75
        };
        StateController.Instance.Steering.Level = newGame ? 0 : sc.SteeringLvl;

        StateController.Instance.Exhaust = new Part()
        {
            Type = Parts.Exhaust,
            ResourcesName = "Exhaust Model",
            BaseCost = 402790,
            BaseRPPS = 691
        };
        StateController.Instance.Exhaust.SetThresholds(new int[] { 15, 50, 130 });
        StateController.Instance.Exhaust.Level = newGame ? 0 : sc.ExhaustLvl;

        StateController.Instance.RSuspension = new Part()
        {
            Type = Parts.RearSuspension,
            ResourcesName = "Rear Suspension Model",
            BaseCost = 5.23e6,
            BaseRPPS = 7600
        };
        StateController.Instance.RSuspension.SetThresholds(new int[] { 5, 15, 30, 75, 120 });
        StateController.Instance.RSuspension.Level = newGame ? 0 : sc.RSusLvl;

        StateController.Instance.Electronics = new Part()
        {
            Type = Parts.Electronics,
            ResourcesName = "Electronics Model",
            BaseCost = 7.854e7,
            BaseRPPS = 91240
        };
        StateController.Instance.Electronics.SetThresholds(new int[] { 10, 30, 75, 110 });
        StateController.Instance.Electronics.Level = newGame ? 0 : sc.ElectronicsLvl;

        // Uses the same "Tire Model" resource name as FTires, so the two tire parts share one
        // model name.
        StateController.Instance.RTires = new Part()
        {
            Type = Parts.RearTires,
            ResourcesName = "Tire Model",
            BaseCost = 1.33e9,
            BaseRPPS = 1180000
        };
        StateController.Instance.RTires.SetThresholds(new int[] { 5, 15, 30, 65, 100 });
        StateController.Instance.RTires.Level = newGame ? 0 : sc.RTiresLvl;

        StateController.Instance.Cooling = new Part()
        {
            Type = Parts.Cooling,
            ResourcesName = "Cooling Model",
            BaseCost = 2.67e10,
            BaseRPPS = 16600000
        };
        StateController.Instance.Cooling.SetThresholds(new int[] { 25, 75 });
        StateController.Instance.Cooling.Level = newGame ? 0 : sc.CoolingLvl;

        StateController.Instance.Chasis = new Part()
        {
            Type = Parts.Chasis,
            ResourcesName = "Chasis Model",
            BaseCost = 6.1422e11,
            BaseRPPS = 249080000
        };
        StateController.Instance.Chasis.SetThresholds(new int[] { 10, 50, 100 });
        StateController.Instance.Chasis.Level = newGame ? 0 : sc.ChasisLvl;

        StateController.Instance.FWing = new Part()
        {
            Type = Parts.FrontWing,
            ResourcesName = "Front Wing Model",
            BaseCost = 1.6e13,
            BaseRPPS = 4e9
        };
        StateController.Instance.FWing.SetThresholds(new int[] { 5, 15, 30, 50, 75 });
        StateController.Instance.FWing.Level = newGame ? 0 : sc.FWingLvl;

        // The integer literal 479090000000000 is 4.7909e14, which fits between the costs written
        // in e-notation on either side.
        StateController.Instance.Fluids = new Part()
        {
            Type = Parts.Fluids,
            ResourcesName = "Fluids Model",
            BaseCost = 479090000000000,
            BaseRPPS = 67750000000
        };
        StateController.Instance.Fluids.SetThresholds(new int[] { 10, 30, 75 });
        StateController.Instance.Fluids.Level = newGame ? 0 : sc.FluidsLvl;

        StateController.Instance.Brakes = new Part()
        {
            Type = Parts.Brakes,
            ResourcesName = "Brakes Model",
            BaseCost = 1.629e16,
            BaseRPPS = 1220000000000
        };
        StateController.Instance.Brakes.SetThresholds(new int[] { 10, 30, 75 });
        StateController.Instance.Brakes.Level = newGame ? 0 : sc.BrakesLvl;

        StateController.Instance.Gearbox = new Part()
        {
            Type = Parts.Gearbox,
            ResourcesName = "Gearbox Model",
            BaseCost = 6.19e17,
            BaseRPPS = 23170000000000L
        };
        StateController.Instance.Gearbox.Level = newGame ? 0 : sc.GearboxLvl;

        StateController.Instance.RWing = new Part()
        {
            Type = Parts.RearWing,
            ResourcesName = "Rear Wing Model",
            BaseCost = 2.662e19,
            BaseRPPS = 463400000000000L
        };
        StateController.Instance.RWing.SetThresholds(new int[] { 5, 15, 30, 45, 60 });
        StateController.Instance.RWing.Level = newGame ? 0 : sc.RWingLvl;

        StateController.Instance.ERS = new Part()
        {
            Type = Parts.ERS,
            ResourcesName = "ERS Model",
            BaseCost = 1.28e21,
            BaseRPPS = 9730000000000000L
        };
        StateController.Instance.ERS.SetThresholds(new int[] { 5, 10, 25, 45 });
        StateController.Instance.ERS.Level = newGame ? 0 : sc.ERSLvl;

        StateController.Instance.Aerodynamics = new Part()
        {
            Type = Parts.Aerodynamics,
            ResourcesName = "Body Model",
            BaseCost = 6.771e22,
            BaseRPPS = 214000000000000000L
        };
        StateController.Instance.Aerodynamics.SetThresholds(new int[] { 3, 7, 10, 15, 25 });
        StateController.Instance.Aerodynamics.Level = newGame ? 0 : sc.AerodynamicsLvl;

        StateController.Instance.Engine = new Part()
        {
            Type = Parts.Engine,
            ResourcesName = "Engine Model",
            BaseCost = 4.0e24,
            BaseRPPS = 5000000000000000000
        };
        StateController.Instance.Engine.SetThresholds(new int[] { 5, 20 });
        StateController.Instance.Engine.Level = newGame ? 0 : sc.EngineLvl;

        StateController.Instance.Turbo = new Part()
        {
            Type = Parts.Turbo,
            ResourcesName = "Turbo Model",
            BaseCost = 9.999e26,
            BaseRPPS = 9.999e20
        };
        StateController.Instance.Turbo.Level = newGame ? 0 : sc.TurboLvl;

        // Two sponsor tables share IDs 0 to 19 and the same names but differ in BaseCost and
        // BaseMPS, and only the flag chooses between them. In both tables the level comes from the
        // save. For example, S2 costs 350000 with BaseMPS 6 in the first table, and 490000 with 8
        // in the second.
        if (sc.StartedWithVer2811Up)
        {
            // In this table each sponsor costs about 7, 8, 9 and so on, up to roughly 23 times the
            // one before it. For example, 50000 becomes 350000, and that becomes 2800000.
            StateController.Instance.S1 = new Sponsor() { ID = 0, Name = "SCHEL", BaseCost = 50000, BaseMPS = 1, Level = (newGame ? 0 : sc.S1Lvl) };
            StateController.Instance.S2 = new Sponsor() { ID = 1, Name = "PDS", BaseCost = 350000, BaseMPS = 6, Level = (newGame ? 0 : sc.S2Lvl) };
            StateController.Instance.S3 = new Sponsor() { ID = 2, Name = "CHEF", BaseCost = 2800000, BaseMPS = 42, Level = (newGame ? 0 : sc.S3Lvl) };
            StateController.Instance.S4 = new Sponsor() { ID = 3, Name = "DOORS", BaseCost = 24900000, BaseMPS = 336, Level = (newGame ? 0 : sc.S4Lvl) };
            StateController.Instance.S5 = new Sponsor() { ID = 4, Name = "PURELLO", BaseCost = 252000000, BaseMPS = 3020, Level = (newGame ? 0 : sc.S5Lvl) };
            StateController.Instance.S6 = new Sponsor() { ID = 5, Name = "ROBIL 2", BaseCost = 2770000000, BaseMPS = 31000, Level = (newGame ? 0 : sc.S6Lvl) };
            StateController.Instance.S7 = new Sponsor() { ID = 6, Name = "CONNECTED OUT", BaseCost = 33260000000, BaseMPS = 332640, Level = (newGame ? 0 : sc.S7Lvl) };
            StateController.Instance.S8 = new Sponsor() { ID = 7, Name = "DOMO MINO", BaseCost = 432430000000, BaseMPS = 4000000, Level = (newGame ? 0 : sc.S8Lvl) };
            StateController.Instance.S9 = new Sponsor() { ID = 8, Name = "BOSF", BaseCost = 6050000000000, BaseMPS = 51900000, Level = (newGame ? 0 : sc.S9Lvl) };
            StateController.Instance.S10 = new Sponsor() { ID = 9, Name = "HEART INC.", BaseCost = 90810000000000, BaseMPS = 725000000, Level = (newGame ? 0 : sc.S10Lvl) };
            StateController.Instance.S11 = new Sponsor() { ID = 10, Name = "BEAST", BaseCost = 1450000000000000, BaseMPS = 10170000000, Level = (newGame ? 0 : sc.S11Lvl) };
            StateController.Instance.S12 = new Sponsor() { ID = 11, Name = "SAIL", BaseCost = 24700000000000000, BaseMPS = 152500000000, Level = (newGame ? 0 : sc.S12Lvl) };
            StateController.Instance.S13 = new Sponsor() { ID = 12, Name = "DEUTCHE FLUGZEUG", BaseCost = 444600000000000000, BaseMPS = 2290000000000, Level = (newGame ? 0 : sc.S13Lvl) };
            StateController.Instance.S14 = new Sponsor() { ID = 13, Name = "PETROWAS", BaseCost = 8440000000000000000, BaseMPS = 36600000000000, Level = (newGame ? 0 : sc.S14Lvl) };
            StateController.Instance.S15 = new Sponsor() { ID = 14, Name = "CCB TV", BaseCost = 1.6895e20, BaseMPS = 622450000000000L, Level = (newGame ? 0 : sc.S15Lvl) };
            StateController.Instance.S16 = new Sponsor() { ID = 15, Name = "STAR CLOTHES", BaseCost = 3.55e21, BaseMPS = 11200000000000000, Level = (newGame ? 0 : sc.S16Lvl) };
            StateController.Instance.S17 = new Sponsor() { ID = 16, Name = "PICTUREBOOK", BaseCost = 7.805e22, BaseMPS = 212800000000000000, Level = (newGame ? 0 : sc.S17Lvl) };
            StateController.Instance.S18 = new Sponsor() { ID = 17, Name = "ADD DAS", BaseCost = 1.8e24, BaseMPS = 4200000000000000000, Level = (newGame ? 0 : sc.S18Lvl) };
            StateController.Instance.S19 = new Sponsor() { ID = 18, Name = "TOY PLEASE", BaseCost = 4.3e25, BaseMPS = 9e19, Level = (newGame ? 0 : sc.S19Lvl) };
            StateController.Instance.S20 = new Sponsor() { ID = 19, Name = "PEAR", BaseCost = 1e27, BaseMPS = 2e21, Level = (newGame ? 0 : sc.S20Lvl) };
        }
        else
        {
            // This table is used for saves that lack StartedWithVer2811Up. Its later entries are
            // far cheaper; for example, S20 costs 5e21 here against 1e27 in the first table.
            StateController.Instance.S1 = new Sponsor() { ID = 0, Name = "SCHEL", BaseCost = 50000, BaseMPS = 1, Level = (newGame ? 0 : sc.S1Lvl) };
            StateController.Instance.S2 = new Sponsor() { ID = 1, Name = "PDS", BaseCost = 490000, BaseMPS = 8, Level = (newGame ? 0 : sc.S2Lvl) };
            StateController.Instance.S3 = new Sponsor() { ID = 2, Name = "CHEF", BaseCost = 6780000, BaseMPS = 87, Level = (newGame ? 0 : sc.S3Lvl) };
            StateController.Instance.S4 = new Sponsor() { ID = 3, Name = "DOORS", BaseCost = 40000000, BaseMPS = 409, Level = (newGame ? 0 : sc.S4Lvl) };
            StateController.Instance.S5 = new Sponsor() { ID = 4, Name = "PURELLO", BaseCost = 295000000, BaseMPS = 2416, Level = (newGame ? 0 : sc.S5Lvl) };
            StateController.Instance.S6 = new Sponsor() { ID = 5, Name = "ROBIL 2", BaseCost = 975000000, BaseMPS = 6389, Level = (newGame ? 0 : sc.S6Lvl) };
            StateController.Instance.S7 = new Sponsor() { ID = 6, Name = "CONNECTED OUT", BaseCost = 7460000000, BaseMPS = 39110, Level = (newGame ? 0 : sc.S7Lvl) };
            StateController.Instance.S8 = new Sponsor() { ID = 7, Name = "DOMO MINO", BaseCost = 50000000000, BaseMPS = 209700, Level = (newGame ? 0 : sc.S8Lvl) };
            StateController.Instance.S9 = new Sponsor() { ID = 8, Name = "BOSF", BaseCost = 358000000000, BaseMPS = 1201000, Level = (newGame ? 0 : sc.S9Lvl) };
            StateController.Instance.S10 = new Sponsor() { ID = 9, Name = "HEART INC.", BaseCost = 2009500000000, BaseMPS = 5390000, Level = (newGame ? 0 : sc.S10Lvl) };
            StateController.Instance.S11 = new Sponsor() { ID = 10, Name = "BEAST", BaseCost = 11000000000000, BaseMPS = 23622000, Level = (newGame ? 0 : sc.S11Lvl) };
            StateController.Instance.S12 = new Sponsor() { ID = 11, Name = "SAIL", BaseCost = 76000000000000, BaseMPS = 130000000, Level = (newGame ? 0 : sc.S12Lvl) };
            StateController.Instance.S13 = new Sponsor() { ID = 12, Name = "DEUTCHE FLUGZEUG", BaseCost = 409000000000000, BaseMPS = 562000000, Level = (newGame ? 0 : sc.S13Lvl) };
            StateController.Instance.S14 = new Sponsor() { ID = 13, Name = "PETROWAS", BaseCost = 3450000000000000, BaseMPS = 3793000000, Level = (newGame ? 0 : sc.S14Lvl) };
            StateController.Instance.S15 = new Sponsor() { ID = 14, Name = "CCB TV", BaseCost = 20900000000000000, BaseMPS = 18384000000, Level = (newGame ? 0 : sc.S15Lvl) };
            StateController.Instance.S16 = new Sponsor() { ID = 15, Name = "STAR CLOTHES", BaseCost = 108000000000000000, BaseMPS = 75990000000, Level = (newGame ? 0 : sc.S16Lvl) };
            StateController.Instance.S17 = new Sponsor() { ID = 16, Name = "PICTUREBOOK", BaseCost = 875000000000000000, BaseMPS = 492000000000, Level = (newGame ? 0 : sc.S17Lvl) };
            StateController.Instance.S18 = new Sponsor() { ID = 17, Name = "ADD DAS", BaseCost = 9025000000000000000, BaseMPS = 4064000000000, Level = (newGame ? 0 : sc.S18Lvl) };
            StateController.Instance.S19 = new Sponsor() { ID = 18, Name = "TOY PLEASE", BaseCost = 1e20, BaseMPS = 36028000000000, Level = (newGame ? 0 : sc.S19Lvl) };
            StateController.Instance.S20 = new Sponsor() { ID = 19, Name = "PEAR", BaseCost = 5e21, BaseMPS = 1441000000000000, Level = (newGame ? 0 : sc.S20Lvl) };
        }

        // Called once all 20 sponsor fields have been assigned.
        StateController.Instance.CreateAllSponsors();

        // Car parts are created after every Part already has its restored level. The total speed
        // bonus is recalculated right after that, and the money recalculation comes last, once
        // parts, buildings and sponsors are all in place.
        StateController.Instance.CreateAllCarParts();
        Part.RecalculateTotalSpeedBonus();
        StateController.Instance.CreateAllBuildings();
        MoneyController.Instance.RecalculateEverything();
        // A new game gets a new Stats object. A loaded game reuses the deserialized one, which is
        // also what Save later writes back, since Save reads StatsController.Instance.Stats.
        SteamClickHandle.Instance.foundSteam = newGame ? false : sc.FoundSteam;
        StatsController.Instance.Stats = newGame ? new Stats() : sc.Stats;

        // Restores the purchase flags, pairing each with the same short field that Save writes.
        IAPController.Instance.BoughtPaint = newGame ? false : sc.bp;
        IAPController.Instance.BoughtDyno = newGame ? false : sc.bd;
        IAPController.Instance.BoughtDriveForFree = newGame ? false : sc.bdf;
        IAPController.Instance.BoughtEarningsBonus = newGame ? false : sc.bb;
        IAPController.Instance.BoughtMoneyEver = newGame ? false : sc.bm;
        IAPController.Instance.BoughtPaintAndDyno = newGame ? false : sc.bpd;
        IAPController.Instance.BoughtEverythingFlag = newGame ? false : sc.be;

        // A new game starts with a track record of 999 and a day streak of 1.
        GameController.Instance.trackRecord = newGame ? 999.0f : sc.trackRecord;
        GameController.Instance.noOfDaysInARow = newGame ? 1 : sc.noOfDaysInARow;
        // A zero vector counts as "no position stored", and the camera then keeps its position
        // from the scene.
        if (newGame == false && sc.cameraPos != Vector3.zero)
        {
            CameraMoveController.Instance.transform.position = sc.cameraPos;
        }
        // Both values are read from the transform after the optional move. They therefore reflect
        // the restored position when one was applied, and otherwise the scene's starting position.
        CameraMoveController.Instance.sourcePosition = CameraMoveController.Instance.transform.position;
        Constants.START_CAMERA_HEIGHT = CameraMoveController.Instance.transform.position.y;

        // This line is not guarded by newGame. On a new game it reads the fresh SaveClass, so
        // ratedGame takes that class's default value.
        GameController.Instance.ratedGame = sc.ratedGame;

        // This must follow the Stats assignment above; increasing the counter earlier would count
        // the start on an object that is about to be replaced. Every call to FillValues counts one
        // start, new games included.
        StatsController.Instance.Stats.noOfGameStarts++;

        // For a loaded game the stored int is cast back to TutorialSteps. A new game starts at
        // First with the tutorial shown, and fromSave is simply the opposite of newGame.
        TutorialController.Instance.currentStep = newGame ? TutorialSteps.First : (TutorialSteps)sc.tutorialStep;
        TutorialController.Instance.showTutorial = newGame ? true : sc.showTutorial;
        TutorialController.Instance.fromSave = newGame ? false : true;
        TutorialController.Instance.garageRewardUsed = newGame ? false : sc.tutorialUsedGarageReward;
        TutorialController.Instance.officeRewardUsed = newGame ? false : sc.tutorialUsedOfficeReward;
        TutorialController.Instance.twoCarsRewardUsed = newGame ? false : sc.tutorialUsedTwoCarsReward;

        // A new game starts with both volumes at 1.0 and shadows off.
        SoundsController.Instance.musicVolume = newGame ? 1.0f : sc.music;
        SoundsController.Instance.soundsVolume = newGame ? 1.0f : sc.sounds;

        GraphicsController.Instance.showShadows = newGame ? false : sc.shadows;

        // From here on Save writes to PlayerPrefs, including the autosave coroutine's next tick.
        // The flag is set before the offline-income step, when every controller already holds its
        // loaded values.
        loadedEverything = true;

        // The offline-period handling runs only for loaded games. It uses sd, the timestamp of
        // whichever slot was chosen.
        if (!newGame)
        {
            System.DateTime sd = System.DateTime.Parse(sc.DateString);

            // If the save is from the same calendar day (equal year and day of year), both
            // branches are skipped, and the streak and reward flag stay as loaded.
            if (sd.Year != System.DateTime.Now.Year ||
                sd.DayOfYear != System.DateTime.Now.DayOfYear)
            {
                // Adding one day to the save date and comparing it with today checks whether the
                // save was from yesterday, and AddDays carries the date across a year boundary.
                // For example, a save on day 100 opened on day 101 sets the reward flag, while
                // opening it on day 103 resets the streak.
                if ((sd.AddDays(1).Year != System.DateTime.Now.Year) ||
                    (sd.AddDays(1).DayOfYear != System.DateTime.Now.DayOfYear))
                {
                    // The streak falls back to 1 after a gap of more than one day. Neither branch
                    // increases noOfDaysInARow here.
                    GameController.Instance.noOfDaysInARow = 1;
                }
                else
                {
                    GameController.Instance.showEveryDayReward = true;
                }
            }

            // Offline earnings are worked out twice, once for RP and once for money. Each call
            // gets the save time, the per-second rate stored at save time and the Office's current
            // bonus. Both results are passed to the UI with false as the third argument.
            UIController.Instance.ShowEarnedPoints(MoneyController.Instance.CalculateIncome(sd, sc.RPps, StateController.Instance.Office.CurrentBonus),
                                                   MoneyController.Instance.CalculateIncome(sd, sc.Moneyps, StateController.Instance.Office.CurrentBonus),
                                                   false);
            // Same call as a manual Save, but with true as the first argument. It passes the
            // lifetime totals from the loaded Stats.
            PluginsController.Instance.RegisterRPValue(true, StatsController.Instance.Stats.totalRPEarned, StatsController.Instance.Stats.totalMoneyEarned);
            // Hands the save time to StatsController; this is the last step of the load.
            StatsController.Instance.AddIncomeWhileGone(sd);
        }
    }

}
