using System;
using System.Collections.Generic;
using Elreno;
using UnityEngine;
using UnityEngine.UI;

// The Game scene's interface: UIManager and every window it names, each holding its component.
public static partial class Scenes
{
    static readonly string[] JacketNames = { "Classic", "Biker", "Sprinter", "Hothead", "Showman", "Banker", "Brawler", "Tycoon", "Superstar", "Legend" };

    static void BuildGame()
    {
        Clicks.Clear();
        SlideOut.Clear();
        Filled.Clear();
        BoxTaps.Clear();
        Go("GameSettings", null).AddComponent<GameSettings>();
        Go("ControlKit", null).AddComponent<ControlKit>();
        BuildPool();
        Rhinbo rhinbo = BuildRhinbo();
        GameObject rig = Go("Camera Rig", null, rhinbo.transform.position);
        rig.AddComponent<RhinboCamera>();
        GameObject mainCamera = Go("Main Camera", rig.transform, new Vector3(0f, 6f, -10f));
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<Animator>();
        GameManager gm = Go("GameManager", null).AddComponent<GameManager>();
        gm.Tracks = new[] { BuildTrack("Track S", 'S'), BuildTrack("Track L", 'L'), BuildTrack("Track R", 'R') };
        Go("AutoPilot", null).AddComponent<RhinboAutoPilot>();
        Go("Start Scene", null).AddComponent<StartScene>();
        BuildUi(rhinbo, mainCamera.GetComponent<Camera>());
    }

    static void BuildUi(Rhinbo rhinbo, Camera mainCamera)
    {
        UIManager ui = Go("UIManager", null).AddComponent<UIManager>();
        Transform canvas = Ui("Canvas", null).transform;
        NewGame newGame = canvas.gameObject.AddComponent<NewGame>();
        Camera uiCamera = Go("UI Camera", null, new Vector3(0f, -100f, 0f)).AddComponent<Camera>();

        ui.MainCamera = mainCamera;
        ui.RhinboShirt = rhinbo.RhinboJacket;
        ui.RhinboFace = rhinbo.transform.Find("Face").GetComponent<SkinnedMeshRenderer>();
        ui.FaceMaterials = Many(10, i => Mat("Face " + JacketNames[i]));
        ui.JacketMaterials = Many(10, i => Mat("Jacket " + JacketNames[i]));
        ui.RhinboHats = Many(10, i => rhinbo.transform.Find("Hat " + i)?.gameObject);

        // coins and bucks bars
        GameObject coinsBar = Ui("CoinsBar", canvas);
        ui.CoinsBar = coinsBar;
        ui.CoinsCounter = Txt("Coins", coinsBar.transform, "0");
        Btn("CoinsPlusButton", coinsBar.transform, "UIManager.OpenCoinsShop", ui.OpenCoinsShop);
        GameObject cashBar = Ui("CashBar", canvas);
        ui.CashBar = cashBar;
        ui.BucksCounter = Txt("Bucks", cashBar.transform, "0");
        Btn("BucksPlusButton", cashBar.transform, "UIManager.OpenBucksShop", ui.OpenBucksShop);

        // the run's HUD
        ui.GameScoreUI = Ui("GameScoreUI", canvas, false);
        ui.GameScoreCounterText = Txt("Score", ui.GameScoreUI.transform, "0");
        ui.ScoreMultiplayerLevelText = Txt("ScoreMultiplier", ui.GameScoreUI.transform, "x1");
        ui.GameCoinsUI = Ui("GameCoinsUI", canvas, false);
        ui.GameCoinsCounterText = Txt("SessionCoins", ui.GameCoinsUI.transform, "0");
        ui.CoinMultiplierUI = Txt("CoinMultiplierUI", canvas, "x2", false).gameObject;
        ui.PauseButton = Btn("PauseButton", canvas, "UIManager.OnPauseClick", ui.OnPauseClick, false);
        ui.InstaRageUI = Btn("InstaRageUI", canvas, "UIManager.OnDoubleTap", ui.OnDoubleTap, false);
        ui.InstarageCounterText = Txt("InstaRages", ui.InstaRageUI.transform, "0 x");
        GameObject rage = Btn("RageModeUI", canvas, "UIManager.EnableRageMode", ui.EnableRageMode, false);
        ui.RageModeUI = rage;
        ui.RageModeMaskImage = Img("RageBar", rage.transform);
        ui.RageModeMaskImage.fillAmount = 0f;
        Filled.Add(ui.RageModeMaskImage);
        UIRageBar rageBar = rage.AddComponent<UIRageBar>();
        rageBar.RageBar = ui.RageModeMaskImage;
        rageBar.RageModeReadyEffect = Txt("RageReady", rage.transform, "Rage ready: double tap!", false).gameObject;
        rageBar.UICamera = uiCamera;
        ui.RageModeUIBlink = rageBar;
        ui.MagnetUI = Booster("MagnetUI", "Magnet", canvas);
        ui.CoinMultiplayerUI = Booster("CoinMultiplayerUI", "Coin", canvas);
        ui.ScoreMultiplayerUI = Booster("ScoreMultiplayerUI", "Score", canvas);
        ui.GameBonusCoinsUIRect = Slider("GameBonusCoins", canvas, 110f);
        ui.GameBounsCoinsText = Txt("BonusCoins", ui.GameBonusCoinsUIRect, "");
        ui.SmashBonusUIRect = Slider("SmashBonus", canvas, 110f);
        ui.SmashBonusText = Txt("SmashPoints", ui.SmashBonusUIRect, "");
        ui.BoosterPanelUIRect = Slider("BoosterPanel", canvas, 110f);
        ui.BoosterPanelCountText = Txt("Count", ui.BoosterPanelUIRect, "");
        ui.BoosterPanelHeadStartIcon = Btn("HeadStartBooster", ui.BoosterPanelUIRect, "UIManager.OnBoosterUse 0", () => ui.OnBoosterUse(0), false);
        ui.BoosterPanelScoreBoosterIcon = Btn("ScoreBooster", ui.BoosterPanelUIRect, "UIManager.OnBoosterUse 1", () => ui.OnBoosterUse(1), false);
        ui.TutorialText = Txt("TutorialText", canvas, "Double tap to go Rage Mode!", false);
        ui.Arrow = Img("Arrow", canvas, null, false);
        BuildDistanceMeter(canvas);

        // the main menu
        ui.RhinboLogo = Img("RhinboLogo", canvas).gameObject;
        GameObject tapToPlay = Txt("TapToPlay", canvas, "Tap To Play").gameObject;
        tapToPlay.AddComponent<TapToPlay>();
        ui.TapToPlayText = tapToPlay;
        // the mystery boxes from the menu, shown and hidden with the other menu buttons
        Btn("KeycardButton", tapToPlay.transform, "UIManager.OnKeycardButtonClick", ui.OnKeycardButtonClick);
        ui.SettingsButton = Btn("SettingsButton", canvas, "UIManager.ShowSettingsWindow", ui.ShowSettingsWindow);
        ui.BestRunsButton = Btn("BestRunsButton", canvas, "UIManager.ShowLeaderboards", ui.ShowLeaderboards);
        ui.MeButton = Btn("MeButton", canvas, "UIManager.ShowMeWindow", ui.ShowMeWindow);
        ui.NewCharacters = Badge(ui.MeButton.transform);
        ui.FrontShopButton = Btn("FrontShopButton", canvas, "UIManager.OpenShop", ui.OpenShop);
        ui.MissionsButton = Btn("MissionsButton", canvas, "UIManager.ShowMissionsWindow", ui.ShowMissionsWindow);
        ui.NewMissions = Badge(ui.MissionsButton.transform);
        ui.RateButton = Btn("RateButton", canvas, "UIManager.OnMenuRateWindowClicked", ui.OnMenuRateWindowClicked);
        ui.RateButton.AddComponent<PulseButton>();
        // the menu shows or hides the holder; the icon in it is on from a loaded promotion until clicked
        ui.NewGameIcon = Ui("NewGame", canvas);
        newGame.NewGameObject = Btn("NewGameIcon", ui.NewGameIcon.transform, "NewGame.NewGameDownload", newGame.NewGameDownload, false);
        newGame.NewGameObject.AddComponent<PulseButton>();
        newGame.NewGameIcon = newGame.NewGameObject.GetComponent<Image>();

        // navigation
        ui.ShopButton = Btn("ShopButton", canvas, "UIManager.OpenShop", ui.OpenShop, false);
        ui.RetryButton = Btn("RetryButton", canvas, "UIManager.OnRetryClick", ui.OnRetryClick, false);
        ui.HomeButton = Btn("HomeButton", canvas, "UIManager.LoadMainMenu", ui.LoadMainMenu, false);
        ui.ForwardButton = Btn("ForwardButton", canvas, "UIManager.OnForwardButtonPressed", ui.OnForwardButtonPressed, false);
        ui.BackButton = Btn("BackButton", canvas, "UIManager.OnBackButtonPressed", ui.OnBackButtonPressed, false);
        ui.ResumeButton = Btn("ResumeButton", canvas, "UIManager.OnResumeClick", ui.OnResumeClick, false);
        ui.PauseHomeButton = Btn("PauseHomeButton", canvas, "UIManager.LoadMainMenu", ui.LoadMainMenu, false);

        // windows
        ui.SettingsWindow = BuildSettings(ui, canvas);
        ui.SaveMeWindow = BuildSaveMe(canvas);
        ui.GameOverWindow = BuildGameOver(ui, canvas);
        ui.MissionsWindow = BuildMissions(ui, canvas);
        ui.RateWindowBackground = Img("RateWindowBackground", canvas, null, false).gameObject;
        ui.RateWindow = Ui("RateWindow", canvas, false);
        Txt("Question", ui.RateWindow.transform, "Enjoying Rhinbo? Please rate it!");
        Btn("RateNowButton", ui.RateWindow.transform, "UIManager.OnRateButtonClicked", ui.OnRateButtonClicked);
        Btn("LaterButton", ui.RateWindow.transform, "UIManager.OnForwardButtonPressed", ui.OnForwardButtonPressed);
        ui.ConnectingWindow = Ui("ConnectingWindow", canvas, false);
        Text connecting = Txt("Status", ui.ConnectingWindow.transform, "");
        ui.ShopWindow = BuildShop(canvas);
        ui.CoinShopWindow = BuildCoinShop(ui, canvas, connecting);
        ui.BucksShopWindow = BuildBucksShop(ui, canvas, connecting);
        ui.MeWindowCharacter = Go("MeWindowCharacter", null, new Vector3(0f, -200f, 0f), false);
        ui.MeUIWindow = BuildMe(ui, canvas);
        BuildMysteryBoxes(ui, canvas);
        ui.Debugger = Txt("Debugger", canvas, "");
        ui.SoundSprites = new[] { Art("on"), Art("off") };
        ui.MusicSprites = new[] { Art("on"), Art("off") };
    }

    // a "NEW" mark on a menu button, shown until the player opens it
    static GameObject Badge(Transform button)
    {
        Image badge = Img("New", button, Art("NEW"), false);
        badge.gameObject.AddComponent<UIBlink>().Blink = true;
        return badge.gameObject;
    }

    static RectTransform Slider(string name, Transform canvas, float hiddenX)
    {
        RectTransform r = Rect(Ui(name, canvas, true, hiddenX, 0f));
        SlideOut[r] = hiddenX;
        return r;
    }

    // an active booster's time bar, sliding in from the left while it lasts
    static GameObject Booster(string name, string booster, Transform canvas)
    {
        GameObject go = Txt(name, canvas, booster == "Magnet" ? "Magnet" : booster == "Coin" ? "Coins x2" : "Score x2", false).gameObject;
        Img("Bar", go.transform);
        go.AddComponent<UIBooster>().boosterName = booster;
        SlideOut[Rect(go)] = -86f;
        return go;
    }

    static void BuildDistanceMeter(Transform canvas)
    {
        GameObject go = Ui("DistanceMeter", canvas, true, 107f, -300f);
        DistanceMeter meter = go.AddComponent<DistanceMeter>();
        meter.DefaultIcon = Art();
        meter.Icon = Img("Icon", go.transform);
        meter.Name = Txt("Name", go.transform, "");
        meter.Score = Txt("Score", go.transform, "");
        SlideOut[Rect(go)] = 107f;
    }

    static GameObject BuildSettings(UIManager ui, Transform canvas)
    {
        GameObject go = Ui("SettingsWindow", canvas, false);
        Transform t = go.transform;
        SettingsWindow w = go.AddComponent<SettingsWindow>();
        w.API_URL = ApiUrl;
        Txt("Title", t, "Settings");
        w.SoundButton = Btn("SoundButton", t, "UIManager.OnSoundButtonClick", ui.OnSoundButtonClick).GetComponent<Button>();
        ui.SoundIcon = w.SoundButton.GetComponent<Image>();
        w.MusicButton = Btn("MusicButton", t, "UIManager.OnMusicButtonClick", ui.OnMusicButtonClick).GetComponent<Button>();
        ui.MusicIon = w.MusicButton.GetComponent<Image>();
        w.SaveButton = Btn("SaveButton", t, "SettingsWindow.SaveGame", w.SaveGame).GetComponent<Button>();
        w.LoadButton = Btn("LoadButton", t, "SettingsWindow.LoadGame", w.LoadGame).GetComponent<Button>();
        w.ConnectButton = Btn("ConnectButton", t, "SettingsWindow.Connect", w.Connect).GetComponent<Button>();
        w.DisconnectButton = Btn("DisconnectButton", t, "SettingsWindow.Disconnect", w.Disconnect).GetComponent<Button>();
        w.ConfirmWindow = Ui("ConfirmWindow", t, false);
        Txt("Question", w.ConfirmWindow.transform, "Load the saved game? The progress on this device will be replaced.");
        Btn("YesButton", w.ConfirmWindow.transform, "SettingsWindow.StartLoad", w.StartLoad);
        Btn("NoButton", w.ConfirmWindow.transform, "SettingsWindow.CancelConfirm", w.CancelConfirm);
        w.PleaseWait = Ui("PleaseWait", t, false);
        w.PleaseWaitText = Txt("Text", w.PleaseWait.transform, "");
        w.StatusText = Txt("Status", t, "", false);
        w.BackButton = ui.BackButton;
        return go;
    }

    static GameObject BuildSaveMe(Transform canvas)
    {
        GameObject go = Ui("SaveMeWindow", canvas, false);
        Transform t = go.transform;
        SaveMe s = go.AddComponent<SaveMe>();
        Txt("Title", t, "Save Me!");
        s.Timer = Img("Timer", t);
        Filled.Add(s.Timer);
        GameObject pay = Btn("SaveMeButton", t, "SaveMe.OnSaveMeButtonPressed", s.OnSaveMeButtonPressed);
        s.SaveMeButtonRect = Rect(pay);
        s.cost = Txt("Cost", pay.transform, "x 1");
        s.VideoAdButton = Btn("VideoAdButton", t, "SaveMe.OnWatchVideoPressed", s.OnWatchVideoPressed, false);
        s.VideoAdRect = Rect(s.VideoAdButton);
        Txt("Label", s.VideoAdButton.transform, "Watch a video");
        return go;
    }

    static GameObject BuildGameOver(UIManager ui, Transform canvas)
    {
        GameObject go = Ui("GameOverWindow", canvas, false);
        Transform t = go.transform;
        GameOver g = go.AddComponent<GameOver>();
        Txt("Title", t, "Game Over");
        g.Score = Txt("Score", t, "0");
        g.BestScore = Txt("BestScore", t, "");
        g.NewBest = Txt("NewBest", t, "New Best!", false).gameObject;
        g.Coins = Txt("Coins", t, "");
        GameObject buttons = Ui("Buttons", t);
        g.ConnectButton = Btn("ConnectButton", buttons.transform, "GameOver.Connect", g.Connect);
        g.LearboardsButton = Btn("LeaderboardsButton", buttons.transform, "UIManager.ShowLeaderboards", ui.ShowLeaderboards, false);
        // hidden while the score counts up: this row and the navigation that ShowGameOverWindow switches on
        g.GameOverButtons = new[] { buttons, ui.RetryButton, ui.HomeButton, ui.ShopButton };
        return go;
    }

    static GameObject BuildMissions(UIManager ui, Transform canvas)
    {
        GameObject go = Ui("MissionsWindow", canvas, false);
        Transform t = go.transform;
        Missions m = go.AddComponent<Missions>();
        m.WindowTitleText = Txt("Title", t, "Missions");
        m.BackButton = ui.BackButton;
        m.ForwardButton = ui.ForwardButton;
        m.ResumeButton = ui.ResumeButton;
        m.HomeButton = ui.PauseHomeButton;
        m.MissionUIs = new RectTransform[3];
        m.MissionGoals = new Text[3];
        m.MissionTasks = new Text[3];
        m.MissionProgressBars = new RectTransform[3];
        m.MissionCompleteds = new GameObject[3];
        m.SkipButtons = new GameObject[3];
        m.CollectButtons = new GameObject[3];
        m.PriceTexts = new Text[3];
        var buttons = new List<Button>();
        for (int i = 0; i < 3; i++)
        {
            int task = i;
            Transform row = Ui("Mission" + (i + 1), t, true, 0f, 200f - 150f * i).transform;
            m.MissionUIs[i] = Rect(row);
            m.MissionGoals[i] = Txt("Goal", row, "");
            m.MissionTasks[i] = Txt("Task", row, "");
            m.MissionProgressBars[i] = Rect(Img("ProgressBar", row));
            m.MissionCompleteds[i] = Img("Completed", row, Art("done"), false).gameObject;
            m.SkipButtons[i] = Btn("SkipButton" + (i + 1), row, "Missions.OnSkipMissionClicked " + i, () => m.OnSkipMissionClicked(task), false);
            m.PriceTexts[i] = Txt("Price", m.SkipButtons[i].transform, "");
            m.CollectButtons[i] = Btn("CollectButton" + (i + 1), row, "Missions.OnCollectMissionClicked " + i, () => m.OnCollectMissionClicked(task), false);
            buttons.Add(m.SkipButtons[i].GetComponent<Button>());
            buttons.Add(m.CollectButtons[i].GetComponent<Button>());
        }
        m.MissionUIButtons = buttons.ToArray();
        m.RankTitle = Txt("Rank", t, "");
        m.RankBar = Rect(Img("RankBar", t));
        m.RankPercent = Txt("RankPercent", t, "");
        m.PrizeText = Txt("Prize", t, "");
        m.coinBarUI = Rect(ui.CoinsBar);
        m.ScoreUI = Rect(Ui("ScoreUI", t, false));
        m.ScoreMultiplierText = Txt("ScoreMultiplier", m.ScoreUI, "");
        return go;
    }

    static GameObject BuildShop(Transform canvas)
    {
        GameObject go = Ui("ShopWindow", canvas, false);
        Transform t = go.transform;
        Shop s = go.AddComponent<Shop>();
        s.LevelOnSprite = Art("#");
        s.LevelOffSprite = Art("-");
        Transform row;
        Image[] levels;
        GameObject button, max;
        Text cost;

        Upgrade(t, "Magnet", "Shop.OnMagnetUpgradeClick", s.OnMagnetUpgradeClick, out levels, out cost, out max, out button);
        s.MagnetUpgradeLevels = levels; s.MagnetUpgradeCostText = cost; s.MagnetMaxLevel = max; s.MagnetUpgradeButton = button;
        Upgrade(t, "RageMode", "Shop.OnRageModeUpgradeClick", s.OnRageModeUpgradeClick, out levels, out cost, out max, out button);
        s.RageModelUpgradeLevels = levels; s.RageModeUpgradeCostText = cost; s.RageModeMaxLevel = max; s.RageModeUpgradeButton = button;
        Upgrade(t, "CoinMultiplier", "Shop.OnCoinMultiplayerUpgradeClick", s.OnCoinMultiplayerUpgradeClick, out levels, out cost, out max, out button);
        s.CoinMultiplayerUpgradeLevels = levels; s.CoinMultiplayerUpgradeCostText = cost; s.CoinMultiplayerMaxLevel = max; s.CoinMultiplayerUpgradeButton = button;
        Upgrade(t, "HeadStart", "Shop.OnHeadStartUpgradeClick", s.OnHeadStartUpgradeClick, out levels, out cost, out max, out button);
        s.HeadStartUpgradeLevels = levels; s.HeadStartUpgradeCostText = cost; s.HeadStartMaxLevel = max; s.HeadStartUpgradeButton = button;
        Upgrade(t, "ScoreBooster", "Shop.OnScoreBoosterUpgradeClick", s.OnScoreBoosterUpgradeClick, out levels, out cost, out max, out button);
        s.ScoreBoosterUpgradeLevels = levels; s.ScoreBoosterUpgradeCostText = cost; s.ScoreBoosterMaxLevel = max; s.ScoreBoosterUpgradeButton = button;

        row = Ui("BuyHeadStart", t).transform;
        s.HeadStartAlreadyHavetext = Txt("Have", row, "");
        s.HeadStartBuyButton = Btn("HeadStartBuyButton", row, "Shop.OnHeadStartBuyClick", s.OnHeadStartBuyClick);
        s.HeadStartBuyPriceText = Txt("Price", row, "");
        s.HeadStartFull = Txt("Full", row, "Full", false).gameObject;
        row = Ui("BuyInstaRage", t).transform;
        s.InstarageAlreadyHaveText = Txt("Have", row, "");
        s.InstarageBuyButton = Btn("InstaRageBuyButton", row, "Shop.OnInstaRageBuyClick", s.OnInstaRageBuyClick);
        s.InstarageBuyPriceText = Txt("Price", row, "");
        s.InstarageFull = Txt("Full", row, "Full", false).gameObject;
        row = Ui("BuyScoreBooster", t).transform;
        s.ScoreBoosterAlreadyHaveText = Txt("Have", row, "");
        s.ScoreBoosterBuyButton = Btn("ScoreBoosterBuyButton", row, "Shop.OnScoreBoosterBuyClick", s.OnScoreBoosterBuyClick);
        s.ScoreBoosterBuyPriceText = Txt("Price", row, "");
        s.ScoreBoosterFull = Txt("Full", row, "Full", false).gameObject;
        return go;
    }

    static void Upgrade(Transform shop, string name, string call, Action press, out Image[] levels, out Text cost, out GameObject max, out GameObject button)
    {
        Transform row = Ui(name, shop).transform;
        Txt("Name", row, name);
        levels = Many(6, i => Img("Level" + (i + 1), row));
        button = Btn(name + "UpgradeButton", row, call, press);
        cost = Txt("Cost", row, "");
        max = Txt("MaxLevel", row, "Max level", false).gameObject;
    }

    static GameObject BuildCoinShop(UIManager ui, Transform canvas, Text connecting)
    {
        GameObject go = Ui("CoinShopWindow", canvas, false);
        CoinShop s = go.AddComponent<CoinShop>();
        GameObject packs = Ui("Packs", go.transform, false);
        s.CoinAmounts = new Text[6];
        s.CoinPrices = new Text[6];
        for (int i = 0; i < 6; i++)
        {
            int index = i;
            GameObject pack = Btn("CoinPack" + (i + 1), packs.transform, "CoinShop.PurchaseCoins " + i, () => s.PurchaseCoins(index));
            s.CoinAmounts[i] = Txt("Amount", pack.transform, "");
            s.CoinPrices[i] = Txt("Price", pack.transform, "");
        }
        s.ShopWindow = packs;
        s.ConnectingWindow = ui.ConnectingWindow;
        s.ConnectingText = connecting;
        s.CoinsShopButton = Btn("CoinsShopButton", go.transform, "UIManager.OpenCoinsShop", ui.OpenCoinsShop);
        s.BucksShopButton = Btn("BucksShopButton", go.transform, "UIManager.OpenBucksShop", ui.OpenBucksShop);
        s.BackButton = ui.BackButton;
        return go;
    }

    static GameObject BuildBucksShop(UIManager ui, Transform canvas, Text connecting)
    {
        GameObject go = Ui("BucksShopWindow", canvas, false);
        BucksShop s = go.AddComponent<BucksShop>();
        GameObject packs = Ui("Packs", go.transform, false);
        s.BuckAmounts = new Text[6];
        s.BuckPrices = new Text[6];
        for (int i = 0; i < 6; i++)
        {
            int index = i;
            GameObject pack = Btn("BuckPack" + (i + 1), packs.transform, "BucksShop.PurchaseBucks " + i, () => s.PurchaseBucks(index));
            s.BuckAmounts[i] = Txt("Amount", pack.transform, "");
            s.BuckPrices[i] = Txt("Price", pack.transform, "");
        }
        s.ShopWindow = packs;
        s.ConnectingWindow = ui.ConnectingWindow;
        s.ConnectingText = connecting;
        s.CoinsShopButton = Btn("CoinsShopButton", go.transform, "UIManager.OpenCoinsShop", ui.OpenCoinsShop);
        s.BucksShopButton = Btn("BucksShopButton", go.transform, "UIManager.OpenBucksShop", ui.OpenBucksShop);
        s.BackButton = ui.BackButton;
        return go;
    }

    static GameObject BuildMe(UIManager ui, Transform canvas)
    {
        GameObject go = Ui("MeUIWindow", canvas, false);
        Transform t = go.transform;
        MEWindow me = go.AddComponent<MEWindow>();
        me.SelectedJacketName = Txt("JacketName", t, "");
        Transform list = Ui("Jackets", t).transform;
        me.Jackets = Many(10, i => Btn(JacketNames[i], list, "MEWindow.OnJacketClick " + i, () => me.OnJacketClick(i)).GetComponent<Image>());
        me.SelectedTick = Rect(Img("SelectedTick", list, null, false));
        me.UpgradeOnSprite = Art("#");
        me.UpgradeOffSprite = Art("-");
        Transform bars = Ui("Level", t).transform;
        me.UpgradeBars = Many(5, i => Img("Bar" + (i + 1), bars));
        me.MaxLevel = Txt("MaxLevel", t, "Max level", false).gameObject;
        me.BenefitIcons = new[] { Art("magnet"), Art("rage time"), Art("head start"), Art("rage regen"), Art("score booster"), Art("coin multiplier") };
        me.Benefits = Many(3, i => Img("Benefit" + (i + 1), t));
        me.BenefitTexts = Many(3, i => Txt("Value", me.Benefits[i].transform, ""));
        me.ScoreMultiplierBonusText = Txt("ScoreMultiplierBonus", t, "", false);
        me.BuyButton = Btn("BuyButton", t, "MEWindow.OnBuyClick", me.OnBuyClick, false);
        me.BuyCost = Txt("Cost", me.BuyButton.transform, "");
        me.UpgradeButton = Btn("UpgradeButton", t, "MEWindow.OnUpgradeClick", me.OnUpgradeClick, false);
        me.UpgradeCost = Txt("Cost", me.UpgradeButton.transform, "");
        me.CoinIcons = new[] { Img("CoinIcon", me.BuyButton.transform, Art("coins")).gameObject, Img("CoinIcon", me.UpgradeButton.transform, Art("coins")).gameObject };
        me.BuckIcons = new[] { Img("BuckIcon", me.BuyButton.transform, Art("bucks")).gameObject, Img("BuckIcon", me.UpgradeButton.transform, Art("bucks")).gameObject };
        me.EquipButton = Btn("EquipButton", t, "MEWindow.EquipJacket", me.EquipJacket, false);
        me.SelectedButton = Txt("Selected", t, "Equipped", false).gameObject;
        me.BuyEffect = Fx("BuyEffect", t);

        Transform character = ui.MeWindowCharacter.transform;
        me.RhinboShirt = Go("Jacket", character).AddComponent<SkinnedMeshRenderer>();
        me.RhinboShirt.material = ui.JacketMaterials[0];
        me.RhinboFace = Go("Face", character).AddComponent<SkinnedMeshRenderer>();
        me.RhinboFace.material = ui.FaceMaterials[0];
        me.Hats = Many(10, i => ui.RhinboHats[i] ? Go("Hat " + i, character, default(Vector3), false) : null);
        return go;
    }
}
