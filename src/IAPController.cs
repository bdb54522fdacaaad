/*
 * Tracks which in-app products the player owns, applies their in-game effects, and keeps the shop
 * panels and slide-out offers in step. A purchase starts in a Buy method, which sets buying and
 * hands the product to PurchaserController. The matching Bought method sets one or more Bought
 * properties; their setters apply the effect, such as raising building levels or doubling
 * EarningsBonus, then call Bought. Bought raises OnProductBought, hides the banner ad, refreshes
 * the UI and clears buying two seconds later. Start also runs coroutines that recompute the money
 * pack on a timer and slide in random offers.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class IAPController : MonoBehaviour {
    public float PaintCost;
    public float DynoCost;
    public float DynoAndPaintCost;
    public float DriveForFreeCost;
    public float EarningsBonusOfferCost;
    public float MoneyToBuyOfferCost;
    public float MoneyAndBonusOfferCost;
    public float UltimateBundleOfferCost;
    /// <summary>
    /// Starts at 1 and is set to 2 when the bonus is bought, each time followed by
    /// MoneyController.RecalculateEverything.
    /// </summary>
    public float EarningsBonus = 1f;
    public float RecalculateWait;
    /// <summary>
    /// Bounds in seconds for the random pause between slide-out offers.
    /// </summary>
    public float SlideOfferWaitMin;
    public float SlideOfferWaitMax;
    public Text DynoAndPaintBuyText;
    public Text PaintBuyText;
    public Text DynoBuyText;
    public Text DriveForFreeText;
    public Text EarningsBonusOfferText;
    public Text MoneyToBuyOfferText;
    public Text MoneyToBuyOfferAmountText;
    public Text MoneyAndBonusOfferText;
    public Text MoneyAndBonusOfferAmountText;
    public Text UltimateBundleOfferText;

    private static IAPController _instance;

    public static IAPController Instance {
        get {
            if (!_instance) {
                _instance = FindObjectOfType<IAPController>();
            }
            return _instance;
        }
    }

    private bool _boughtPaintAndDyno;
    private bool _boughtPaint;
    private bool _boughtDyno;
    /// <summary>
    /// True when the dyno was reached through play (dyno level at least 1 and garage at least 50);
    /// it hides the dyno offer just as a paid purchase does.
    /// </summary>
    [HideInInspector] public bool BoughtDynoInGame;
    private bool _boughtDriveForFree;
    private bool _boughtEarningsBonus;
    private bool _boughtMoneyEver;
    private bool _boughtEverythingFlag;
    public GameObject PaintOffer;
    public GameObject DynoOffer;
    public GameObject DynoAndPaintOffer;
    public GameObject DriveForFreeOffer;
    public GameObject EarningsBonusOffer;
    public GameObject MoneyAndBonusOffer;
    public GameObject UltimateBundleOffer;
    /// <summary>
    /// Set by every Buy method and cleared by WaitTwoSeconds two seconds after a purchase effect
    /// runs through Bought.
    /// </summary>
    public bool buying;
    public bool ShowingBuyOffer;
    /// <summary>
    /// Money granted by the money pack, kept at no less than 1e7 by CalculateMoneyToBuy.
    /// </summary>
    public double moneyToBuy;

    /// <summary>
    /// The Bought setters only store false; setting true applies the effect and raises
    /// OnProductBought on every such assignment, not just the first.
    /// </summary>
    public bool BoughtPaintAndDyno {
        get => _boughtPaintAndDyno;
        set {
            _boughtPaintAndDyno = value;
            if (!value) return;

            var office = StateController.Instance.Office;
            // Raises the office to level 55 but never lowers a higher level.
            if (office.Level < 55) {
                office.Level = 55;
            }

            Bought(ProductID.paintAndDyno);
        }
    }

    public bool BoughtPaint {
        get => _boughtPaint;
        set {
            _boughtPaint = value;
            if (!value) return;

            SetGarageLevel50();

            // A paint garage still at level 0 gets level 1; higher levels are left alone.
            if (StateController.Instance.PaintGarage.Level == 0) {
                StateController.Instance.PaintGarage.Level++;
            }

            UIController.Instance.FillPaintCosts();

            Bought(ProductID.paint);
        }
    }

    public bool BoughtDyno {
        get => _boughtDyno;
        set {
            _boughtDyno = value;
            if (!value) return;

            SetGarageLevel50();

            // Same rule as for the paint garage: level 0 becomes 1, and any other level is kept.
            if (StateController.Instance.Dyno.Level == 0) {
                StateController.Instance.Dyno.Level++;
            }

            Bought(ProductID.dyno);
        }
    }

    public bool BoughtDriveForFree {
        get => _boughtDriveForFree;
        set {
            _boughtDriveForFree = value;
            if (!value) return;

            SetGarageLevel50();
            Bought(ProductID.drive);
        }
    }

    public bool BoughtEarningsBonus {
        get => _boughtEarningsBonus;
        set {
            _boughtEarningsBonus = value;

            // The doubled bonus changes earnings, so money values are recalculated before the UI
            // is redrawn.
            if (value) {
                EarningsBonus = 2f;
                MoneyController.Instance.RecalculateEverything();
                UIController.Instance.UpdateEverything();
                Bought(ProductID.bonus);
            }
        }
    }

    public bool BoughtMoneyEver {
        get => _boughtMoneyEver;
        set {
            _boughtMoneyEver = value;

            if (value) {
                Bought(ProductID.money);
            }
        }
    }

    /// <summary>
    /// BoughtPaintAndDyno is not checked here, but BoughtPaintAndDynoGarage also sets BoughtPaint
    /// and BoughtDyno, so that purchase still counts.
    /// </summary>
    public bool BoughtAnything => BoughtPaint || BoughtDyno || BoughtDriveForFree || BoughtEarningsBonus ||
                                  BoughtMoneyEver;

    public bool BoughtEverythingFlag {
        get {
            // Owning paint, dyno, drive and bonus counts as everything even if the flag was never
            // set; a money purchase is not required.
            if (BoughtPaint && BoughtDyno && BoughtDriveForFree && BoughtEarningsBonus) return true;
            return _boughtEverythingFlag;
        }
        set => _boughtEverythingFlag = value;
    }

    public delegate void OnProductBoughtEvent(ProductID product);

    /// <summary>
    /// Static, so subscribers need no instance; it is raised from Bought with the product just
    /// applied.
    /// </summary>
    public static event OnProductBoughtEvent OnProductBought;

    private void Start() {
        BoughtDynoInGame = StateController.Instance.Dyno.Level >= 1 && StateController.Instance.Garage.Level >= 50;

        // Listens for building changes only while the dyno offer can still show, so the offer
        // hides once the player builds the dyno.
        if (!BoughtDyno && !BoughtDynoInGame) Building.OnBuildingLevelChanged += OnBuildingLevelChanged;

        CalculateMoneyToBuy();

        // Prices are formatted into the localized buy label once here; changing a cost field later
        // does not update these texts.
        DynoAndPaintBuyText.text = string.Format(LanguageController.Instance.SHOP_PANEL_BUY, DynoAndPaintCost);
        PaintBuyText.text = string.Format(LanguageController.Instance.SHOP_PANEL_BUY, PaintCost);
        DynoBuyText.text = string.Format(LanguageController.Instance.SHOP_PANEL_BUY, DynoCost);
        DriveForFreeText.text = string.Format(LanguageController.Instance.SHOP_PANEL_BUY, DriveForFreeCost);
        EarningsBonusOfferText.text = string.Format(LanguageController.Instance.SHOP_PANEL_BUY, EarningsBonusOfferCost);
        MoneyToBuyOfferText.text = string.Format(LanguageController.Instance.SHOP_PANEL_BUY, MoneyToBuyOfferCost);
        MoneyAndBonusOfferText.text =
            string.Format(LanguageController.Instance.SHOP_PANEL_BUY, MoneyAndBonusOfferCost);
        UltimateBundleOfferText.text =
            string.Format(LanguageController.Instance.SHOP_PANEL_BUY, UltimateBundleOfferCost);

        UpdateUI();

        StartCoroutine(RecalculateMoneyToBuy());

        // The offer loop is not started once everything is owned.
        if (!BoughtEverythingFlag) StartCoroutine(WaitToSlideOffer());
    }

    private void OnBuildingLevelChanged(Buildings building) {
        // Only Dyno and Unknown events recompute BoughtDynoInGame; other buildings are ignored.
        if (building is Buildings.Dyno or Buildings.Unknown) {
            BoughtDynoInGame = StateController.Instance.Dyno.Level >= 1 && StateController.Instance.Garage.Level >= 50;
            UpdateUI();
        }
    }

    private IEnumerator WaitToSlideOffer() {
        while (true) {
            // Random.Range on floats includes both bounds, so each pause lies between
            // SlideOfferWaitMin and SlideOfferWaitMax seconds.
            yield return new WaitForSeconds(Random.Range(SlideOfferWaitMin, SlideOfferWaitMax));

            if (BoughtEverythingFlag) break;

            // Holds the offer, checking every frame, while the game is driving to, counting down
            // to or running a race, or while the tutorial's canOfferBuy is true.
            while (
                GameController.Instance.gameState is GameState.DriveToRace or GameState.CountdownToRace
                                                  or GameState.Race || TutorialController.Instance.canOfferBuy) {
                yield return null;
            }

            UIController.Instance.SlideBuyOffer(true);
            ShowingBuyOffer = true;
        }
    }

    private IEnumerator RecalculateMoneyToBuy() {
        while (true) {
            yield return new WaitForSeconds(RecalculateWait);

            CalculateMoneyToBuy();
            UpdateUI();
        }
    }

    private IEnumerator WaitTwoSeconds() {
        yield return new WaitForSeconds(2);
        buying = false;
    }

    public void ShowBuyOffer() {
        // Integer Random.Range excludes its upper bound, so offerType is 1 to 4. Owned items
        // redirect the pick: a 4 with paint and dyno owned rerolls among 1 to 3, a 2 with the
        // bonus owned becomes 3, and a 3 with drive owned becomes 1. Example: rolling 2 after
        // buying the bonus shows offer 3.
        int offerType = Random.Range(1, 5);
        string infoText = string.Empty;
        float cost = 1.99f;
        UnityAction action = () => { };

        if (offerType == 4 && BoughtPaintAndDyno) offerType = Random.Range(1, 4);
        if (offerType == 2 && BoughtEarningsBonus) offerType = 3;
        else if (offerType == 3 && BoughtDriveForFree) offerType = 1;


        if (offerType == 1) {
            infoText = string.Format(LanguageController.Instance.INGAME_BUY_OFFER_1,
                Extensions.ToGoodString(moneyToBuy));
            cost = UltimateBundleOfferCost;
            action = BuyEverything;
        }
        else if (offerType == 2) {
            infoText = string.Format(LanguageController.Instance.INGAME_BUY_OFFER_2,
                Extensions.ToGoodString(moneyToBuy));
            cost = MoneyAndBonusOfferCost;
            action = BuyMoneyAndBonus;
        }
        else if (offerType == 3) {
            infoText = LanguageController.Instance.INGAME_BUY_OFFER_3;
            cost = DriveForFreeCost;
            action = BuyDriveForFree;
        }
        else if (offerType == 4) {
            infoText = LanguageController.Instance.INGAME_BUY_OFFER_4;
            cost = DynoAndPaintCost;
            action = BuyDynoAndPaint;
        }

        // Marks the purchase as coming from the slide-out offer; the first callback below sets it
        // back to Shop.
        PluginsController.Instance.CartType = CartType.SlideOutOffer;

        ModalPanelController.Instance.Choice(LanguageController.Instance.INGAME_OFFER_FOR_YOU, infoText,
            null,
            () => {
                PluginsController.Instance.CartType = CartType.Shop;
            },
            action,
            0, 0,
            okText: string.Format(LanguageController.Instance.SHOP_PANEL_BUY, cost)
        );

        // Reset once the modal is opened; WaitToSlideOffer sets it again on the next slide.
        ShowingBuyOffer = false;
    }

    public void CalculateMoneyToBuy() {
        // 86,400 times mps with a floor of 1e7: mps 50 gives 4,320,000, which is raised to
        // 10,000,000, while mps 1,000 gives 86,400,000.
        moneyToBuy = MoneyController.Instance.mps * 86400;
        if (moneyToBuy < 1e07) moneyToBuy = 1e07;
    }

    /// <summary>
    /// Each panel hides once its product is owned. The money-and-bonus pack hides with the bonus,
    /// and the dyno offer also hides when the dyno was built in play.
    /// </summary>
    public void UpdateUI() {
        PaintOffer.SetActive(!BoughtPaint);
        DynoOffer.SetActive(!BoughtDyno && !BoughtDynoInGame);
        DynoAndPaintOffer.SetActive(!BoughtPaintAndDyno);
        DriveForFreeOffer.SetActive(!BoughtDriveForFree);
        EarningsBonusOffer.SetActive(!BoughtEarningsBonus);
        MoneyAndBonusOffer.SetActive(!BoughtEarningsBonus);
        UltimateBundleOffer.SetActive(!BoughtEverythingFlag);

        MoneyToBuyOfferAmountText.text =
            string.Format(LanguageController.Instance.SHOP_PANEL_GET_MONEY, moneyToBuy.ToGoodString());
        MoneyAndBonusOfferAmountText.text =
            string.Format(LanguageController.Instance.SHOP_PANEL_GET_MONEY, moneyToBuy.ToGoodString());
    }

    /// <summary>
    /// Shared tail of every purchase effect; buying stays true until the two-second coroutine
    /// finishes.
    /// </summary>
    private void Bought(ProductID product) {
        OnProductBought?.Invoke(product);

        AdController.Instance.HideBannerAd();
        UpdateUI();
        StartCoroutine(WaitTwoSeconds());
    }

    public void BuyPaintGarage() {
        buying = true;
        PurchaserController.Instance.Buy(ProductID.paint);
    }

    public void BoughtPaintGarage() {
        BoughtPaint = true;
    }

    public void BuyDyno() {
        buying = true;
        PurchaserController.Instance.Buy(ProductID.dyno);
    }

    public void BoughtDynoGarage() {
        BoughtDyno = true;
    }

    public void BuyDynoAndPaint() {
        buying = true;
        PurchaserController.Instance.Buy(ProductID.paintAndDyno);
    }

    /// <summary>
    /// Calls both single setters, so subscribers receive paint, dyno, then paintAndDyno twice: once
    /// from the BoughtPaintAndDyno setter and once from the last line. Models are swapped only when
    /// a level sits exactly at 1, 1 or 55, which is what the setters leave after raising a lower
    /// level; higher levels keep their models.
    /// </summary>
    public void BoughtPaintAndDynoGarage() {
        BoughtPaintGarage();
        BoughtDynoGarage();
        BoughtPaintAndDyno = true;

        if (StateController.Instance.PaintGarage.Level == 1) {
            BuildingModelController.Instance.ChangeModel(StateController.Instance.PaintGarage, 1, true);
        }

        if (StateController.Instance.Dyno.Level == 1) {
            BuildingModelController.Instance.ChangeModel(StateController.Instance.Dyno, 1, true);
        }

        if (StateController.Instance.Office.Level == 55) {
            BuildingModelController.Instance.ChangeModel(StateController.Instance.Office, 55, true);
        }

        Bought(ProductID.paintAndDyno);
    }

    public void BuyDriveForFree() {
        buying = true;
        PurchaserController.Instance.Buy(ProductID.drive);
    }

    public void BoughtDrive() {
        BoughtDriveForFree = true;

        // If the drive offer panel is open, the purchase closes it and starts the drive right
        // away.
        if (UIController.Instance.DriveOfferPanel.activeSelf) {
            UIController.Instance.DriveOfferPanel.SetActive(false);
            GameController.Instance.Drive();
        }
    }

    public void BuyEarningsBonus() {
        buying = true;
        PurchaserController.Instance.Buy(ProductID.bonus);
    }

    public void BoughtBonus() {
        BoughtEarningsBonus = true;
    }

    public void BuyMoney() {
        buying = true;
        PurchaserController.Instance.Buy(ProductID.money);
    }

    public void BoughtMoney() {
        MoneyController.Instance.money += moneyToBuy;
        BoughtMoneyEver = true;
        
        // Casting a double above float.MaxValue to float gives infinity, so the analytics value is
        // clamped first; 1e40 is reported as float.MaxValue.
        float floatValue = moneyToBuy > float.MaxValue ? float.MaxValue : (float)moneyToBuy;
        
        PluginsController.Instance.RegisterCurrencyEvent(GameAnalyticsSDK.GAResourceFlowType.Source, "Money", floatValue, "purchase", "boughtMoney");
    }

    public void BuyMoneyAndBonus() {
        buying = true;
        PurchaserController.Instance.Buy(ProductID.moneyAndBonus);
    }

    public void BoughtMoneyAndBonus() {
        // The bonus is applied and money recalculated before the purchased money is added.
        BoughtBonus();
        BoughtMoney();
    }

    public void BuyEverything() {
        buying = true;
        PurchaserController.Instance.Buy(ProductID.ultimate);
    }

    /// <summary>
    /// Runs the paint-and-dyno, drive and money-and-bonus paths in turn. By the time the flag is
    /// set, BoughtEverythingFlag already reads true, because all four single purchases are owned.
    /// No separate ultimate product event is raised here.
    /// </summary>
    public void BoughtEverything() {
        BoughtPaintAndDynoGarage();
        BoughtDrive();
        BoughtMoneyAndBonus();

        EarningsBonus = 2f;
        MoneyController.Instance.RecalculateEverything();

        BoughtEverythingFlag = true;
    }

    /// <summary>
    /// Raises the garage to at least 50 and swaps its model only when it ends exactly at 50, so a
    /// garage already above 50 keeps its model.
    /// </summary>
    private void SetGarageLevel50() {
        var garage = StateController.Instance.Garage;

        if (garage.Level < 50) {
            garage.Level = 50;
        }

        if (garage.Level == 50) {
            BuildingModelController.Instance.ChangeModel(garage, 50, true);
        }
    }
}
