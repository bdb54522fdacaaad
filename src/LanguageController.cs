/*
 * Holds the game's localized UI strings as public fields that other scripts read through the
 * lazily found Instance. Awake subscribes OnLanguageChange to SmartLocalization's LanguageManager
 * and then selects a language, either the supported device culture or English. Each time the
 * manager reports a language change, OnLanguageChange overwrites every string field with the text
 * stored under its key. The fields stay unset until that handler has run once, so readers need
 * Awake to have finished first.
 */
using UnityEngine;
using SmartLocalization;

public class LanguageController : MonoBehaviour {
    public string defaultLanguage;
    public bool startWithDefaultLanguage;

    private static LanguageController _instance;
    /// <summary>
    /// Resolved lazily on first access and cached in _instance, so no registration step is needed,
    /// but a LanguageController must exist in the scene.
    /// </summary>
    public static LanguageController Instance {
        get {
            // Uses UnityEngine.Object's bool conversion, so a destroyed controller counts as
            // missing just like null. FindObjectOfType returns null when no active one exists, and
            // the search is then repeated on every later access.
            if (_instance == false) {
                _instance = FindObjectOfType<LanguageController>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Building-upgrade labels, filled from the BuildingUpgrades.* keys. Like every string field
    /// below, it is hidden from the Inspector and assigned only in OnLanguageChange, so it holds no
    /// localized text before the first language change.
    /// </summary>
    [HideInInspector]
    public string BUILDING_UPGRADES_PAINT_GARAGE;
    [HideInInspector]
    public string BUILDING_UPGRADES_DYNO;
    [HideInInspector]
    public string BUILDING_UPGRADES_GARAGE;
    [HideInInspector]
    public string BUILDING_UPGRADES_WIND_TUNNEL;
    [HideInInspector]
    public string BUILDING_UPGRADES_OFFICE;

    /// <summary>
    /// Upgrade-panel texts, filled from the UpgradePanels.* keys. UPGRADEPANELS_PER_TAP and
    /// UPGRADEPANELS_PER_SEC are assigned after the office strings in OnLanguageChange, but nothing
    /// depends on that order.
    /// </summary>
    [HideInInspector]
    public string UPGRADEPANELS_CURRENT_PS;
    [HideInInspector]
    public string UPGRADEPANELS_CURRENT_PT;
    [HideInInspector]
    public string UPGRADEPANELS_NEXT_BONUS_PER_SEC;
    [HideInInspector]
    public string UPGRADEPANELS_NEXT_BONUS_PER_TAP;
    [HideInInspector]
    public string UPGRADEPANELS_CURRENT_BONUS;
    [HideInInspector]
    public string UPGRADEPANELS_LVL;
    [HideInInspector]
    public string UPGRADEPANELS_ADD;
    [HideInInspector]
    public string UPGRADEPANELS_BUY;
    [HideInInspector]
    public string UPGRADEPANELS_PER_TAP;
    [HideInInspector]
    public string UPGRADEPANELS_PER_SEC;

    /// <summary>
    /// Filled from the OfficeUpgradePanel.* keys, not from a key prefix matching the field names.
    /// </summary>
    [HideInInspector]
    public string OFFICE_UPGRADE_CURRENT_BONUS;
    [HideInInspector]
    public string OFFICE_UPGRADE_ADD_BONUS;

    /// <summary>
    /// In-game dialog and label texts, all filled from the Ingame.* keys. The key suffix is the
    /// field name in PascalCase, for example INGAME_ARE_YOU_SURE_TO_RESET comes from
    /// Ingame.AreYouSureToReset.
    /// </summary>
    [HideInInspector]
    public string INGAME_BUILDING_UNLOCK_TEXT_PAINT;
    [HideInInspector]
    public string INGAME_BUILDING_UNLOCK_TEXT_DYNO;
    [HideInInspector]
    public string INGAME_WELCOME_AGAIN;
    [HideInInspector]
    public string INGAME_THANKS;
    [HideInInspector]
    public string INGAME_SORRY;
    [HideInInspector]
    public string INGAME_NEED_TWO_CARS_PAINT;
    [HideInInspector]
    public string INGAME_NEED_TWO_CARS_DYNO;
    [HideInInspector]
    public string INGAME_BUYBUILDING;
    [HideInInspector]
    public string INGAME_COST;
    [HideInInspector]
    public string INGAME_NOTHING;
    [HideInInspector]
    public string INGAME_STEAM;
    [HideInInspector]
    public string INGAME_OH_OK;
    [HideInInspector]
    public string INGAME_WELCOME_BACK;
    [HideInInspector]
    public string INGAME_YOU_EARNED_WHILE_GONE;
    [HideInInspector]
    public string INGAME_HERES_YOUR_REWARD;
    [HideInInspector]
    public string INGAME_AD_REWARD;
    [HideInInspector]
    public string INGAME_ITS_ANOTHER_DAY;
    [HideInInspector]
    public string INGAME_BUY_OFFER_1;
    [HideInInspector]
    public string INGAME_BUY_OFFER_2;
    [HideInInspector]
    public string INGAME_BUY_OFFER_3;
    [HideInInspector]
    public string INGAME_BUY_OFFER_4;
    [HideInInspector]
    public string INGAME_OFFER_FOR_YOU;
    [HideInInspector]
    public string INGAME_GREAT_TO_HAVE_YOU;
    [HideInInspector]
    public string INGAME_YOU_SCORED;
    [HideInInspector]
    public string INGAME_YEAH_SURE;
    [HideInInspector]
    public string INGAME_SURE;
    [HideInInspector]
    public string INGAME_RESET_BONUS;
    [HideInInspector]
    public string INGAME_ARE_YOU_SURE;
    [HideInInspector]
    public string INGAME_ARE_YOU_SURE_TO_RESET;
    [HideInInspector]
    public string INGAME_GIVE_ME_BONUS;
    [HideInInspector]
    public string INGAME_RESEARCH_POINTS;
    [HideInInspector]
    public string INGAME_MONEY;
    [HideInInspector]
    public string INGAME_DRIVE;
    
    /// <summary>
    /// Help overlay texts, filled from the HelpUI.* keys.
    /// </summary>
    [HideInInspector]
    public string HELPUI_RESEARCH_POINTS;
    [HideInInspector]
    public string HELPUI_MONEY;
    [HideInInspector]
    public string HELPUI_GARAGE;
    [HideInInspector]
    public string HELPUI_WIND_TUNNEL;
    [HideInInspector]
    public string HELPUI_OFFICE;
    [HideInInspector]
    public string HELPUI_DRIVE;
    
    /// <summary>
    /// Button labels for the modal panel. ModalPanelController.ClosePanel writes MODAL_PANEL_OK
    /// back onto its OK button, which undoes any custom okText passed to Choice.
    /// </summary>
    [HideInInspector]
    public string MODAL_PANEL_YES;
    [HideInInspector]
    public string MODAL_PANEL_OK;

    /// <summary>
    /// Shop panel labels, filled from the ShopPanel.* keys.
    /// </summary>
    [HideInInspector]
    public string SHOP_PANEL_BUY;
    [HideInInspector]
    public string SHOP_PANEL_GET_MONEY;

    /// <summary>
    /// Notification texts, filled from the Notify.* keys. The numbered Title and Front variants,
    /// the three Middle variants and MiddleNone are separate keys that the localization files must
    /// each provide.
    /// </summary>
    [HideInInspector]
    public string NOTIFY_TITLE1;
    [HideInInspector]
    public string NOTIFY_TITLE2;
    [HideInInspector]
    public string NOTIFY_TITLE3;
    [HideInInspector]
    public string NOTIFY_TITLE4;
    [HideInInspector]
    public string NOTIFY_MIDDLERP;
    [HideInInspector]
    public string NOTIFY_MIDDLEMONEY;
    [HideInInspector]
    public string NOTIFY_MIDDLERPMONEY;
    [HideInInspector]
    public string NOTIFY_MIDDLENONE;
    [HideInInspector]
    public string NOTIFY_BACK;
    [HideInInspector]
    public string NOTIFY_FRONT1;
    [HideInInspector]
    public string NOTIFY_FRONT2;
    [HideInInspector]
    public string NOTIFY_FRONT3;
    [HideInInspector]
    public string NOTIFY_FRONT4;

    /// <summary>
    /// Tutorial step texts, filled from the Tutorial.* keys. The field order here matches the
    /// assignment order in OnLanguageChange.
    /// </summary>
    [HideInInspector]
    public string TUTORIAL_TITLE;
    [HideInInspector]
    public string TUTORIAL_GREETINGS;
    [HideInInspector]
    public string TUTORIAL_CLICK_GARAGE;
    [HideInInspector]
    public string TUTORIAL_CLICK_CAR;
    [HideInInspector]
    public string TUTORIAL_YOU_EARNED;
    [HideInInspector]
    public string TUTORIAL_CLICK_TILL_450;
    [HideInInspector]
    public string TUTORIAL_BUY_PART;
    [HideInInspector]
    public string TUTORIAL_SCROLL_TO_SEE_PARTS;
    [HideInInspector]
    public string TUTORIAL_CLICK_GARAGE_BUTTON;
    [HideInInspector]
    public string TUTORIAL_GARAGE_DESCRIPTION;
    [HideInInspector]
    public string TUTORIAL_LETS_SEE_YOUR_OFFICE;
    [HideInInspector]
    public string TUTORIAL_OFFICE_DESCRIPTION;
    [HideInInspector]
    public string TUTORIAL_SPONSORS_DESCRIPTION;
    [HideInInspector]
    public string TUTORIAL_HIRE_DESCRIPTION;
    [HideInInspector]
    public string TUTORIAL_EXITED_OFFICE;
    [HideInInspector]
    public string TUTORIAL_LETS_SEE_AERO;
    [HideInInspector]
    public string TUTORIAL_AERO_DESCRIPTION;
    [HideInInspector]
    public string TUTORIAL_EXITED_AERO;
    [HideInInspector]
    public string TUTORIAL_LETS_SEE_PAINT_AND_DYNO;
    [HideInInspector]
    public string TUTORIAL_PAINT_DESCRIPTION;
    [HideInInspector]
    public string TUTORIAL_DYNO_DESCRIPTION;
    [HideInInspector]
    public string TUTORIAL_LETS_SEE_SHOP;
    [HideInInspector]
    public string TUTORIAL_SHOP_DESCRIPTION;
    [HideInInspector]
    public string TUTORIAL_EXITED_SHOP;
    [HideInInspector]
    public string TUTORIAL_UPGRADE_GARAGE;
    [HideInInspector]
    public string TUTORIAL_UPGRADE_GARAGE_2;
    [HideInInspector]
    public string TUTORIAL_UPGRADED_GARAGE;
    [HideInInspector]
    public string TUTORIAL_OFFERED_DRIVE;
    [HideInInspector]
    public string TUTORIAL_CLICKED_DRIVE;
    [HideInInspector]
    public string TUTORIAL_DRIVE_TUTORIAL_1;
    [HideInInspector]
    public string TUTORIAL_DRIVE_TUTORIAL_2;
    [HideInInspector]
    public string TUTORIAL_DRIVE_ENDED_SUCCESS;
    [HideInInspector]
    public string TUTORIAL_DRIVE_ENDED_NO_SUCCESS;
    [HideInInspector]
    public string TUTORIAL_TUTORIAL_ENDED;
    [HideInInspector]
    public string TUTORIAL_LETS_PICK_UP;

    /// <summary>
    /// Subscribes before calling ChangeLanguage so the handler is in place for the first language
    /// load. Without that order the string fields would stay unset until a later change.
    /// </summary>
    void Awake() {
        try {
            var languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnLanguageChange;
            // The device culture is used only when LanguageManager reports a supported one
            // (non-null languageCode) and startWithDefaultLanguage is off. For example, with
            // startWithDefaultLanguage true, "en" is loaded whatever the device culture. Note that
            // the fallback is the literal "en", not the defaultLanguage field.
            if (languageManager.GetDeviceCultureIfSupported().languageCode != null && !startWithDefaultLanguage)
                languageManager.ChangeLanguage(languageManager.GetDeviceCultureIfSupported().languageCode);
            else {
                languageManager.ChangeLanguage("en");
            }
        } catch {
            // Fallback when anything above throws: it subscribes again and forces English. If the
            // first attempt had already subscribed, the handler is now attached twice and runs
            // twice per change, which only repeats the same assignments. A second failure is
            // swallowed, leaving every string field unassigned.
            try {
                var languageManager = LanguageManager.Instance;
                languageManager.OnChangeLanguage += OnLanguageChange;
                languageManager.ChangeLanguage("en");
            }
            catch {
            }
        }
    }

    /// <summary>
    /// Called by LanguageManager with itself after each language change. It re-reads every key
    /// through GetTextValue and overwrites the matching field. Only the fields change here, so any
    /// UI that copied a string earlier keeps the old language until it reads the field again.
    /// </summary>
    void OnLanguageChange(LanguageManager thisLanguageManager) {
        BUILDING_UPGRADES_PAINT_GARAGE = thisLanguageManager.GetTextValue("BuildingUpgrades.PaintGarage");
        BUILDING_UPGRADES_DYNO = thisLanguageManager.GetTextValue("BuildingUpgrades.Dyno");
        BUILDING_UPGRADES_GARAGE = thisLanguageManager.GetTextValue("BuildingUpgrades.Garage");
        BUILDING_UPGRADES_WIND_TUNNEL = thisLanguageManager.GetTextValue("BuildingUpgrades.WindTunnel");
        BUILDING_UPGRADES_OFFICE = thisLanguageManager.GetTextValue("BuildingUpgrades.Office");

        UPGRADEPANELS_CURRENT_PS = thisLanguageManager.GetTextValue("UpgradePanels.CurrentPS");
        UPGRADEPANELS_CURRENT_PT = thisLanguageManager.GetTextValue("UpgradePanels.CurrentPT");
        UPGRADEPANELS_NEXT_BONUS_PER_SEC = thisLanguageManager.GetTextValue("UpgradePanels.NextBonusPerSec");
        UPGRADEPANELS_NEXT_BONUS_PER_TAP = thisLanguageManager.GetTextValue("UpgradePanels.NextBonusPerTap");
        UPGRADEPANELS_CURRENT_BONUS = thisLanguageManager.GetTextValue("UpgradePanels.CurrentBonus");
        UPGRADEPANELS_LVL = thisLanguageManager.GetTextValue("UpgradePanels.Lvl");
        UPGRADEPANELS_ADD = thisLanguageManager.GetTextValue("UpgradePanels.Add");
        UPGRADEPANELS_BUY = thisLanguageManager.GetTextValue("UpgradePanels.Buy");

        // The office strings read the OfficeUpgradePanel section, while the two lines after them
        // return to UpgradePanels.
        OFFICE_UPGRADE_CURRENT_BONUS = thisLanguageManager.GetTextValue("OfficeUpgradePanel.CurrentBonus");
        OFFICE_UPGRADE_ADD_BONUS = thisLanguageManager.GetTextValue("OfficeUpgradePanel.AddBonus");

        UPGRADEPANELS_PER_TAP = thisLanguageManager.GetTextValue("UpgradePanels.PerTap");
        UPGRADEPANELS_PER_SEC = thisLanguageManager.GetTextValue("UpgradePanels.PerSec");

        // Ingame keys are assigned in a slightly different order than the fields are declared, for
        // example INGAME_BUYBUILDING before INGAME_SORRY. Each assignment is independent, so the
        // order does not matter.
        INGAME_BUILDING_UNLOCK_TEXT_PAINT = thisLanguageManager.GetTextValue("Ingame.BuildingUnlockTextPaint");
        INGAME_BUILDING_UNLOCK_TEXT_DYNO = thisLanguageManager.GetTextValue("Ingame.BuildingUnlockTextDyno");
        INGAME_WELCOME_AGAIN = thisLanguageManager.GetTextValue("Ingame.WelcomeAgain");
        INGAME_THANKS = thisLanguageManager.GetTextValue("Ingame.Thanks");
        INGAME_BUYBUILDING = thisLanguageManager.GetTextValue("Ingame.BuyBuilding");
        INGAME_SORRY = thisLanguageManager.GetTextValue("Ingame.Sorry");
        INGAME_NEED_TWO_CARS_PAINT = thisLanguageManager.GetTextValue("Ingame.NeedTwoCarsPaint");
        INGAME_NEED_TWO_CARS_DYNO = thisLanguageManager.GetTextValue("Ingame.NeedTwoCarsDyno");
        INGAME_COST = thisLanguageManager.GetTextValue("Ingame.Cost");
        INGAME_NOTHING = thisLanguageManager.GetTextValue("Ingame.Nothing");
        INGAME_STEAM = thisLanguageManager.GetTextValue("Ingame.Steam");
        INGAME_OH_OK = thisLanguageManager.GetTextValue("Ingame.OhOk");
        INGAME_WELCOME_BACK = thisLanguageManager.GetTextValue("Ingame.WelcomeBack");
        INGAME_YOU_EARNED_WHILE_GONE = thisLanguageManager.GetTextValue("Ingame.YouEarnedWhileGone");
        INGAME_HERES_YOUR_REWARD = thisLanguageManager.GetTextValue("Ingame.HeresYourReward");
        INGAME_AD_REWARD = thisLanguageManager.GetTextValue("Ingame.AdReward");
        INGAME_ITS_ANOTHER_DAY = thisLanguageManager.GetTextValue("Ingame.ItsAnotherDay");
        INGAME_BUY_OFFER_1 = thisLanguageManager.GetTextValue("Ingame.BuyOffer1");
        INGAME_BUY_OFFER_2 = thisLanguageManager.GetTextValue("Ingame.BuyOffer2");
        INGAME_BUY_OFFER_3 = thisLanguageManager.GetTextValue("Ingame.BuyOffer3");
        INGAME_BUY_OFFER_4 = thisLanguageManager.GetTextValue("Ingame.BuyOffer4");
        INGAME_OFFER_FOR_YOU = thisLanguageManager.GetTextValue("Ingame.OfferForYou");
        INGAME_GREAT_TO_HAVE_YOU = thisLanguageManager.GetTextValue("Ingame.GreatToHaveYou");
        INGAME_YEAH_SURE = thisLanguageManager.GetTextValue("Ingame.YeahSure");
        INGAME_YOU_SCORED = thisLanguageManager.GetTextValue("Ingame.YouScored");
        INGAME_SURE = thisLanguageManager.GetTextValue("Ingame.Sure");
        INGAME_RESET_BONUS = thisLanguageManager.GetTextValue("Ingame.ResetBonus");
        INGAME_ARE_YOU_SURE = thisLanguageManager.GetTextValue("Ingame.AreYouSure");
        INGAME_ARE_YOU_SURE_TO_RESET = thisLanguageManager.GetTextValue("Ingame.AreYouSureToReset");
        INGAME_GIVE_ME_BONUS = thisLanguageManager.GetTextValue("Ingame.GiveMeBonus");
        INGAME_RESEARCH_POINTS = thisLanguageManager.GetTextValue("Ingame.ResearchPoints");
        INGAME_MONEY = thisLanguageManager.GetTextValue("Ingame.Money");
        INGAME_DRIVE = thisLanguageManager.GetTextValue("Ingame.Drive");

        HELPUI_RESEARCH_POINTS = thisLanguageManager.GetTextValue("HelpUI.ResearchPoints");
        HELPUI_MONEY = thisLanguageManager.GetTextValue("HelpUI.Money");
        HELPUI_GARAGE = thisLanguageManager.GetTextValue("HelpUI.Garage");
        HELPUI_WIND_TUNNEL = thisLanguageManager.GetTextValue("HelpUI.WindTunnel");
        HELPUI_OFFICE = thisLanguageManager.GetTextValue("HelpUI.Office");
        HELPUI_DRIVE = thisLanguageManager.GetTextValue("HelpUI.Drive");

        // MODAL_PANEL_OK is also the text ModalPanelController restores on its OK button whenever
        // the panel closes.
        MODAL_PANEL_OK = thisLanguageManager.GetTextValue("ModalPanel.OK");
        MODAL_PANEL_YES = thisLanguageManager.GetTextValue("ModalPanel.Yes");

        SHOP_PANEL_BUY = thisLanguageManager.GetTextValue("ShopPanel.Buy");
        SHOP_PANEL_GET_MONEY = thisLanguageManager.GetTextValue("ShopPanel.GetMoney");

        // NOTIFY_MIDDLENONE is assigned last, after the Front variants. Its position has no effect
        // on the result.
        NOTIFY_TITLE1 = thisLanguageManager.GetTextValue("Notify.Title1");
        NOTIFY_TITLE2 = thisLanguageManager.GetTextValue("Notify.Title2");
        NOTIFY_TITLE3 = thisLanguageManager.GetTextValue("Notify.Title3");
        NOTIFY_TITLE4 = thisLanguageManager.GetTextValue("Notify.Title4");
        NOTIFY_MIDDLERP = thisLanguageManager.GetTextValue("Notify.MiddleRP");
        NOTIFY_MIDDLEMONEY = thisLanguageManager.GetTextValue("Notify.MiddleMoney");
        NOTIFY_MIDDLERPMONEY = thisLanguageManager.GetTextValue("Notify.MiddleRPMoney");
        NOTIFY_BACK = thisLanguageManager.GetTextValue("Notify.Back");
        NOTIFY_FRONT1 = thisLanguageManager.GetTextValue("Notify.Front1");
        NOTIFY_FRONT2 = thisLanguageManager.GetTextValue("Notify.Front2");
        NOTIFY_FRONT3 = thisLanguageManager.GetTextValue("Notify.Front3");
        NOTIFY_FRONT4 = thisLanguageManager.GetTextValue("Notify.Front4");
        NOTIFY_MIDDLENONE = thisLanguageManager.GetTextValue("Notify.MiddleNone");

        // Each tutorial string is a separate key, so adding a tutorial step needs a field above, a
        // line here and an entry in every language file.
        TUTORIAL_TITLE = thisLanguageManager.GetTextValue("Tutorial.Title");
        TUTORIAL_GREETINGS = thisLanguageManager.GetTextValue("Tutorial.Greetings");
        TUTORIAL_CLICK_GARAGE = thisLanguageManager.GetTextValue("Tutorial.ClickGarage");
        TUTORIAL_CLICK_CAR = thisLanguageManager.GetTextValue("Tutorial.ClickCar");
        TUTORIAL_YOU_EARNED = thisLanguageManager.GetTextValue("Tutorial.YouEarned");
        TUTORIAL_CLICK_TILL_450 = thisLanguageManager.GetTextValue("Tutorial.ClickTill450");
        TUTORIAL_BUY_PART = thisLanguageManager.GetTextValue("Tutorial.BuyPart");
        TUTORIAL_SCROLL_TO_SEE_PARTS = thisLanguageManager.GetTextValue("Tutorial.ScrollToSeeParts");
        TUTORIAL_CLICK_GARAGE_BUTTON = thisLanguageManager.GetTextValue("Tutorial.ClickGarageButton");
        TUTORIAL_GARAGE_DESCRIPTION = thisLanguageManager.GetTextValue("Tutorial.GarageDescription");
        TUTORIAL_LETS_SEE_YOUR_OFFICE = thisLanguageManager.GetTextValue("Tutorial.LetsSeeYourOffice");
        TUTORIAL_OFFICE_DESCRIPTION = thisLanguageManager.GetTextValue("Tutorial.OfficeDescription");
        TUTORIAL_SPONSORS_DESCRIPTION = thisLanguageManager.GetTextValue("Tutorial.SponsorsDescription");
        TUTORIAL_HIRE_DESCRIPTION = thisLanguageManager.GetTextValue("Tutorial.HireDescription");
        TUTORIAL_EXITED_OFFICE = thisLanguageManager.GetTextValue("Tutorial.ExitedOffice");
        TUTORIAL_LETS_SEE_AERO = thisLanguageManager.GetTextValue("Tutorial.LetsSeeAero");
        TUTORIAL_AERO_DESCRIPTION = thisLanguageManager.GetTextValue("Tutorial.AeroDescription");
        TUTORIAL_EXITED_AERO = thisLanguageManager.GetTextValue("Tutorial.ExitedAero");
        TUTORIAL_LETS_SEE_PAINT_AND_DYNO = thisLanguageManager.GetTextValue("Tutorial.LetsSeePaintAndDyno");
        TUTORIAL_PAINT_DESCRIPTION = thisLanguageManager.GetTextValue("Tutorial.PaintDescription");
        TUTORIAL_DYNO_DESCRIPTION = thisLanguageManager.GetTextValue("Tutorial.DynoDescription");
        TUTORIAL_LETS_SEE_SHOP = thisLanguageManager.GetTextValue("Tutorial.LetsSeeShop");
        TUTORIAL_SHOP_DESCRIPTION = thisLanguageManager.GetTextValue("Tutorial.ShopDescription");
        TUTORIAL_EXITED_SHOP = thisLanguageManager.GetTextValue("Tutorial.ExitedShop");
        TUTORIAL_UPGRADE_GARAGE = thisLanguageManager.GetTextValue("Tutorial.UpgradeGarage");
        TUTORIAL_UPGRADE_GARAGE_2 = thisLanguageManager.GetTextValue("Tutorial.UpgradeGarage2");
        TUTORIAL_UPGRADED_GARAGE = thisLanguageManager.GetTextValue("Tutorial.UpgradedGarage");
        TUTORIAL_OFFERED_DRIVE = thisLanguageManager.GetTextValue("Tutorial.OfferedDrive");
        TUTORIAL_CLICKED_DRIVE = thisLanguageManager.GetTextValue("Tutorial.ClickedDrive");
        TUTORIAL_DRIVE_TUTORIAL_1 = thisLanguageManager.GetTextValue("Tutorial.DriveTutorial1");
        TUTORIAL_DRIVE_TUTORIAL_2 = thisLanguageManager.GetTextValue("Tutorial.DriveTutorial2");
        TUTORIAL_DRIVE_ENDED_SUCCESS = thisLanguageManager.GetTextValue("Tutorial.DriveEndedSuccess");
        TUTORIAL_DRIVE_ENDED_NO_SUCCESS = thisLanguageManager.GetTextValue("Tutorial.DriveEndedNoSuccess");
        TUTORIAL_TUTORIAL_ENDED = thisLanguageManager.GetTextValue("Tutorial.TutorialEnded");
        TUTORIAL_LETS_PICK_UP = thisLanguageManager.GetTextValue("Tutorial.LetsPickUp");
    }
}
