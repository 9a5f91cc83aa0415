// The game's one scene, built in code as Unity would load it from the scene file: the objects,
// their components and the field values the scene holds. Art is blank placeholder sprites.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each object comes from Go or Add, so its parent, local position, scale and active state are set
/// as it is made. Components that point at each other are linked by setting fields once both ends
/// exist.
/// </summary>
public static class SceneBuilder
{
    public static void Build()
    {
        // Managers; DeviceSupport, AdController, TimerManager, LeaderBoardManager and PurchaseHandler are kept across loads.
        Add<DeviceSupport>("DeviceSupport");
        // AdController, TimerManager and the other managers sit at the root, each on its own
        // object named after its class.
        AdController ads = Add<AdController>("AdController");
        ads.RewardedVideoAdUnit = "RewardedVideo";
        ads.InterstitialAdUnit = "Interstitial";
        Add<TimerManager>("TimerManager");
        AudioManager audio = Add<AudioManager>("AudioManager");
        // The SFX source sits on the AudioManager's own object. CarButtonControl asks for "Button"
        // and "Unlock" by name, and both are among these clips.
        audio.SFXSource = audio.gameObject.AddComponent<AudioSource>();
        audio.SFXClips = new[] { "Button", "DoorOpen", "DoorClose", "MoneyCollect", "RewardedButton", "FireWork", "Unlock" }
            .Select(n => new AudioClip { name = n }).ToArray();
        Add<SettingsPanelControl>("SettingsPanelControl");
        Add<LeaderBoardManager>("LeaderBoardManager");
        PurchaseHandler purchases = Add<PurchaseHandler>("PurchaseHandler");
        // The IAP loading panel and the review panel start inactive under PurchaseHandler and are
        // handed to it as fields.
        IAPLoadingPanelControl iap = Add<IAPLoadingPanelControl>("IAPLoadingPanel", purchases.transform, active: false);
        iap.LoadingCircle = Add<Image>("LoadingCircle", iap.transform).gameObject;
        purchases.IAPLoadingPanel = iap.gameObject;
        purchases.AndroidReviewPanel = Label("AndroidReviewPanel", purchases.transform, "ENJOYING THE GAME? RATE US!", false).gameObject;
        GDPRConsentManager gdpr = Add<GDPRConsentManager>("GDPRConsentManager");
        gdpr.fixConsentAlertWindow = Label("fixConsentAlertWindow", gdpr.transform, "WE CARE ABOUT YOUR PRIVACY", false).gameObject;

        // Prefabs, under an inactive holder.
        Transform prefabs = Go("Prefabs", active: false).transform;
        // The MoneyText template starts fully transparent. TargetWalker.GiveMoney copies it and
        // fades each copy from alpha 0 up to 1, so "show" never prints this template's text.
        TextMeshPro moneyText = Add<TextMeshPro>("MoneyText", prefabs);
        moneyText.color = new Color(1, 1, 1, 0);
        ParticleSystem moneyParticle = Particle("MoneyParticle", prefabs);
        // Bubbles are made at scale 0, so "show" skips them and their Text child until something
        // scales them up.
        GameObject inspireText = Bubble("InspireText", prefabs);
        inspireText.AddComponent<SpriteChanger>().BubbleSprites = Blanks("Bubble", 3);
        GameObject lastLocationText = Bubble("LastLocationInspireText", prefabs);
        // There are eight man templates. Man i walks with sprites "Man{i}Walk0" to "Man{i}Walk3",
        // and all of them share the same two bubble objects.
        var men = new ManController[8];
        for (int i = 0; i < men.Length; i++)
        {
            men[i] = Add<ManController>("ManController", prefabs);
            men[i].gameObject.AddComponent<SpriteRenderer>();
            men[i].gameObject.AddComponent<SpriteAnimator>().WalkingFrames = Blanks("Man" + i + "Walk", 4);
            men[i].gameObject.AddComponent<Collider2D>().radius = 0.3f;
            men[i].InspireText = inspireText;
            men[i].LastLocationInspireText = lastLocationText;
            men[i].popUpManSprite = new Sprite { name = "PopUpMan" + i };
        }

        // The car and the road: pick-up points left of the drop points, all up a straight road.
        TargetWalker car = Add<TargetWalker>("Car");
        car.gameObject.tag = "Car";
        car.gameObject.AddComponent<SpriteRenderer>();
        car.gameObject.AddComponent<Collider2D>();
        car.MoneyText = moneyText;
        Transform road = Go("Road").transform;
        var pickUps = new List<PickUpLineControl>();
        var drops = new List<DropLineControl>();
        // For i = 0, 1, 2, pick-ups sit at y 5, 15, 25 and drops at y 10, 20, 30, so each pick-up
        // is 5 below its drop and 10 above the one before. IndexNumber counts from 1.
        for (int i = 0; i < 3; i++)
        {
            PickUpLineControl pickUp = Add<PickUpLineControl>("PickUpLineControl", road, 0, 5 + 10 * i);
            pickUp.IndexNumber = i + 1;
            pickUp.IC = Add<IndexControl>("IndexControl", pickUp.transform, 1.5f);
            pickUps.Add(pickUp);
            DropLineControl drop = Add<DropLineControl>("DropLineControl", road, 0, 10 + 10 * i);
            // The drop's IndexControl sits 1.5 to the right, and the detector 0.9 to the right.
            // Both are tagged and given small colliders.
            drop.IG = Add<IndexControl>("ManDropPoint", drop.transform, 1.5f);
            drop.IG.gameObject.tag = "ManDropPoint";
            drop.IG.gameObject.AddComponent<Collider2D>().radius = 0.2f;
            GameObject detector = Go("ManDropDetector", drop.transform, 0.9f);
            detector.tag = "ManDropDetector";
            detector.AddComponent<Collider2D>().radius = 0.2f;
            drops.Add(drop);
        }
        // The obstacle starts inactive at y 12.5, between the first drop (10) and the second
        // pick-up (15).
        GameObject obstacle = Go("Obstacle", road, 0, 12.5f, false);
        obstacle.tag = "Obstacle";
        obstacle.AddComponent<SpriteRenderer>();
        obstacle.AddComponent<Collider2D>();
        PathPoints path = Add<PathPoints>("PathPoints", road);
        path.m_pathController = Add<FollowPath>("FollowPath", path.transform);
        // The ±1.5 x offsets match those given to the IndexControl objects and to the signs. The
        // crossing points are one unit higher.
        path.PointerPositionLeft = new Vector3(-1.5f, 0);
        path.PointerPositionRight = new Vector3(1.5f, 0);
        path.PointerPositionLeftCrossing = new Vector3(-1.5f, 1);
        path.PointerPositionRightCrossing = new Vector3(1.5f, 1);

        LastDestinationControl last = Add<LastDestinationControl>("LastDestinationControl");
        last.Monument = Add<SpriteRenderer>("Monument", last.transform).gameObject;
        last.LocationName = Sign("LocationName", last.transform, 0, 0);
        // The firework particles are made under the inactive Prefabs holder.
        last.MonumentParticle = Enumerable.Range(0, 3).Select(i => Particle("FireWork" + i, prefabs).gameObject).ToArray();
        // Each per-monument array has 11 entries, one per name in GameCanvasControl.lastLocation.
        // PlacementType and NormalPlacementType have 10.
        last.monumentScale = Enumerable.Repeat(1f, 11).ToArray();
        last.monumentPosition = new Vector3[11];
        last.locationNamePosition = Enumerable.Repeat(new Vector3(0, -1.5f), 11).ToArray();
        last.locationGap = Enumerable.Repeat(new Vector3(0, 4), 11).ToArray();
        last.monumentSprite = Blanks("Monument", 11);
        last.ParticlePadding = Enumerable.Repeat(new Vector3(1.5f, 2), 11).ToArray();
        last.PlacementType = new[] { 0, 1, 0, 1, 1, 0, 0, 1, 0, 1 };
        last.NormalPlacementType = new[] { 1, 0, 0, 1, 0, 1, 1, 0, 1, 0 };
        last.FinalorNormal = 1;
        last.Car = car;

        // The four New York names have indexes 0 to 3. There are eight blank sign sprites.
        LocationGenerator signs = Add<LocationGenerator>("LocationGenerator");
        signs.NewYorkLocations = new List<string> { "Times Square", "Central Park", "Wall Street", "Broadway" };
        signs.Location_Index = new List<int> { 0, 1, 2, 3 };
        signs.locationSprite = Blanks("LocationSign", 8);
        // The three signs sit at x -1.5 and y 7.5, 17.5 and 27.5, midway between each pick-up and
        // its drop.
        for (int i = 0; i < 3; i++)
            Sign("LocationControl", signs.transform, -1.5f, 7.5f + 10 * i);

        // The canvases.
        CanvasSplash splash = Add<CanvasSplash>("CanvasSplash");
        // These three fields are not public on CanvasSplash, so they are set by reflection. Each
        // one gets an inactive Image object named after its field.
        foreach (string field in new[] { "iPhoneSplash", "iPadSplash", "SecondSplash" })
            typeof(CanvasSplash).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(splash, Add<Image>(field, splash.transform, active: false).gameObject);

        // The GameCanvasControl object is the root of every UI panel below, and "show" prints
        // paths from it.
        GameCanvasControl gcc = Add<GameCanvasControl>("GameCanvasControl");
        Transform canvas = gcc.transform;
        gcc.City = GameCanvasControl.CityName.New_York;
        gcc.cityInfoIndex = 0;
        gcc.lastLocation = new[] { "Statue of Liberty", "Sydney Opera House", "Big Ben", "Eiffel Tower", "Pyramids of Giza",
            "Leaning Tower of Pisa", "Saint Basil's Cathedral", "Taj Mahal", "Golden Gate Bridge", "Christ the Redeemer", "Empire State Building" };
        gcc.InspirationTexts = new[] { "You made my day!", "Best ride ever!", "Keep smiling!", "Thanks a lot!", "You are a star!" };
        gcc.inspireEmoji = new[] { 0, 1, 2 };
        gcc.PickUpManSprite = new Sprite[3];
        gcc.CashText = Label("CashText", canvas, "");
        gcc.Car = car;
        Add<Button>("TapToPlayButton", canvas);
        // One VIP panel, inactive at first, is shared by the home panel and the garage.
        GameObject vipPanel = Label("VIPPanel", canvas, "VIP ACCESS: NO ADS, 2X TIPS, ELITE CARS", false).gameObject;

        HomePanelControl home = Add<HomePanelControl>("HomePanelControl", canvas);
        // Side buttons sit at x -160 (left) or 160 (right), in rows at y 300 and 150. Their icons
        // hang under a child named "Icons".
        Image garageButton = SideButton("GarageButton", home.transform, -160, 300);
        home.IndicatorPanel = Add<Image>("IndicatorPanel", Go("Icons", garageButton.transform).transform).gameObject;
        Image vipButton = SideButton("VIPButton", home.transform, 160, 300);
        home.VIPAccessText = Label("VIPAccessText", vipButton.transform, "");
        Add<Image>("Crown", Go("Icons", vipButton.transform).transform);
        Image noAdsButton = SideButton("NoAdsButton", home.transform, 160, 150);
        Label("Text", noAdsButton.transform, "NO ADS");
        Add<Image>("NoAdsIcon", Go("Icons", noAdsButton.transform).transform);
        home.LeftSideButtons = new[] { garageButton, SideButton("LeaderBoardButton", home.transform, -160, 150) };
        home.RightSideButtons = new[] { vipButton, noAdsButton };
        home.NoAdsButton = noAdsButton.GetComponent<Button>();
        home.taptext = Add<Image>("TapText", home.transform, 0, -400);
        Label("Text", home.taptext.transform, "TAP TO PLAY");
        home.VIPPanel = vipPanel;
        gcc.HomePanel = home;

        // The progress panel sits 100 above the canvas centre. The bar's indicators and number
        // panels are its children, beside the bar itself.
        var progressPanel = (RectTransform)Go("ProgressPanel", canvas, 0, 100).transform;
        ProgresBarControl bar = Add<ProgresBarControl>("ProgresBarControl", progressPanel);
        bar.gameObject.AddComponent<Image>();
        bar.gameObject.AddComponent<GridLayoutGroup>();
        // Five slot images start inactive inside the bar's grid layout.
        for (int i = 0; i < 5; i++)
            Add<Image>("Slot" + i, bar.transform, active: false);
        bar.startLevelIndicator = Add<Image>("StartLevelIndicator", progressPanel);
        bar.EndLevelIndicator = Add<Image>("EndLevelIndicator", progressPanel);
        bar.NumberPanel1 = Add<Image>("NumberPanel1", progressPanel);
        Label("Text", bar.NumberPanel1.transform, "");
        bar.NumberPanel2 = Add<Image>("NumberPanel2", progressPanel);
        Label("Text", bar.NumberPanel2.transform, "");
        bar.ProgressPanel = progressPanel;
        bar.Car = car;
        bar.idleColor = new Color(0.5f, 0.5f, 0.5f);
        bar.PickUpColor = new Color(1, 0.8f, 0);
        bar.DropColor = new Color(0, 0.8f, 0.2f);
        gcc.ProgressBar = bar;

        // The game-over panel starts inactive. TargetWalker turns it on through car.GameOverPanel,
        // set at the end of this block, both on level completion and on hitting the obstacle.
        GameOverPanelControl over = Add<GameOverPanelControl>("GameOverPanelControl", canvas, active: false);
        over.gameObject.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        over.ASContinue = over.gameObject.AddComponent<AudioSource>();
        over.GCC = gcc;
        over.Car = car;
        // Most of its parts start at scale 0, which hides them and their children from "show"
        // until they are scaled up. LevelCompleteButton is also inactive.
        over.SecondChancePanel = Go("SecondChancePanel", over.transform, scale: 0);
        over.FillCircle = Add<Image>("FillCircle", over.SecondChancePanel.transform);
        Label("SecondChanceButton", over.SecondChancePanel.transform, "SECOND CHANCE");
        over.NoThanksButton = Go("NoThanksButton", over.transform, scale: 0);
        Label("Text", over.NoThanksButton.transform, "NO THANKS");
        over.LevelCompleteButton = Go("LevelCompleteButton", over.transform, active: false, scale: 0);
        Label("Text", over.LevelCompleteButton.transform, "");
        // These completion and earnings texts start at alpha 0, so they print as bare paths.
        over.CompleteLevelText = Label("CompleteLevelText", over.transform, "");
        over.CompleteLevelText.color = new Color(1, 1, 1, 0);
        over.TipsEarnedPanel = Add<Image>("TipsEarnedPanel", over.transform, scale: 0);
        over.CashEarnedText = Label("CashEarnedText", over.TipsEarnedPanel.transform, "");
        // CashAnimation on the earnings text counts it up toward its endValue.
        over.CashEarnedText.gameObject.AddComponent<CashAnimation>();
        over.DoubleEarningButton = Add<Image>("DoubleEarningButton", over.transform, scale: 0);
        over.DoubleEarningButton.gameObject.AddComponent<Button>();
        Label("Text", over.DoubleEarningButton.transform, "COLLECT 2X");
        Add<Image>("VideoIcon", over.DoubleEarningButton.transform);
        over.CashTextPanel = Go("CashTextPanel", over.transform, active: false);
        over.RestratEarnedText = Label("RestratEarnedText", over.CashTextPanel.transform, "YOU EARNED");
        over.RestartCollectedText = Label("RestartCollectedText", over.CashTextPanel.transform, "");
        over.RestratEarnedText.color = over.RestartCollectedText.color = new Color(1, 1, 1, 0);
        over.MoneyParticle = moneyParticle;
        over.MoneyText = moneyText;
        car.GameOverPanel = over.gameObject;

        GarageControl garage = Add<GarageControl>("GarageControl", canvas, active: false);
        // The drag command reaches this object by its name "ScrollRect". GarageDragControl on it
        // reads the garage's pages and drag state.
        garage.SR = Add<ScrollRect>("ScrollRect", garage.transform);
        garage.SR.gameObject.AddComponent<GarageDragControl>().Garage = garage;
        garage.SCPC = Add<SelectedCarPanelControl>("SelectedCarPanelControl", garage.transform, 0, 400);
        garage.SCPC.CarNameText = Label("CarNameText", garage.SCPC.transform, "");
        // There are four pages at x 0, 1080, 2160 and 3240. Normal cars have ids 0–8 and 9–17,
        // video cars 0–3 and VIP cars 0–2. With four pages, GarageDragControl counts a move under
        // 0.5 / 3 ≈ 0.167 of the scroll range as a small swipe.
        garage.SubPanels = new[] { Page(garage.SR.transform, 0, "NormalCar", 0, 9), Page(garage.SR.transform, 1, "NormalCar", 9, 18),
            Page(garage.SR.transform, 2, "VideoCar", 0, 4), Page(garage.SR.transform, 3, "VIPCar", 0, 3) };
        garage.ScrollIndicators = Go("ScrollIndicators", garage.transform, 0, -200);
        // One dot per page, at x 0, 40, 80 and 120.
        for (int i = 0; i < 4; i++)
            Add<Image>("Dot" + i, garage.ScrollIndicators.transform, 40 * i);
        garage.scrollOnColor = Color.white;
        garage.scrollOffColor = new Color(1, 1, 1, 0.3f);
        garage.UnlockTypePanel = Add<Image>("UnlockTypePanel", garage.transform, 0, -300);
        garage.UnlockTypeText = Label("UnlockTypeText", garage.UnlockTypePanel.transform, "UNLOCK FOR CASH");
        garage.NormalUnlockColor = new Color(0.2f, 0.8f, 0.2f);
        garage.VideoUnlockColor = new Color(0.2f, 0.4f, 1f);
        garage.legendarUnlockColor = new Color(1f, 0.8f, 0.1f);
        // RandomUnlockButtonControl's default Price of 1000 matches this label.
        garage.RandomUnLockButton = Add<Button>("RandomUnLockButton", garage.transform, -200, -500);
        garage.RandomUnLockButton.gameObject.AddComponent<RandomUnlockButtonControl>();
        Label("Text", garage.RandomUnLockButton.transform, "RANDOM UNLOCK $1000");
        garage.CashRewardedButton = Add<Button>("CashRewardedButton", garage.transform, 200, -500);
        garage.CashRewardedButton.gameObject.AddComponent<RewardedVideoButtonControl>();
        Label("Text", garage.CashRewardedButton.transform, "+$100");
        garage.TopPanel = (RectTransform)Go("TopPanel", garage.transform, 0, 800).transform;
        garage.BackButton = Add<Button>("BackButton", garage.TopPanel);
        Label("Text", garage.BackButton.transform, "BACK");
        garage.MoneyParticle = moneyParticle;
        garage.MoneyText = moneyText;
        garage.VIPPanel = vipPanel;

        // The spawner gets the eight man templates, the three pick-up and three drop points, the
        // car, the canvas and the final destination.
        ManSpawner spawner = Add<ManSpawner>("ManSpawner");
        spawner.Men = men;
        spawner.PickUpPoints = pickUps;
        spawner.DropOffPoints = drops;
        spawner.Car = car;
        spawner.GCC = gcc;
        spawner.LDC = last;
    }

    /// <summary>
    /// The parent is set before position and scale, so both are local to it; a null parent leaves a
    /// root object. SetActive comes last, once everything else is set.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, bool active = true, float scale = 1)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        go.transform.localScale = scale * Vector3.one;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each Add makes a separate new object. To put a second component on the same object, the code
    /// calls gameObject.AddComponent instead.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, bool active = true, float scale = 1) where T : Component, new() =>
        Go(name, parent, x, y, active, scale).AddComponent<T>();

    static Text Label(string name, Transform parent, string text, bool active = true)
    {
        Text label = Add<Text>(name, parent, active: active);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Sprite names are the name plus the index: Blanks("Bubble", 3) gives Bubble0, Bubble1 and
    /// Bubble2.
    /// </summary>
    static Sprite[] Blanks(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

    static ParticleSystem Particle(string name, Transform parent)
    {
        ParticleSystem particle = Add<ParticleSystem>(name, parent);
        particle.gameObject.AddComponent<Renderer>();
        return particle;
    }

    static GameObject Bubble(string name, Transform parent)
    {
        // The bubble starts at scale 0 and has a TextMeshPro child named "Text".
        GameObject bubble = Add<SpriteRenderer>(name, parent, scale: 0).gameObject;
        Add<TextMeshPro>("Text", bubble.transform);
        return bubble;
    }

    static LocationControl Sign(string name, Transform parent, float x, float y)
    {
        LocationControl sign = Add<LocationControl>(name, parent, x, y);
        sign.LocationIndiator = sign.gameObject.AddComponent<SpriteRenderer>();
        sign.locationText = Add<TextMeshPro>("locationText", sign.transform);
        return sign;
    }

    static Image SideButton(string name, Transform parent, float x, float y)
    {
        // Image and Button share one object, and the Image is returned so callers can place
        // children under it.
        Image button = Add<Image>(name, parent, x, y);
        button.gameObject.AddComponent<Button>();
        return button;
    }

    static Image Page(Transform parent, int index, string carType, int min, int max)
    {
        // Page n sits 1080 × n to the right. Each of the three car type strings used here sets
        // exactly one of the flags below.
        SubGarageControl page = Add<SubGarageControl>("SubGarageControl", parent, 1080 * index);
        page.Normal = carType == "NormalCar";
        page.Video = carType == "VideoCar";
        page.Legendary = carType == "VIPCar";
        page.IndexMin = min;
        page.IndexMax = max;
        // Ids run from min up to max minus 1: Page(…, 9, 18) makes NormalCar9 to NormalCar17, nine
        // buttons.
        page.CarButtons = Enumerable.Range(min, max - min).Select(id => {
            CarButtonControl button = Add<CarButtonControl>(carType + id, page.transform);
            button.gameObject.AddComponent<Image>();
            button.gameObject.AddComponent<Button>();
            button.CarId = id;
            button.LockImage = Add<Image>("LockImage", button.transform).gameObject;
            button.SelectedFrame = Add<Image>("SelectedFrame", button.transform).gameObject;
            // Only video pages get a VideoText, and CarButtonControl.Represent checks for it
            // before writing.
            if (page.Video)
                button.VideoText = Label("VideoText", button.transform, "");
            return button;
        }).ToArray();
        return page.gameObject.AddComponent<Image>();
    }
}
