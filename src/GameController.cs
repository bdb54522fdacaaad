/*
 * Runs the game's state machine and the drive minigame: charging for a drive, racing, scoring
 * taps, paying out research points and scheduling offers. Setting gameState toggles path objects,
 * UI and camera, and hands CarMoveController its next activePath. CarMoveController in turn sets
 * gameState when a path or the laps end. A drive goes through Drive, camera up, PrepareToRace,
 * DriveToRace, CountdownToRace and Race, then DriveFromRace, where EndDriving scores the run.
 * Coroutines time the drive, rate and reset offers. The pause handler saves, and on resume shows
 * the income earned while away.
 */
using GameAnalyticsSDK;
using System;
using System.Collections;
using UnityEngine;

public class GameController : MonoBehaviour
{
    private static GameController _instance;

    /// <summary>
    /// Delay range in seconds for the rate offer; the actual wait is picked at random between these
    /// two values.
    /// </summary>
    public float minRateOfferWait = 180;
    public float maxRateOfferWait = 360;

    public GameObject racePath;
    public GameObject driveToRacetrackPath;
    public GameObject driveFromRacetrackPath;
    public GameObject driveToPaintPath;
    public GameObject driveFromPaintPath;

    public GameObject driveToDynoPath;
    public GameObject driveFromDynoPath;

    public GameObject raceLights;

    public Vector3 raceCameraPosition;
    public Vector3 raceCameraRotation;

    public GameObject[] rollers;
    public GameObject newRecordText;
    public GameObject everyDayBonus;

    public bool showEveryDayReward;
    public double everyDayBonusReward;
    public GameObject resetBonus;
    public bool showingResetBonus;

    /// <summary>
    /// Number of drives won. Goal, cost and prize all grow exponentially with it.
    /// </summary>
    public int noOfSuccessfulDrives;
    public int noOfDaysInARow;

    /// <summary>
    /// Guards against a building level change starting a second drive-offer wait.
    /// </summary>
    private bool OfferingDrive;

    public bool ratedGame;
    public double currentDriveScore;
    public double currentDrivePrize;
    public float minDriveOfferWait;
    public float maxDriveOfferWait;
    public float driveElapsed;
    public float trackRecord;

    Coroutine lastCoroutine, driveCoroutine;
    DateTime prevDate;

    /// <summary>
    /// driving lasts from a paid Drive until EndDriving starts. tapping records a race tap since
    /// the last CheckTaps tick. showedFirstOffer switches DriveOfferWait to the full range.
    /// </summary>
    bool driving, tapping, showedFirstOffer;

    private GameState _gameState;

    public static GameController Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(GameController)) as GameController;
            }

            return _instance;
        }
    }

    /// <summary>
    /// Grows by a factor of 1.88 per won drive: 700,000 at 0 wins, about 1,316,000 at 1.
    /// </summary>
    public double DriveGoal
    {
        get
        {
            return 700000 * System.Math.Pow(1.88f, noOfSuccessfulDrives);
        }
    }

    /// <summary>
    /// Zero when BoughtDriveForFree is set. Otherwise it is 40,000 times 1.87 per win, so 40,000 at
    /// 0 wins and about 74,800 at 1.
    /// </summary>
    public double DriveCost
    {
        get
        {

            if (IAPController.Instance.BoughtDriveForFree)
                return 0;
            else
            {
                return 10000 * 4 * System.Math.Pow(1.87f, noOfSuccessfulDrives);
            }
        }
    }

    /// <summary>
    /// rpps times 60 plus rppt times 300. With rpps 10 and rppt 5 it gives 600 + 1,500 = 2,100.
    /// </summary>
    public double TutorialDrivePrize
    {
        get
        {
            return MoneyController.Instance.rpps * 60 + MoneyController.Instance.rppt * 60 * 5;
        }
    }
    /// <summary>
    /// 2,300,000 at 0 wins, growing by a factor of 1.87 per win.
    /// </summary>
    public double DrivePrize
    {
        get
        {
            return 2300000 * System.Math.Pow(1.87f, noOfSuccessfulDrives);
        }
    }
    /// <summary>
    /// Uses the full min–max range on the first game start or once an offer has been shown.
    /// Otherwise it uses a quarter of the range, so 60–120 becomes 15–30 seconds.
    /// </summary>
    public float DriveOfferWait
    {
        get
        {
            float wait = 1;
            if (StatsController.Instance.Stats.noOfGameStarts == 1 || showedFirstOffer)
                wait = UnityEngine.Random.Range(minDriveOfferWait, maxDriveOfferWait);
            else
                wait = UnityEngine.Random.Range(minDriveOfferWait / 4, maxDriveOfferWait / 4);
            return wait;
        }
    }

    public GameState gameState
    {
        get
        {
            return _gameState;
        }
        // Side effects run only when the value actually changes. They run before _gameState is
        // updated, so any code they call still reads the old state.
        set
        {
            if (_gameState != value)
            {
                switch (value)
                {
                    // Hides every side path; driveToRacetrackPath and racePath are hidden in
                    // StartCountdown and EndDriving instead.
                    case GameState.None:
                        driveToPaintPath.SetActive(false);
                        driveFromPaintPath.SetActive(false);
                        driveToDynoPath.SetActive(false);
                        driveFromDynoPath.SetActive(false);
                        driveFromRacetrackPath.SetActive(false);
                        break;
                    case GameState.DriveToRace:
                        UIController.Instance.DrivePanelSetActive(true);
                        UIController.Instance.SlideAdOffer(false);
                        UIController.Instance.SlideBuyOffer(false);
                        CameraMoveController.Instance.SetDriveCamera(true);
                        AnimationController.Instance.SetTimeTextAnimationValues(false, false);
                        AnimationController.Instance.SetProgressPanelAnimationValue(false);
                        AnimationController.Instance.HideTopPanel(true);
                        driveToRacetrackPath.SetActive(true);
                        CarMoveController.Instance.activePath = ActivePath.DriveToRacetrackPath;
                        break;
                    case GameState.CountdownToRace:
                        // During the tutorial's OfferedDrive step, the countdown waits until the
                        // tutorial reaches InfoPanelDisplayed.
                        if (TutorialController.Instance.showTutorial && TutorialController.Instance.currentStep == TutorialSteps.OfferedDrive)
                        {
                            StartCoroutine(WaitForTutorialToEnd());
                        }
                        else
                        {
                            StartCountdown();
                        }
                        break;
                    case GameState.Race:
                        CameraMoveController.Instance.canMove = false;
                        AnimationController.Instance.SetBonusAnimationValue(false, false);
                        AnimationController.Instance.SetTimeTextAnimationValues(false, true);
                        // CheckTaps keeps running while driving is true.
                        StartCoroutine(CheckTaps());
                        racePath.SetActive(true);
                        CarMoveController.Instance.activePath = ActivePath.RacePath;
                        StartTimer();
                        break;
                    case GameState.DriveFromRace:
                        // Ending runs as a coroutine so that score and prize can animate over
                        // several seconds.
                        StartCoroutine(EndDriving());
                        break;
                    case GameState.DriveToPaint:
                        driveFromPaintPath.SetActive(false);
                        driveToDynoPath.SetActive(false);
                        driveFromDynoPath.SetActive(false);
                        driveToPaintPath.SetActive(true);
                        CarMoveController.Instance.activePath = ActivePath.DriveToPaintPath;
                        break;
                    case GameState.DriveFromPaint:
                        driveToPaintPath.SetActive(false);
                        driveToDynoPath.SetActive(false);
                        driveFromDynoPath.SetActive(false);
                        driveFromPaintPath.SetActive(true);
                        CarMoveController.Instance.activePath = ActivePath.DriveFromPaintPath;
                        break;
                    case GameState.DriveToDyno:
                        driveFromDynoPath.SetActive(false);
                        driveToPaintPath.SetActive(false);
                        driveFromPaintPath.SetActive(false);
                        driveToDynoPath.SetActive(true);
                        CarMoveController.Instance.activePath = ActivePath.DriveToDynoPath;
                        break;
                    case GameState.DriveFromDyno:
                        driveToDynoPath.SetActive(false);
                        driveToPaintPath.SetActive(false);
                        driveFromPaintPath.SetActive(false);
                        driveFromDynoPath.SetActive(true);
                        CarMoveController.Instance.activePath = ActivePath.DriveFromDynoPath;
                        break;
                    default:
                        break;
                }
                _gameState = value;
            }
        }
    }

    /// <summary>
    /// Sends the car back and settles the run. A score above DriveGoal wins: the score is capped at
    /// the goal, and outside the tutorial's DriveEnded step noOfSuccessfulDrives rises, which
    /// raises the next goal, cost and prize. Over two seconds the score counts down to 0 and, on a
    /// win, the prize counts up. Both are then set exactly to remove frame drift. A failed run
    /// never raises currentDrivePrize here.
    /// </summary>
    IEnumerator EndDriving()
    {
        driving = false;

        UIController.Instance.DrivingHandsSetActive(false);

        if (IAPController.Instance.ShowingBuyOffer)
        {
            UIController.Instance.SlideBuyOffer(true);
        }

        CameraMoveController.Instance.SetDriveCamera(false);
        AnimationController.Instance.SetTimeTextAnimationValues(false, false);
        AnimationController.Instance.SetBonusAnimationValue(true, false);
        racePath.SetActive(false);
        driveFromRacetrackPath.SetActive(true);
        CarMoveController.Instance.activePath = ActivePath.DriveFromRacePath;

        yield return new WaitForSeconds(1);
        float waitTime = 2;
        float currTime = 0;
        bool success = false;
        // The tutorial prize applies only during the DriveEnded step.
        double prize = TutorialController.Instance.showTutorial && TutorialController.Instance.currentStep == TutorialSteps.DriveEnded ? TutorialDrivePrize : DrivePrize;
        if (currentDriveScore > DriveGoal)
        {
            success = true;
            AnimationController.Instance.SetScoreTextAnimationValues(false, true);
            currentDriveScore = DriveGoal;
            if (!TutorialController.Instance.showTutorial || TutorialController.Instance.currentStep != TutorialSteps.DriveEnded)
            {
                noOfSuccessfulDrives++;
            }
            else
            {
                TutorialController.Instance.driveSucceeded = success;
            }
        }
        else
        {
            AnimationController.Instance.SetScoreTextAnimationValues(false, false);
        }
        if (TutorialController.Instance.showTutorial && TutorialController.Instance.currentStep == TutorialSteps.Drive)
        {
            TutorialController.Instance.stepDone = true;
        }
        double startScore = currentDriveScore;
        while (waitTime > currTime)
        {
            // Each frame removes dt/2 of the starting score; at 60 fps that is 1/120 of it per
            // frame.
            currentDriveScore -= Time.deltaTime / waitTime * startScore;
            if (success)
            {
                currentDrivePrize += Time.deltaTime / waitTime * prize;
            }
            currTime += Time.deltaTime;
            yield return null;
        }
        currentDriveScore = 0;
        if (success)
        {
            currentDrivePrize = prize;
        }
        AnimationController.Instance.SetScoreTextAnimationValues(false, false);
        AnimationController.Instance.SetProgressPanelAnimationValue(true);
        AnimationController.Instance.HideTopPanel(false);
        yield return new WaitForSeconds(2);
        AnimationController.Instance.SetScoreTextAnimationValues(true, false);
        yield return new WaitForSeconds(0.5f);

        if (AdController.Instance.showingAdOffer)
        {
            UIController.Instance.SlideAdOffer(true);
        }
        UIController.Instance.FlashResearchPointsText();
        MoneyController.Instance.researchPoints += currentDrivePrize;
        StatsController.Instance.Stats.RPEarnedFromDriving += currentDrivePrize;
        if (success)
        {
            // The analytics call takes a float, so a prize beyond float range is clamped.
            float gain = currentDrivePrize > Single.MaxValue ? float.MaxValue : (float)currentDrivePrize;
            PluginsController.Instance.RegisterCurrencyEvent(GAResourceFlowType.Source, "RP", gain, "ingame", "drive");

        }
        yield return new WaitForSeconds(2.5f);
        AnimationController.Instance.SetTimeTextAnimationValues(true, false);
        yield return new WaitForSeconds(1);
        newRecordText.SetActive(false);

        // Cleared for the next drive; driveElapsed also feeds the next record check in StopTimer.
        currentDrivePrize = 0;
        driveElapsed = 0;
        UIController.Instance.DrivePanelSetActive(false);
    }

    /// <summary>
    /// Adds up race time every frame until StopTimer stops it.
    /// </summary>
    IEnumerator Timer()
    {
        while (true)
        {
            driveElapsed += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Waits the random delay, then keeps waiting until the game is in state None and the tutorial
    /// allows driving, then shows the offer. driveCoroutine is cleared afterwards.
    /// </summary>
    IEnumerator WaitForDriveOffer()
    {
        yield return new WaitForSeconds(DriveOfferWait);
        while (gameState != GameState.None || !TutorialController.Instance.canDrive)
        {
            yield return null;
        }
        showedFirstOffer = true;
        UIController.Instance.SlideDriveOffer();
        driveCoroutine = null;
    }

    /// <summary>
    /// Once a second, shows the tap hint if no tap came in that second and the goal is not yet
    /// reached. It then clears the tap flag for the next second.
    /// </summary>
    IEnumerator CheckTaps()
    {
        while (driving)
        {
            if (!tapping && currentDriveScore < DriveGoal)
            {
                UIController.Instance.DrivingHandsSetActive(true);
            }
            else
            {
                UIController.Instance.DrivingHandsSetActive(false);
            }
            tapping = false;
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Waits until the camera allows movement and the car has finished getting back, then starts
    /// the drive to the track.
    /// </summary>
    IEnumerator PrepareToRace()
    {
        Debug.Log(string.Format("canMove = {0}", CameraMoveController.Instance.canMove));

        while (!CameraMoveController.Instance.canMove)
        {
            yield return null;
        }
        Debug.Log(string.Format("gettingBack = {0}", CarMoveController.Instance.gettingBack));
        while (CarMoveController.Instance.gettingBack)
        {
            yield return null;
        }
        gameState = GameState.DriveToRace;
    }

    /// <summary>
    /// Skips the offer if the game is already rated. Otherwise it waits a random delay, then waits
    /// until total RP earned reaches 10 million.
    /// </summary>
    IEnumerator OfferRateGame()
    {
        if (ratedGame)
        {
            yield return null;
        }
        else
        {
            float wait = UnityEngine.Random.Range(minRateOfferWait, maxRateOfferWait);
            yield return new WaitForSeconds(wait);
            while (StatsController.Instance.Stats.totalRPEarned < 1e7)
            {
                yield return null;
            }
            UIController.Instance.SlideRateOffer();
        }
    }

    /// <summary>
    /// Relies on the order of TutorialSteps: the countdown starts at any step from
    /// InfoPanelDisplayed on, or when the tutorial is off.
    /// </summary>
    IEnumerator WaitForTutorialToEnd()
    {
        while (TutorialController.Instance.showTutorial && TutorialController.Instance.currentStep < TutorialSteps.InfoPanelDisplayed)
        {
            yield return null;
        }
        StartCountdown();
    }

    /// <summary>
    /// Sets showingResetBonus two minutes after this coroutine starts.
    /// </summary>
    IEnumerator ShowResetBonusOffer()
    {
        yield return new WaitForSeconds(2 * 60);
        showingResetBonus = true;
    }

    IEnumerator StartConfirmation()
    {
        yield return new WaitForSeconds(0.2f);
        // Only this action, which calls ResetGame, performs the reset; the empty delegate does
        // nothing.
        UnityEngine.Events.UnityAction action = delegate { ResetGame(); };
        ModalPanelController.Instance.Choice(LanguageController.Instance.INGAME_ARE_YOU_SURE, LanguageController.Instance.INGAME_ARE_YOU_SURE_TO_RESET, null, delegate { }, action, 0, 0, LanguageController.Instance.INGAME_GIVE_ME_BONUS, -1, null, 0.99f);
    }

    /// <summary>
    /// Subscribes to camera, touch and building events. The other controllers' Instance getters
    /// must be able to find them in the scene.
    /// </summary>
    private void Awake()
    {
        CameraMoveController.Instance.OnCameraUp += OnCameraUp;
        TouchControl.Instance.OnTouch += OnTouch;
        Building.OnBuildingLevelChanged += OnBuildingLevelChanged;
    }

    private void Start()
    {
        // Loading runs before the reward and offer checks below.
        SaveController.Instance.Load();
        if (showEveryDayReward) SetEveryDayReward();
        // Checking driveCoroutine for null keeps a second wait from starting. OfferingDrive then
        // stops OnBuildingLevelChanged from starting another one.
        if (StateController.Instance.HaveTwoCars && driveCoroutine == null)
        {
            OfferingDrive = true;
            driveCoroutine = StartCoroutine(WaitForDriveOffer());
        }
        StartCoroutine(OfferRateGame());
    }

    /// <summary>
    /// Hides the approach path, freezes the camera and turns on raceLights.
    /// </summary>
    void StartCountdown()
    {
        CameraMoveController.Instance.canMove = false;
        driveToRacetrackPath.SetActive(false);
        raceLights.SetActive(true);
    }

    /// <summary>
    /// Raising the Office level while two cars are owned starts the first drive-offer wait if none
    /// is running.
    /// </summary>
    void OnBuildingLevelChanged(Buildings building)
    {
        if (!OfferingDrive && building == Buildings.Office && StateController.Instance.HaveTwoCars)
        {
            OfferingDrive = true;
            driveCoroutine = StartCoroutine(WaitForDriveOffer());
        }
    }

    private void OnTouch(GameObject g, Vector2 coordinates)
    {
        if (gameState == GameState.Race)
        {
            // Each race tap adds the larger of rpps/4 and rppt; rpps 100 and rppt 20 give 25. In
            // the tutorial Drive step, a tap adds DriveGoal/200 instead, which is 3,500 at 0 wins.
            double RPMod = (MoneyController.Instance.rpps / 4 > MoneyController.Instance.rppt) ? (MoneyController.Instance.rpps / 4) : MoneyController.Instance.rppt;
            if (TutorialController.Instance.showTutorial && TutorialController.Instance.currentStep == TutorialSteps.Drive)
                RPMod = DriveGoal / 200;
            UIController.Instance.FlashProgressBarFill();
            currentDriveScore += RPMod;
            tapping = true;
        }
    }

    private void Update()
    {
        if (gameState == GameState.Race)
        {
            // During the race the score also grows by rpps per second. In the tutorial Drive step
            // it gains DriveGoal/50 per second on top (14,000 at 0 wins), so 50 seconds alone
            // reach the goal.
            currentDriveScore += MoneyController.Instance.rpps * Time.deltaTime;
            if (TutorialController.Instance.showTutorial && TutorialController.Instance.currentStep == TutorialSteps.Drive)
                currentDriveScore += (DriveGoal / 50) * Time.deltaTime;
        }
    }

    /// <summary>
    /// The camera reaching its upper position continues a pending Drive.
    /// </summary>
    private void OnCameraUp()
    {
        if (driving)
        {
            StartCoroutine(PrepareToRace());
        }
    }

    /// <summary>
    /// The money check is skipped in the tutorial OfferedDrive step, where the drive is also free.
    /// With the camera down, the camera goes up first and OnCameraUp starts PrepareToRace. With the
    /// camera already up, PrepareToRace starts right away.
    /// </summary>
    public void Drive()
    {
        if (MoneyController.Instance.money >= DriveCost || (TutorialController.Instance.showTutorial && TutorialController.Instance.currentStep == TutorialSteps.OfferedDrive))
        {
            if (!TutorialController.Instance.showTutorial || TutorialController.Instance.currentStep != TutorialSteps.OfferedDrive)
            {
                // The cost is clamped to float range for the analytics call.
                float analyticsCost = DriveCost > Single.MaxValue ? float.MaxValue : (float)DriveCost;


                PluginsController.Instance.RegisterCurrencyEvent(GAResourceFlowType.Sink, "Money", analyticsCost, "ingame", "drive");
                MoneyController.Instance.money -= DriveCost;
                StatsController.Instance.Stats.moneySpentOnDriving += DriveCost;
            }

            driving = true;
            if (!CameraMoveController.Instance.IsCameraUp)
            {
                CameraMoveController.Instance.ResetPosition();
                CameraMoveController.Instance.GoUp();
            }
            else
            {
                CameraMoveController.Instance.GoToStartPosition();
                StartCoroutine(PrepareToRace());
            }
        }
    }

    /// <summary>
    /// Turns each roller by s*dt/4*180 degrees; s 100 at dt 0.02 gives 90 degrees.
    /// </summary>
    public void SpinRollers(float s)
    {
        int d = 4;
        Vector3 rot = new Vector3(s * Time.deltaTime / d * 180, 0.0f, 0.0f);
        foreach (GameObject roller in rollers)
        {
            roller.transform.Rotate(rot);
        }
    }


    void StartTimer()
    {
        lastCoroutine = StartCoroutine(Timer());
    }

    /// <summary>
    /// A time below trackRecord becomes the new record: it is reported and newRecordText is shown,
    /// which EndDriving later hides.
    /// </summary>
    public void StopTimer()
    {
        if (driveElapsed < trackRecord)
        {
            trackRecord = driveElapsed;
            GameServicesController.Instance.ReportTimeScore();
            newRecordText.SetActive(true);
        }
        if (lastCoroutine != null)
        {
            StopCoroutine(lastCoroutine);
        }
    }

    public void StartNewDriveWait()
    {
        driveCoroutine = StartCoroutine(WaitForDriveOffer());
    }

    /// <summary>
    /// Adds a day to the streak. The reward is a random integer from 250 to 299, times the days in
    /// a row, times rpps, with a floor of 1,000,000. Example: 260, 2 days and rpps 1,000 give
    /// 520,000, which is raised to 1,000,000.
    /// </summary>
    public void SetEveryDayReward()
    {
        noOfDaysInARow++;
        everyDayBonusReward = UnityEngine.Random.Range(250, 300) * (noOfDaysInARow) * MoneyController.Instance.rpps;
        if (everyDayBonusReward < 1000000)
        {
            everyDayBonusReward = 1000000;
        }
        everyDayBonus.SetActive(true);
    }

    /// <summary>
    /// Saves, then stamps prevDate so that a resume can compute income for the time away.
    /// </summary>
    public void DoEndStuff()
    {
        SaveController.Instance.Save(false);
        prevDate = System.DateTime.Now;
    }

    /// <summary>
    /// Returns the run counters and offer flags to a new-game state. Setting showedFirstOffer to
    /// true makes later offer waits use the full range.
    /// </summary>
    void Reset()
    {
        showEveryDayReward = false;
        everyDayBonusReward = 0;
        showingResetBonus = false;
        noOfSuccessfulDrives = 0;
        noOfDaysInARow = 1;
        OfferingDrive = false;
        showedFirstOffer = true;
        gameState = GameState.None;
    }

    public void ConfirmReset()
    {
        StartCoroutine(StartConfirmation());
    }

    /// <summary>
    /// Stops the coroutines of this controller and of the ad and purchase controllers first, so
    /// pending offers, timers or drive endings cannot fire after the reset.
    /// </summary>
    public void ResetGame()
    {
        StopAllCoroutines();
        AdController.Instance.StopAllCoroutines();
        IAPController.Instance.StopAllCoroutines();
        AdController.Instance.ResetGame();
        Reset();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            DoEndStuff();
        }
        else
        {
            if (!AdController.Instance.showingAd)
            {
                // A default DateTime has year 1, so this check skips resumes with no stamp from
                // DoEndStuff. The income covers the time from prevDate to now, using rpps and mps
                // with the office bonus.
                if (prevDate.Year >= 2016 && System.DateTime.Now > prevDate)
                {
                    UIController.Instance.ShowEarnedPoints(MoneyController.Instance.CalculateIncome(prevDate, MoneyController.Instance.rpps, StateController.Instance.Office.CurrentBonus), MoneyController.Instance.CalculateIncome(prevDate, MoneyController.Instance.mps, StateController.Instance.Office.CurrentBonus), false);
                    StatsController.Instance.AddIncomeWhileGone(prevDate);
                }
            }
        }
    }
}
