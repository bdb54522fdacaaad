/*
 * Every frame it rewrites all balance, rate and drive labels from the MoneyController and
 * GameController singletons, with unit words from LanguageController, so a value changed anywhere
 * shows by the next frame. Paint cost labels are filled once at start. The panel and offer methods
 * only switch objects on or off, and flashes run as coroutines on this component. ShowEarnedPoints
 * changes the balances itself before it opens the modal panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows and hides the game's panels and offers and keeps the balance, rate and drive texts up to
/// date.
/// </summary>
public class UIController : MonoBehaviour
{
    private static UIController _instance;

    public static UIController Instance
    {
        get
        {
            // The bool test uses Unity's Object check, so a destroyed instance counts as missing
            // and the scene is searched again; with none in the scene, Instance is null.
            if (!_instance) _instance = FindObjectOfType<UIController>();
            return _instance;
        }
    }

    public Text researchPointsText;
    public Text moneyText;
    public Text rppsText;
    public Text rpptText;
    public Text mpsText;
    public Text driveCostText;
    public Text driveScoreText;
    public Text drivePrizeText;
    public Text driveTimeText;
    public Text trackRecordText;

    public GameObject DrivePanel;
    public GameObject DrivingHands;
    public GameObject DriveOfferPanel;
    public GameObject AdOffer;
    public GameObject BuyOffer;
    public GameObject RateOffer;
    public GameObject ResearchPointsFlash;
    public GameObject ProgressBarFlash;
    public float flashTime = 0.2f;

    /// <summary>
    /// Paired with paintCostTexts by index. A cost array shorter than the text array makes
    /// FillPaintCosts throw: with 3 texts and 2 costs, it fails at index 2. Extra costs are never
    /// shown.
    /// </summary>
    public double[] paintCosts;
    public Text[] paintCostTexts;

    void Start()
    {
        FillPaintCosts();
    }

    void Update()
    {
        UpdateEverything();
    }

    public void UpdateEverything()
    {
        researchPointsText.text = MoneyController.Instance.researchPoints.ToGoodString();
        moneyText.text = MoneyController.Instance.money.ToGoodString();
        rppsText.text = MoneyController.Instance.rpps.ToGoodString() + " " + LanguageController.Instance.UPGRADEPANELS_PER_SEC;
        rpptText.text = MoneyController.Instance.rppt.ToGoodString() + " " + LanguageController.Instance.UPGRADEPANELS_PER_TAP;
        mpsText.text = MoneyController.Instance.mps.ToGoodString() + " " + LanguageController.Instance.UPGRADEPANELS_PER_SEC;
        driveCostText.text = GameController.Instance.DriveCost.ToGoodString();
        driveScoreText.text = GameController.Instance.currentDriveScore.ToGoodString() + " / " + GameController.Instance.DriveGoal.ToGoodString();
        drivePrizeText.text = GameController.Instance.currentDrivePrize.ToGoodString();
        // Two decimals in the current culture, so 12.3456 shows as 12.35.
        driveTimeText.text = GameController.Instance.driveElapsed.ToString("0.00");
        trackRecordText.text = GameController.Instance.trackRecord.ToString("0.00");
    }

    public void FillPaintCosts()
    {
        for (int i = 0; i < paintCostTexts.Length; i++)
        {
            paintCostTexts[i].text = paintCosts[i].ToGoodString();
        }
    }

    public void DrivePanelSetActive(bool active)
    {
        DrivePanel.SetActive(active);
    }

    public void DrivingHandsSetActive(bool active)
    {
        DrivingHands.SetActive(active);
    }

    public void SlideAdOffer(bool show)
    {
        AdOffer.SetActive(show);
    }

    public void SlideBuyOffer(bool show)
    {
        BuyOffer.SetActive(show);
    }

    /// <summary>
    /// Only shows the panel; no method in this class hides it again.
    /// </summary>
    public void SlideDriveOffer()
    {
        DriveOfferPanel.SetActive(true);
    }

    public void SlideRateOffer()
    {
        RateOffer.SetActive(true);
    }

    public void FlashResearchPointsText()
    {
        StartCoroutine(Flash(ResearchPointsFlash));
    }

    public void FlashProgressBarFill()
    {
        StartCoroutine(Flash(ProgressBarFlash));
    }

    /// <summary>
    /// Each call starts its own coroutine, so overlapping flashes share one object: calls at 0 s
    /// and 0.1 s with the default 0.2 s turn it off at 0.2 s, not 0.3 s. WaitForSeconds uses scaled
    /// time.
    /// </summary>
    IEnumerator Flash(GameObject flash)
    {
        flash.SetActive(true);
        yield return new WaitForSeconds(flashTime);
        flash.SetActive(false);
    }

    /// <summary>
    /// Credits the research points and money earned while away and, when there are any, tells the
    /// player in the modal panel.
    /// </summary>
    public void ShowEarnedPoints(double rp, double money, bool fromAd)
    {
        MoneyController.Instance.researchPoints += rp;
        MoneyController.Instance.money += money;
        // The credits happen first, whatever their signs. The panel appears only when at least one
        // amount is positive, so 0 research points and 5 money still show it.
        if (rp > 0 || money > 0)
        {
            ModalPanelController.Instance.Choice(LanguageController.Instance.INGAME_WELCOME_BACK, LanguageController.Instance.INGAME_YOU_EARNED_WHILE_GONE, null, null, delegate { }, rp, money);
        }
    }
}
