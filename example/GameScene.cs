/*
 * Builds the whole game scene in code before any frame runs. The constructor creates each
 * controller and object, sets their inspector fields, and hooks buttons to controller methods.
 * Start then starts the scene and runs one frame. Static helpers make named objects, mesh models,
 * texts, Bezier path points and trigger zones. The instance helpers Panel, Offer and MakeButton
 * also record what they create in Panels and Buttons, keyed by name. Program builds one instance,
 * calls Start, and then clicks buttons by name, reports which panels are shown, and sets
 * ShadowsToggle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene as the Unity scene holds it: every controller on its object with its
/// inspector values, the car with its collider, wheels and models, the seven paths as Bezier points
/// with acceleration zones along them, the race lights, the buildings, and the UI with its buttons
/// wired as their OnClick would be. The start and the tests both use it.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Created only after PlayerPrefs.Path is set. Start and Program's commands run frames through
    /// it.
    /// </summary>
    public readonly Scene Scene;
    /// <summary>
    /// Filled by MakeButton under the name given there, and a repeated name replaces the earlier
    /// button. Program's click command looks buttons up by this name.
    /// </summary>
    public readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>();
    /// <summary>
    /// Filled by Panel and Offer. Program reports each of these objects when its shown state
    /// changes, so objects made with Make alone, such as the two flashes, are never reported.
    /// </summary>
    public readonly Dictionary<string, GameObject> Panels = new Dictionary<string, GameObject>();
    /// <summary>
    /// Kept so Program's toggle command can set it and run a frame.
    /// </summary>
    public readonly Toggle ShadowsToggle;
    public readonly GameObject Car;

    public GameScene(string prefsPath)
    {
        // Set before the Scene and every controller exist, so any save read during start-up comes
        // from prefsPath. Program passes its first argument here, or PlayerPrefs.json.
        PlayerPrefs.Path = prefsPath;
        Scene = new Scene();

        // GameController comes first: its Start loads the save before the other controllers start.
        GameObject controllers = new GameObject("Controllers");
        GameController game = controllers.AddComponent<GameController>();
        game.minDriveOfferWait = 60;
        game.maxDriveOfferWait = 120;
        SaveController save = controllers.AddComponent<SaveController>();
        save.defaultPaint = 1;
        controllers.AddComponent<StateController>();
        controllers.AddComponent<MoneyController>();
        controllers.AddComponent<StatsController>();
        controllers.AddComponent<TutorialController>();
        controllers.AddComponent<PluginsController>();
        controllers.AddComponent<PurchaserController>();
        controllers.AddComponent<AdController>();
        GameServicesController services = controllers.AddComponent<GameServicesController>();
        controllers.AddComponent<SoundsController>();
        controllers.AddComponent<SteamClickHandle>();
        controllers.AddComponent<TouchControl>();
        controllers.AddComponent<LanguageController>().defaultLanguage = "en";
        GraphicsController graphics = controllers.AddComponent<GraphicsController>();
        graphics.limitFPS = true;
        graphics.FPSlimit = 60;
        ParticlesController particles = controllers.AddComponent<ParticlesController>();
        // Each particle system gets its own root object rather than being a child of the car or of
        // Controllers.
        particles.carAccelerationParticles = Make("Car Acceleration Particles").AddComponent<ParticleSystem>();
        particles.exhaustAccelerationParticles = Make("Exhaust Particles").AddComponent<ParticleSystem>();
        particles.leftCorneringParticles = Make("Left Cornering Particles").AddComponent<ParticleSystem>();
        particles.rightCorneringParticles = Make("Right Cornering Particles").AddComponent<ParticleSystem>();

        // The camera looks down at the car, which sits at the screen's centre.
        GameObject cameraObject = Make("Main Camera");
        // From (0, 450, -500) toward the origin, the camera looks down at about 42 degrees, which
        // is atan(450 / 500).
        cameraObject.transform.position = new Vector3(0, 450, -500);
        cameraObject.transform.LookAt(Vector3.zero);
        cameraObject.AddComponent<Camera>();
        CameraMoveController cameraMove = cameraObject.AddComponent<CameraMoveController>();
        cameraMove.swipeSpeed = -1;
        // Each bounds pair lists the lower value first, and the start position (0, 450, -500) lies
        // inside all three ranges.
        cameraMove.boundsX = new float[] { -800, 800 };
        cameraMove.boundsY = new float[] { 200, 900 };
        cameraMove.boundsZ = new float[] { -1200, 600 };
        cameraMove.cameraLookSmoothing = 5;
        cameraMove.cameraFollowSmoothing = 2;
        // The garage, office, aero, paint, dyno and shop buttons near the end of the constructor
        // call the matching Set...CameraPosition methods for these presets.
        cameraMove.garageCameraPosition = new Vector3(0, 150, -250);
        cameraMove.officeCameraPosition = new Vector3(-400, 200, -300);
        cameraMove.aeroCameraPosition = new Vector3(400, 200, -300);
        cameraMove.paintCameraPosition = new Vector3(-300, 150, 50);
        cameraMove.dynoCameraPosition = new Vector3(300, 150, -550);
        cameraMove.shopCameraPosition = new Vector3(0, 200, 300);

        Car = Make("Car");
        Car.transform.eulerAngles = new Vector3(0, 180, 0);
        // With centre y 6 and height 12, the box runs from y = 0 to y = 12, 24 across and 50 along
        // z. So it rests on the ground plane the paths lie in, where every path point has y = 0.
        BoxCollider carCollider = Car.AddComponent<BoxCollider>();
        carCollider.center = new Vector3(0, 6, 0);
        carCollider.size = new Vector3(24, 12, 50);
        CarMoveController carMove = Car.AddComponent<CarMoveController>();
        carMove.curvePointCount = 10;
        carMove.resolution = 10;
        carMove.maxSpeed = 800;
        carMove.maxAcceleration = 8;
        carMove.maxDeceleration = 12;
        carMove.rotationSpeed = 30;
        carMove.lapsToMake = 3;
        // The four wheels are children of the car, so they move with it; the platform is a root
        // object.
        carMove.FRWheel = Make("Front Right Wheel", Car.transform);
        carMove.FLWheel = Make("Front Left Wheel", Car.transform);
        carMove.RRWheel = Make("Rear Right Wheel", Car.transform);
        carMove.RLWheel = Make("Rear Left Wheel", Car.transform);
        carMove.platform = Make("Platform");

        CarModelController carModels = Car.AddComponent<CarModelController>();
        // The R models hang under Car. The L models hang under Second Car, a separate root object
        // with no controller of its own.
        GameObject secondCar = Make("Second Car");
        carModels.BodyModelR = Model("Body R", Car.transform);
        carModels.FrontRightSuspensionModelR = Model("Front Right Suspension R", Car.transform);
        carModels.FrontLeftSuspensionModelR = Model("Front Left Suspension R", Car.transform);
        carModels.RearRightSuspensionModelR = Model("Rear Right Suspension R", Car.transform);
        carModels.RearLeftSuspensionModelR = Model("Rear Left Suspension R", Car.transform);
        carModels.FrontRightTiresModelR = Model("Front Right Tires R", Car.transform);
        carModels.FrontLeftTiresModelR = Model("Front Left Tires R", Car.transform);
        carModels.RearRightTiresModelR = Model("Rear Right Tires R", Car.transform);
        carModels.RearLeftTiresModelR = Model("Rear Left Tires R", Car.transform);
        carModels.FrontWingModelR = Model("Front Wing R", Car.transform);
        carModels.RearWingModelR = Model("Rear Wing R", Car.transform);
        carModels.FWing1R = Model("Front Wing 1 R", Car.transform);
        carModels.FWing6R = Model("Front Wing 6 R", Car.transform);
        carModels.BodyModelL = Model("Body L", secondCar.transform);
        carModels.FrontRightSuspensionModelL = Model("Front Right Suspension L", secondCar.transform);
        carModels.FrontLeftSuspensionModelL = Model("Front Left Suspension L", secondCar.transform);
        carModels.RearRightSuspensionModelL = Model("Rear Right Suspension L", secondCar.transform);
        carModels.RearLeftSuspensionModelL = Model("Rear Left Suspension L", secondCar.transform);
        carModels.FrontRightTiresModelL = Model("Front Right Tires L", secondCar.transform);
        carModels.FrontLeftTiresModelL = Model("Front Left Tires L", secondCar.transform);
        carModels.RearRightTiresModelL = Model("Rear Right Tires L", secondCar.transform);
        carModels.RearLeftTiresModelL = Model("Rear Left Tires L", secondCar.transform);
        carModels.FrontWingModelL = Model("Front Wing L", secondCar.transform);
        carModels.RearWingModelL = Model("Rear Wing L", secondCar.transform);
        carModels.FWing1L = Model("Front Wing 1 L", secondCar.transform);
        carModels.FWing6L = Model("Front Wing 6 L", secondCar.transform);
        // One garage object has two owners. Its wall and door become
        // CarModelController.GarageParts, and the garage itself becomes
        // BuildingModelController.garageModel below.
        GameObject garage = Model("Garage", null);
        carModels.GarageParts = new GameObject[] { Model("Garage Wall", garage.transform), Model("Garage Door", garage.transform) };
        // Front and rear tires share one camera position and angle, as do front and rear
        // suspension. Only the wing cameras differ, at z -70 for the front and 70 for the rear.
        carModels.FTiresCameraPos = carModels.RTiresCameraPos = new Vector3(60, 20, 0);
        carModels.FTiresCameraRot = carModels.RTiresCameraRot = new Vector3(15, -90, 0);
        carModels.FSusCameraPos = carModels.RSusCameraPos = new Vector3(40, 40, 0);
        carModels.FSusCameraRot = carModels.RSusCameraRot = new Vector3(40, -90, 0);
        carModels.FWingCameraPos = new Vector3(0, 30, -70);
        carModels.RWingCameraPos = new Vector3(0, 30, 70);
        carModels.RWingCameraRot = new Vector3(20, 180, 0);
        carModels.FWingCameraRot = new Vector3(20, 0, 0);
        carModels.AeroCameraPos = new Vector3(0, 120, -120);
        carModels.AeroCameraRot = new Vector3(45, 0, 0);

        BuildingModelController buildings = Make("Buildings").AddComponent<BuildingModelController>();
        buildings.garageModel = garage;
        buildings.officeModel = Model("Office", null);
        buildings.windTunnelModel = Model("Wind Tunnel", null);
        buildings.paintGarageModel = Model("Paint Garage", null);
        buildings.dynoModel = Model("Dyno Garage", null);

        // The paths start at the garage, at the origin; the race is a closed loop run three times.
        // Each path accelerates from its start and brakes before it ends; the race brakes into its
        // two far turns.
        Vector3 raceStart = new Vector3(600, 0, 600);
        // Each Points call makes its own BezierPoint objects. So the paths out to and back from
        // the racetrack are separate point sets, even though one retraces the other's positions.
        carMove.driveToRacetrackPoints = Points("To Racetrack", Vector3.zero, new Vector3(0, 0, 300), new Vector3(300, 0, 600), raceStart);
        // The race list begins and ends at raceStart, so Points treats it as closed. The first and
        // last points both get the handle ((1400, 0, 600) - (400, 0, 900)) / 6, about (166.7, 0,
        // -50).
        carMove.racePoints = Points("Race", raceStart, new Vector3(1400, 0, 600), new Vector3(1600, 0, 900), new Vector3(1400, 0, 1200), new Vector3(600, 0, 1200), new Vector3(400, 0, 900), raceStart);
        carMove.driveFromRacetrackPoints = Points("From Racetrack", raceStart, new Vector3(300, 0, 600), new Vector3(0, 0, 300), Vector3.zero);
        // Paint and dyno use one array for both directions. The same point objects serve going out
        // and coming back, so changing one path changes the other.
        carMove.driveToPaintPoints = carMove.driveFromPaintPoints = Points("Paint", Vector3.zero, new Vector3(-300, 0, 0), new Vector3(-300, 0, 300));
        carMove.driveToDynoPoints = carMove.driveFromDynoPoints = Points("Dyno", Vector3.zero, new Vector3(300, 0, 0), new Vector3(300, 0, -300));
        // The braking zone at (450, 0, 600) is halfway along the last leg, from (300, 0, 600) to
        // raceStart. Its 100-wide trigger covers x 400 to 500, ending 100 short of the race start.
        game.driveToRacetrackPath = Path("To Racetrack Path", Vector3.zero, new Vector3(450, 0, 600));
        // Each race brake comes before a far turn: (1400, 0, 600) before (1600, 0, 900), and (600,
        // 0, 1200) before (400, 0, 900).
        game.racePath = Path("Race Path", raceStart, new Vector3(1400, 0, 600), new Vector3(600, 0, 1200));
        // Path only makes its start zone accelerating, so these two are added directly. They sit
        // on the turn points themselves, so along the loop each braking zone is followed by an
        // accelerating one.
        Zone(game.racePath, new Vector3(1600, 0, 900), AccelerationState.Accelerate, 1);
        Zone(game.racePath, new Vector3(400, 0, 900), AccelerationState.Accelerate, 1);
        // Braking at (0, 0, 150) is halfway along the last leg back to the garage.
        game.driveFromRacetrackPath = Path("From Racetrack Path", raceStart, new Vector3(0, 0, 150));
        game.driveToPaintPath = Path("To Paint Path", Vector3.zero, new Vector3(-300, 0, 150));
        // The return from paint starts at the far end of the shared paint points and brakes at
        // (-150, 0, 0), halfway along the leg into the origin. The dyno paths are the paint paths
        // with x and z both negated.
        game.driveFromPaintPath = Path("From Paint Path", new Vector3(-300, 0, 300), new Vector3(-150, 0, 0));
        game.driveToDynoPath = Path("To Dyno Path", Vector3.zero, new Vector3(300, 0, -150));
        game.driveFromDynoPath = Path("From Dyno Path", new Vector3(300, 0, -300), new Vector3(150, 0, 0));
        game.rollers = new GameObject[] { Make("Front Roller"), Make("Rear Roller") };

        // RaceLights is a root object, not under the canvas, and starts hidden. It is still in
        // Panels, so Program reports when it appears.
        game.raceLights = Panel("RaceLights", null, false);
        RaceLightsController lights = game.raceLights.AddComponent<RaceLightsController>();
        // Range(1, 5) gives the numbers 1 through 5, so this makes Light 1 to Light 5, all
        // children of the lights object.
        lights.lights = Enumerable.Range(1, 5).Select(i => Make("Light " + i, game.raceLights.transform)).ToArray();

        Transform canvas = Make("Canvas").transform;
        UIController ui = canvas.gameObject.AddComponent<UIController>();
        ui.researchPointsText = MakeText("Research Points", canvas);
        ui.moneyText = MakeText("Money", canvas);
        ui.rppsText = MakeText("Research Points Per Second", canvas);
        ui.rpptText = MakeText("Research Points Per Tap", canvas);
        ui.mpsText = MakeText("Money Per Second", canvas);
        ui.driveCostText = MakeText("Drive Cost", canvas);
        ui.trackRecordText = MakeText("Track Record", canvas);
        ui.DrivePanel = Panel("DrivePanel", canvas, false);
        ui.driveScoreText = MakeText("Drive Score", ui.DrivePanel.transform);
        ui.drivePrizeText = MakeText("Drive Prize", ui.DrivePanel.transform);
        ui.driveTimeText = MakeText("Drive Time", ui.DrivePanel.transform);
        ui.DrivingHands = Panel("DrivingHands", canvas, false);
        ui.DriveOfferPanel = Panel("DriveOffer", canvas, false);
        ui.AdOffer = Panel("AdOffer", canvas, false);
        ui.BuyOffer = Panel("BuyOffer", canvas, false);
        ui.RateOffer = Panel("RateOffer", canvas, false);
        // The two flashes start inactive but are made with Make, not Panel, so they stay out of
        // Panels.
        ui.ResearchPointsFlash = Make("Research Points Flash", canvas, false);
        ui.ProgressBarFlash = Make("Progress Bar Flash", canvas, false);
        // There is one cost per paint job. The next statement makes one text per cost, so Paint
        // Job 1 Cost pairs with 0 and Paint Job 4 Cost with 1e6.
        ui.paintCosts = new double[] { 0, 5e4, 2.5e5, 1e6 };
        ui.paintCostTexts = ui.paintCosts.Select((cost, i) => MakeText("Paint Job " + (i + 1) + " Cost", canvas)).ToArray();
        game.newRecordText = Panel("NewRecord", canvas, false);
        game.everyDayBonus = Panel("EveryDayBonus", canvas, false);
        // The bonus controller sits on the hidden panel itself, and its collect button calls
        // Collect directly.
        EveryDayBonusController everyDayBonus = game.everyDayBonus.AddComponent<EveryDayBonusController>();
        everyDayBonus.rewardText = MakeText("Every Day Bonus", game.everyDayBonus.transform);
        MakeButton("collect", game.everyDayBonus.transform, everyDayBonus.Collect);
        game.resetBonus = Panel("ResetBonus", canvas, false);

        // Program's click treats any button below an animator whose Hide bool is set as not shown.
        // That rule applies to the buttons placed under the top panel's animator.
        AnimationController animations = canvas.gameObject.AddComponent<AnimationController>();
        animations.timeText = Make("Time Text Animation", canvas).AddComponent<Animator>();
        animations.progressPanel = Make("Progress Panel Animation", canvas).AddComponent<Animator>();
        animations.topPanel = Make("Top Panel Animation", canvas).AddComponent<Animator>();
        animations.bonus = Make("Bonus Animation", canvas).AddComponent<Animator>();
        animations.scoreText = Make("Score Text Animation", canvas).AddComponent<Animator>();
        animations.carUpgradesPanel = Panel("CarUpgradesPanel", canvas, false);

        // The controller's object is active. The ModalPanel under it starts hidden, and that panel
        // is the one registered in Panels.
        ModalPanelController modal = Make("Modal Panel", canvas).AddComponent<ModalPanelController>();
        modal.modalPanelObject = Panel("ModalPanel", modal.transform, false);
        Transform modalObject = modal.modalPanelObject.transform;
        modal.modalPanelContent = Make("Modal Panel Content", modalObject);
        modal.title = MakeText("Modal Title", modalObject);
        modal.question = MakeText("Modal Question", modalObject);
        modal.RPPlace = Make("Modal Research Points", modalObject);
        modal.RPText = MakeText("Modal Research Points Amount", modal.RPPlace.transform);
        modal.MoneyPlace = Make("Modal Money", modalObject);
        modal.MoneyText = MakeText("Modal Money Amount", modal.MoneyPlace.transform);
        // MakeButton skips a null action, so the yes, no, OK and real-money buttons get no
        // listener here. They are still registered by name.
        modal.yesButton = MakeButton("yes", modalObject, null);
        modal.noButtonBackground = Make("Modal No Background", modalObject);
        // The no button sits under its own background object rather than directly under the modal.
        modal.noButton = MakeButton("no", modal.noButtonBackground.transform, null);
        modal.OKButton = MakeButton("ok", modalObject, null);
        modal.OKButtonText = MakeText("Modal OK Label", modal.OKButton.transform);
        modal.OKButtonText.text = "OK";
        modal.realMoneyButton = MakeButton("realMoney", modalObject, null);
        modal.RealMoneyText = MakeText("Modal Real Money Price", modal.realMoneyButton.transform);

        Transform shop = Make("Shop", canvas).transform;
        IAPController iap = shop.gameObject.AddComponent<IAPController>();
        // There are eight prices, one for each offer made below.
        iap.PaintCost = 1.99f;
        iap.DynoCost = 1.99f;
        iap.DynoAndPaintCost = 2.99f;
        iap.DriveForFreeCost = 2.99f;
        iap.EarningsBonusOfferCost = 3.99f;
        iap.MoneyToBuyOfferCost = 0.99f;
        iap.MoneyAndBonusOfferCost = 4.99f;
        iap.UltimateBundleOfferCost = 9.99f;
        iap.RecalculateWait = 10;
        iap.SlideOfferWaitMin = 120;
        iap.SlideOfferWaitMax = 300;
        // Each offer is a panel under Shop with one buy button. The button name is the key Program
        // clicks; for example, buyPaint calls BuyPaintGarage.
        iap.PaintOffer = Offer("PaintOffer", shop, "buyPaint", iap.BuyPaintGarage);
        iap.PaintBuyText = MakeText("Paint Price", iap.PaintOffer.transform);
        iap.DynoOffer = Offer("DynoOffer", shop, "buyDyno", iap.BuyDyno);
        iap.DynoBuyText = MakeText("Dyno Price", iap.DynoOffer.transform);
        iap.DynoAndPaintOffer = Offer("DynoAndPaintOffer", shop, "buyDynoAndPaint", iap.BuyDynoAndPaint);
        iap.DynoAndPaintBuyText = MakeText("Dyno And Paint Price", iap.DynoAndPaintOffer.transform);
        iap.DriveForFreeOffer = Offer("DriveForFreeOffer", shop, "buyDriveForFree", iap.BuyDriveForFree);
        iap.DriveForFreeText = MakeText("Drive For Free Price", iap.DriveForFreeOffer.transform);
        iap.EarningsBonusOffer = Offer("EarningsBonusOffer", shop, "buyBonus", iap.BuyEarningsBonus);
        iap.EarningsBonusOfferText = MakeText("Earnings Bonus Price", iap.EarningsBonusOffer.transform);
        // The money offer is not stored on the IAP controller. Only its transform is kept, to
        // parent its price and amount texts, though it is still in Panels as MoneyOffer.
        Transform moneyOffer = Offer("MoneyOffer", shop, "buyMoney", iap.BuyMoney).transform;
        iap.MoneyToBuyOfferText = MakeText("Money Price", moneyOffer);
        iap.MoneyToBuyOfferAmountText = MakeText("Money Amount", moneyOffer);
        iap.MoneyAndBonusOffer = Offer("MoneyAndBonusOffer", shop, "buyMoneyAndBonus", iap.BuyMoneyAndBonus);
        iap.MoneyAndBonusOfferText = MakeText("Money And Bonus Price", iap.MoneyAndBonusOffer.transform);
        iap.MoneyAndBonusOfferAmountText = MakeText("Money And Bonus Amount", iap.MoneyAndBonusOffer.transform);
        iap.UltimateBundleOffer = Offer("UltimateBundleOffer", shop, "buyEverything", iap.BuyEverything);
        iap.UltimateBundleOfferText = MakeText("Ultimate Bundle Price", iap.UltimateBundleOffer.transform);
        // Two UI panels outside the shop also call into the IAP controller. The buyDriveOffer
        // button calls the same BuyDriveForFree as the shop's buyDriveForFree button.
        MakeButton("buyOffer", ui.BuyOffer.transform, delegate { iap.ShowBuyOffer(); ui.SlideBuyOffer(false); });
        MakeButton("buyDriveOffer", ui.DriveOfferPanel.transform, iap.BuyDriveForFree);
        // Closing the drive offer hides the panel and then calls StartNewDriveWait. Closing the
        // rate offer below only hides its panel.
        MakeButton("closeDriveOffer", ui.DriveOfferPanel.transform, delegate { ui.DriveOfferPanel.SetActive(false); game.StartNewDriveWait(); });
        MakeButton("closeRateOffer", ui.RateOffer.transform, delegate { ui.RateOffer.SetActive(false); });

        // The main screen's buttons sit on the top panel, which slides away during a drive.
        Transform topPanel = animations.topPanel.transform;
        MakeButton("drive", topPanel, game.Drive);
        MakeButton("reset", topPanel, game.ConfirmReset);
        // Achievements and leaderboards sit directly on the canvas, so a Hide on the top panel's
        // animator leaves them clickable.
        MakeButton("achievements", canvas, services.ShowAchievements);
        MakeButton("leaderboards", canvas, services.ShowLeaderboards);
        MakeButton("garage", topPanel, cameraMove.SetGarageCameraPosition);
        MakeButton("office", topPanel, cameraMove.SetOfficeCameraPosition);
        MakeButton("aero", topPanel, cameraMove.SetAeroCameraPosition);
        MakeButton("paint", topPanel, cameraMove.SetPaintCameraPosition);
        MakeButton("dyno", topPanel, cameraMove.SetDynoCameraPosition);
        MakeButton("shop", topPanel, cameraMove.SetShopCameraPosition);
        MakeButton("up", topPanel, cameraMove.GoUp);
        // These four buttons set gameState on GameController directly instead of calling a method.
        MakeButton("toPaint", topPanel, delegate { game.gameState = GameState.DriveToPaint; });
        MakeButton("fromPaint", topPanel, delegate { game.gameState = GameState.DriveFromPaint; });
        MakeButton("toDyno", topPanel, delegate { game.gameState = GameState.DriveToDyno; });
        MakeButton("fromDyno", topPanel, delegate { game.gameState = GameState.DriveFromDyno; });

        ShadowsToggle = Make("Shadows", canvas).AddComponent<Toggle>();
        // The toggle calls ShowShadows with each new value, and it is also handed to
        // GraphicsController as ShadowsOption.
        ShadowsToggle.onValueChanged.AddListener(graphics.ShowShadows);
        graphics.ShadowsOption = ShadowsToggle;
    }

    /// <summary>
    /// Sends Awake to the scene and runs its first frame, in which every component starts.
    /// </summary>
    public void Start()
    {
        // Called once, after the constructor has built every object, so each component exists
        // before Awake is sent. Program prints the first state right after.
        Scene.Start();
        Scene.Step();
    }

    /// <summary>
    /// Every object is made here. A null parent leaves it at the root, and active false creates it
    /// inactive, so its children are not active in the hierarchy either.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Adds both mesh components but assigns no mesh.
    /// </summary>
    static GameObject Model(string name, Transform parent)
    {
        GameObject model = Make(name, parent);
        model.AddComponent<MeshFilter>();
        model.AddComponent<MeshRenderer>();
        return model;
    }

    static Text MakeText(string name, Transform parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// A second panel with the same name replaces the first in Panels, though both objects remain
    /// in the scene.
    /// </summary>
    GameObject Panel(string name, Transform parent, bool active)
    {
        Panels[name] = Make(name, parent, active);
        return Panels[name];
    }

    /// <summary>
    /// A shop offer: its panel and its buy button.
    /// </summary>
    GameObject Offer(string name, Transform shop, string button, UnityAction buy)
    {
        // Offers are created shown, unlike the other panels, so Program's first report lists each
        // as shown.
        GameObject offer = Panel(name, shop, true);
        MakeButton(button, offer.transform, buy);
        return offer;
    }

    Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        // A repeated name replaces the earlier entry, leaving only the newest button clickable by
        // name.
        Buttons[name] = button;
        return button;
    }

    /// <summary>
    /// Bezier points through the positions, each handle a sixth of the way to its neighbours; a
    /// path that ends where it starts gets smooth handles there too.
    /// </summary>
    static BezierPoint[] Points(string name, params Vector3[] positions)
    {
        // A path is closed when its first and last positions are equal, as the race's are. At
        // least two positions are needed, since a single one counts as closed and then reads index
        // -1.
        bool closed = positions[0] == positions[positions.Length - 1];
        BezierPoint[] points = new BezierPoint[positions.Length];
        for (int i = 0; i < positions.Length; i++)
        {
            // An open end has no neighbour on one side, so the point itself is used there. The
            // first Paint point (origin, next (-300, 0, 0)) gets handle2 = (-300, 0, 0) / 6 =
            // (-50, 0, 0).
            Vector3 previous = i > 0 ? positions[i - 1] : closed ? positions[positions.Length - 2] : positions[i];
            Vector3 next = i < positions.Length - 1 ? positions[i + 1] : closed ? positions[1] : positions[i];
            // Points are named name Point 1, name Point 2, and so on, and are made as root
            // objects.
            points[i] = Make(name + " Point " + (i + 1)).AddComponent<BezierPoint>();
            points[i].transform.position = positions[i];
            // handle2 points from the previous neighbour toward the next, and handle1 is its
            // negative, with equal length. For the middle Paint point, ((-300, 0, 300) - (0, 0,
            // 0)) / 6 gives (-50, 0, 50).
            points[i].handle2 = (next - previous) / 6;
            points[i].handle1 = -points[i].handle2;
        }
        return points;
    }

    /// <summary>
    /// A hidden path object: an accelerating zone at its start, then a braking zone at each of the
    /// given places.
    /// </summary>
    static GameObject Path(string name, Vector3 start, params Vector3[] brakes)
    {
        // The path object is created inactive, and its zones are made as its children.
        GameObject path = Make(name, null, false);
        Zone(path, start, AccelerationState.Accelerate, 1);
        foreach (Vector3 brake in brakes)
        {
            // Every braking zone gets multiplier 0.3, while Path's start zone gets 1.
            Zone(path, brake, AccelerationState.Decelerate, 0.3f);
        }
        return path;
    }

    static void Zone(GameObject path, Vector3 position, AccelerationState state, float multiplier)
    {
        // All zones of a path share the name path name + Zone, so they are told apart only by
        // position.
        GameObject zone = Make(path.name + " Zone", path.transform);
        zone.transform.position = position;
        BoxCollider trigger = zone.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        // A zone reaches 50 either side of its point on x and z, and 20 above and below on y.
        trigger.size = new Vector3(100, 40, 100);
        AccelerationZone acceleration = zone.AddComponent<AccelerationZone>();
        acceleration.accelerationState = state;
        acceleration.accelerationMultiplier = multiplier;
    }
}
