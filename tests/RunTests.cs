using System;
using System.Collections.Generic;
using System.IO;
using Elreno;
using Elreno.Adrotator;
using UnityEngine;
using Xunit;

// With the fixed seed the run starts on "Track S" (Level1 once the tutorial is done) and the next piece is "Track L".
public class RunTests
{
    static Rhinbo R { get { return Rhinbo.current; } }
    static float Z { get { return R.myTransform.position.z; } }

    // runs frames until the runner (heading +z) has reached z, or is dead
    static void To(float z) { for (int i = 0; i < 3000 && Z < z && !R.IsDead(); i++) Engine.Frame(); }

    static string At(float z, string command) { To(z); return Game.Play(command); }
    static void Until(Func<bool> done) { for (int i = 0; i < 600 && !done(); i++) Engine.Frame(); }

    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }

    static CarMove Car(GameObject track, string name)
    {
        foreach (CarMove c in track.GetComponentsInChildren<CarMove>())
            if (c.name == name) return c;
        return null;
    }

    // the first piece's Level1: jump barrier at -385, slide barrier at -300, then a police car in the middle lane at -175
    static void JumpSlide()
    {
        Assert.Contains("(jumping)", At(-394, "swipe up"));
        Assert.Contains("(sliding)", At(-307, "swipe down"));
    }

    static void Charge()
    {
        Until(() => R.GetSensor("AutoPilot Front Sensor").IsCar());
        Assert.Contains("(charging)", Game.Play("swipe down"));
    }

    [Fact]
    public void LaunchShowsSkippableIntroTipAndSignsInBeforeTheMenu()
    {
        string folder = Game.NewFolder();
        Game.Prefs(folder, "SocialConnected=yes");
        Engine.Log = TextWriter.Null;
        Assert.StartsWith("[Loading]", Commands.Start(folder, "Rhino", null, null, false, 1));
        string splash = Game.Play("wait 1");
        Assert.True(splash.Contains("Splash") && !splash.Contains("Intro"), splash);
        Assert.Contains("\"Tap To Skip\"", Game.Play("wait 2.6"));
        // each tap skips one panel of the intro
        string loading = Game.Play("tap", "tap", "tap");
        Assert.StartsWith("[Loading] Poster", loading);
        Assert.Contains("LoadingObj \"Loading...\"", loading);
        Assert.Matches("TipsWindow \"[^\"]+\"", loading);
        Assert.Contains("\"Tap To Play\"", Game.Play("wait 1.5"));
        // the whole intro would have taken till ~14 s
        Assert.True(Time.time < 7f, "menu at " + Time.time);
        Assert.Equal("no", PlayerPrefs.GetString("ShowIntro", "yes"));
        Assert.True(SocialManager.current.IsLoggedIn() && MyAdRotator.current.IsReady);
    }

    [Fact]
    public void Player_FirstLaunchTapsSkipTheIntro_AnyOtherCommandLetsTheLoadingRunOn()
    {
        TextWriter console = Console.Out;
        try
        {
            foreach (string first in new[] { "tap", "show" })
            {
                string input = first == "tap" ? "tap\ntap\ntap\nquit\n" : "show\nquit\n";
                Environment.SetEnvironmentVariable("RHINBO_PREFS", Game.NewFolder());
                var output = new StringWriter();
                Console.SetIn(new StringReader(input));
                Console.SetOut(output);
                Program.Main(new string[0]);
                string text = output.ToString();
                // taps are taken while the intro shows; another command once the loading has run on to the menu
                Assert.Equal(first == "tap", text.IndexOf("> " + first) < text.IndexOf("[Menu]"));
                Assert.Equal(first != "tap", text.Contains("Tap To Continue"));
            }
        }
        finally
        {
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("RHINBO_PREFS", null);
        }
    }

    [Fact]
    public void TapStartsARunWhoseScoreFollowsDistanceTimesMultiplier()
    {
        string menu = Game.Start(prefs: new[] { "ScoreMultiplayerLevel=3" });
        Assert.Contains("\"Tap To Play\"", menu);
        Assert.DoesNotContain("GameScoreUI", menu);
        string run = Game.Play("tap", "wait 2");
        Assert.StartsWith("[Game]", run);
        Assert.Contains("InstaRageUI \"0 x\"", run);
        Assert.True(R.IsRunning() && R.Distance > 30f, "distance " + R.Distance);
        float score = SessionManager.current.GameScore;
        Assert.Equal(R.Distance / 4f * 3f, score, 0.5f);
        Assert.Contains("GameScoreUI \"" + Mathf.FloorToInt(score) + "\" \"x3\"", run);
        Assert.Contains("GameCoinsUI \"" + SessionManager.current.SessionCoins + "\"", run);
    }

    [Fact]
    public void SwipesDodgeJumpSlideChargeAndTurnAtTheJunction()
    {
        Game.Start();
        Game.Play("tap");
        Assert.Contains("lane left", Game.Play("swipe left", "wait 0.5"));
        Assert.Equal(-3f, R.myTransform.position.x, 0.3f);
        Assert.Contains("lane middle", Game.Play("swipe right", "wait 0.5"));
        Assert.Equal(0f, R.myTransform.position.x, 0.3f);
        JumpSlide();
        Charge();
        Game.Play("wait 1");
        Assert.True(Car(GameManager.current.Tracks[0], "Police Car").Destroyed);
        // the junction piece: jump at 100, slide at 280, roadblock in the middle lane at 340, junction square 490..500
        At(95, "swipe up");
        At(272, "swipe down");
        At(320, "swipe left");
        To(487);
        Assert.Equal("Track L", GameManager.current.GetCurrentTrack().name);
        Assert.Contains("(turning)", Game.Play("swipe left"));
        Game.Play("wait 1");
        Assert.False(R.IsDead());
        Assert.Equal(-1f, R.myTransform.forward.x, 0.01f);
        Assert.Equal(492f, Z, 0.3f);
    }

    [Fact]
    public void GroundPoundFromATramRoofSmashesThePoliceCarsAhead()
    {
        // the first piece's Level1: a ramp in the right lane from -470 up onto a tram's roof (-453.5..-441.5), police cars at -380 and -360
        Game.Start(prefs: new[] { "MissionSetIndex=3" });
        Game.Play("tap", "swipe right");
        To(-448);
        Assert.True(R.myTransform.position.y > 4f, "on the roof at " + R.myTransform.position);
        Game.Play("swipe up", "wait 0.3", "swipe down", "wait 2");
        Assert.False(R.IsDead());
        int smashed = 0;
        foreach (CarMove car in GameManager.current.Tracks[0].GetComponentsInChildren<CarMove>())
            if (car.Destroyed) smashed++;
        Assert.Equal(2, smashed);
        string screen = Game.Play("click PauseButton");
        Assert.Contains("SmashBonus \"+200\"", screen);
        Assert.Contains("\"Ground-pound 3 Police Vehicles in one run\" \"1 Remaining\"", screen);
    }

    [Fact]
    public void PiecesSpawnAtTheTriggerAndAreEnteredAndRecycled()
    {
        Game.Start();
        GameManager gm = GameManager.current;
        GameObject first = gm.Tracks[0];
        Assert.Same(first, gm.GetCurrentTrack());
        Assert.True(first.transform.Find("Level1").gameObject.activeSelf);
        Game.Play("tap");
        JumpSlide();
        To(-260);
        Assert.Null(gm.GetNextSpawnedTrack());
        To(-245);
        GameObject next = gm.GetNextSpawnedTrack();
        Assert.True(next != null && next.activeSelf && next != first);
        Near(new Vector3(0f, 0f, 500f), next.transform.position);
        Near(Vector3.forward, next.transform.forward);
        Transform level = next.transform.Find("Level1");
        Assert.True(level.gameObject.activeSelf);
        Assert.False(next.transform.Find("Level2").gameObject.activeSelf);
        Assert.NotEmpty(level.Find("Coins").GetComponentsInChildren<Collider>());
        Charge();
        To(6);
        Assert.False(R.IsDead());
        Assert.True(gm.GetCurrentTrack() == next && gm.GetNextSpawnedTrack() == null && !first.activeSelf);

        // a piece laid away from the origin fills the coin path between its nodes where the nodes lie
        GameObject piece = new GameObject("Path Piece");
        Transform coins = new GameObject("Coins").transform;
        coins.parent = new GameObject("Level1").transform;
        coins.parent.parent = piece.transform;
        foreach (string node in new[] { "0-S", "0-E" })
        {
            Transform t = new GameObject(node) { tag = "Coin" }.transform;
            t.parent = coins;
            t.localPosition = new Vector3(0f, 1f, node == "0-S" ? -100f : -50f);
        }
        piece.transform.position = new Vector3(0f, 0f, 1000f);
        piece.AddComponent<Track>();
        Collider[] laid = coins.GetComponentsInChildren<Collider>();
        Assert.Equal(10, laid.Length);
        foreach (Collider c in laid)
            Assert.InRange(c.transform.position.z, 900f, 950f);
    }

    static void Place(GameObject prefab, string name, float z)
    {
        GameObject g = UnityEngine.Object.Instantiate(prefab, new Vector3(0f, 1f, z), Quaternion.identity);
        g.name = name;
        g.SetActive(true);
    }

    [Fact]
    public void CoinsByColourDoubledByTheMultiplierAndEveryPickup()
    {
        Game.Start();
        Game.Play("tap");
        PoolManager pm = PoolManager.current;
        // in the middle lane: a coin multiplier, then the piece's 9 yellow coins (-470..-426), a red and a blue coin, the pickups
        Place(pm.EpicGameItemPrefabs[1], "Coin Multiplayer", -480f);
        Place(pm.RedCoinPrefab, "redcoin", -420f);
        Place(pm.BlueCoinPrefab, "bluecoin", -418f);
        GameObject[] items = { pm.CommonGameItemPrefabs[0], pm.CommonGameItemPrefabs[1], pm.RareGameItemPrefabs[0], pm.RareGameItemPrefabs[1],
            pm.RareGameItemPrefabs[2], pm.EpicGameItemPrefabs[0], pm.EpicGameItemPrefabs[2] };
        for (int i = 0; i < items.Length; i++)
            Place(items[i], items[i].name, -414f + 2f * i);
        To(-416);
        Assert.Equal((9 + 2 + 3) * 2, SessionManager.current.SessionCoins);
        Assert.Contains("CoinMultiplierUI \"x2\"", Game.Play("show"));
        string screen = At(-399, "show");
        Assert.True(R.IsMagnetActive());
        Assert.Contains("\"x2\"", screen);
        Assert.Contains("InstaRageUI \"1 x\"", screen);
        SessionManager sm = SessionManager.current;
        Assert.Equal((1, 1, 1), (sm.Bucks, sm.HeadStarts, sm.KeyCards));
        // the money bag counts in 50 or 100 coins, doubled; the magnet draws in the left lane's coins (-365..-321), 2 each
        To(-394);
        Game.Play("swipe up", "wait 2");
        int left = 0;
        foreach (Collider c in GameManager.current.Tracks[0].GetComponentsInChildren<Collider>())
            if (c.CompareTag("Coin") && c.transform.position.x < -1f) left++;
        Assert.True(left < 9, "left lane coins " + left);
        int bag = SessionManager.current.SessionCoins - 28 - 2 * (9 - left);
        Assert.True(bag == 100 || bag == 200, "money bag gave " + bag);
    }

    [Fact]
    public void InstaRageSmashesPoliceCarAndVanForBonusPoints()
    {
        Game.Start(prefs: new[] { "InstaRages=1", "RageModeLevel=6" });
        Game.Play("tap");
        float charge = UIManager.current.GetRageModeChargeAmount();
        Game.Play("wait 1");
        Assert.True(UIManager.current.GetRageModeChargeAmount() > charge);
        JumpSlide();
        To(-290);
        // not full: the double tap spends an insta-rage
        Assert.Contains("(rage ", Game.Play("double"));
        Assert.Equal(0, SessionManager.current.InstaRages);
        Assert.Equal(0f, UIManager.current.GetRageModeChargeAmount());
        CarMove car = Car(GameManager.current.Tracks[0], "Police Car"), van = Car(GameManager.current.Tracks[0], "Swat Van");
        Until(() => car.Destroyed || R.IsDead());
        Assert.True(car.Destroyed);
        Game.Play("swipe left");
        Until(() => van.Destroyed || R.IsDead());
        Assert.True(van.Destroyed);
        Assert.False(R.IsDead());
        Game.Play("wait 3");
        // 100 for the car, 200 for the van, counted into the score
        Assert.Equal(R.Distance / 4f + 300f, SessionManager.current.GameScore, 1f);
    }

    [Fact]
    public void HeadStartSteersByItselfThenTheScoreBoosterDoublesTheScore()
    {
        Game.Start(prefs: new[] { "HeadStarts=1", "ScoreBoosters=1" });
        Assert.Contains("BoosterPanel \"x 1\" [HeadStartBooster]", Game.Play("tap"));
        string screen = Game.Play("click HeadStartBooster");
        Assert.Contains("(invincible, head start)", screen);
        Assert.True(RhinboAutoPilot.current.IsActive);
        Assert.Equal(0, SessionManager.current.HeadStarts);
        // through barriers, roadblocks and cars of the first piece on its own
        Game.Play("wait 5");
        Assert.False(R.IsDead() || RhinboAutoPilot.current.IsActive);
        Assert.True(R.Distance > 400f, "distance " + R.Distance);
        Assert.True(R.IsInvisible());
        Assert.Contains("[ScoreBooster]", Game.Play("show"));
        screen = Game.Play("click ScoreBooster");
        Assert.Contains("\"x2\"", screen);
        Assert.Equal(0, SessionManager.current.ScoreBoosters);
    }

    [Fact]
    public void HeadStart_TheSprinterJacketMakesItLastLonger()
    {
        Game.Start(prefs: new[] { "HeadStarts=1", "CurrentJacket=2", "Jacket_level_2=2" });
        Game.Play("tap", "click HeadStartBooster", "wait 7");
        Assert.True(RhinboAutoPilot.current.IsActive);
        Assert.DoesNotContain("head start", Game.Play("wait 1.5"));
    }

    [Fact]
    public void FirstRunShowsTheTutorialStepsAndEndsAfterRage()
    {
        Game.Start(veteran: false);
        Assert.Equal(0, GameManager.current.GetCurrentLevel());
        Assert.True(StartScene.current.gameObject.activeSelf);
        Game.Play("tap", "wait 1.5");
        Assert.False(StartScene.current.gameObject.activeSelf);
        Assert.True(R.IsRunning());
        Assert.Contains("Arrow up", At(-454, "show"));
        At(-424, "swipe up");
        Assert.Contains("Arrow down", At(-369, "show"));
        At(-338, "swipe down");
        Assert.Contains("Arrow right", At(-284, "show"));
        Game.Play("swipe right");
        Assert.Contains("Arrow left", At(-199, "show"));
        Game.Play("swipe left");
        string rage = At(-109, "show");
        Assert.Contains("TutorialText \"Double tap to go Rage Mode!\"", rage);
        Assert.Contains("(rage ready)", rage);
        Assert.False(SessionManager.current.IsTutorialCompleted);
        Assert.Contains("(rage ", Game.Play("double"));
        string done = Game.Play("wait 3");
        Assert.DoesNotContain("TutorialText", done);
        Assert.False(R.IsDead());
        Assert.True(SessionManager.current.IsTutorialCompleted);
        Assert.Equal(1, GameManager.current.GetCurrentLevel());
    }

    // ---- rules ----

    static void Touch(TouchPhase phase, float x, float y) { Engine.Touch(phase, new Vector2(x, y)); Engine.Frame(); }

    [Fact]
    public void Click_PressesOnlyButtonsOnScreenAndSwitchedOn_ATapOnAWindowStaysThere()
    {
        Game.Start(prefs: new[] { "HeadStarts=1" });
        Assert.StartsWith("no button", Game.Play("click SessionManager.AddCoins 100000"));
        Assert.Equal(0, SessionManager.current.Coins);
        // the game switches the settings off while the load question is open
        Game.Play("click SettingsButton", "tap");
        Assert.Equal(UIManager.GameScreens.Menu, UIManager.current.GameScreen);
        Assert.Contains("[SaveButton (off)]", Game.Play("click LoadButton"));
        Assert.StartsWith("SaveButton is switched off", Game.Play("click SaveButton"));
        // the booster panel has slid away
        Game.Play("click NoButton", "back", "tap", "wait 4.5");
        Assert.StartsWith("no button", Game.Play("click HeadStartBooster"));
        Assert.Equal(1, SessionManager.current.HeadStarts);
    }

    [Fact]
    public void ControlKit_TellsSwipesByMainDirectionFromTapsDoubleTapsAndEscape()
    {
        Game.Start();
        var got = new List<Actions>();
        ControlKit.current.OnSwipe += got.Add;
        // far enough: one swipe by the larger side of the move, however long the finger goes on
        Touch(TouchPhase.Began, 500, 900);
        Touch(TouchPhase.Moved, 700, 960);
        Touch(TouchPhase.Moved, 900, 1000);
        Touch(TouchPhase.Ended, 900, 1000);
        Touch(TouchPhase.Began, 500, 900);
        Touch(TouchPhase.Ended, 440, 600);
        Assert.Equal(new[] { Actions.Right, Actions.Down }, got);
        got.Clear();
        // a small move is a tap; a second tap within 0.3 s a double tap; a third starts over
        for (int i = 0; i < 3; i++)
        {
            Touch(TouchPhase.Began, 500, 900);
            Touch(TouchPhase.Ended, 520, 880);
        }
        Assert.Equal(new[] { Actions.Tap, Actions.DoubleTap, Actions.Tap }, got);
        got.Clear();
        Engine.Run(0.5f);
        Touch(TouchPhase.Began, 500, 900);
        Touch(TouchPhase.Ended, 500, 900);
        Assert.Equal(new[] { Actions.Tap }, got);
        got.Clear();
        Touch(TouchPhase.Began, 500, 900);
        Touch(TouchPhase.Moved, 500, 1100);
        Engine.Key(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(new[] { Actions.Up, Actions.Escape }, got);
    }

    [Fact]
    public void GameManager_PlacesPiecesByExitPicksFreeOnesAndSetsTheLevel()
    {
        Game.Start();
        GameManager gm = GameManager.current;
        GameObject first = gm.GetCurrentTrack();
        // left: turned -90 degrees, its road starting at the left side of the junction square (centre 0,0,-5)
        gm.SpawnTrack(first, "L-Spawn");
        GameObject left = gm.GetNextSpawnedTrack();
        Assert.NotSame(first, left);
        Near(Vector3.left, left.transform.forward);
        Near(new Vector3(-5f, 0f, -5f), left.transform.position - left.transform.forward * 500f);
        gm.SpawnTrack(first, "R-Spawn");
        Assert.Same(left, gm.GetNextSpawnedTrack());
        gm.OnTrackEnter(left);
        Assert.True(gm.GetCurrentTrack() == left && !first.activeSelf && gm.GetNextSpawnedTrack() == null);
        gm.OnTrackEnter(left);
        Assert.Same(left, gm.GetCurrentTrack());
        // right of a piece heading -x: heading +z again; far on, the hardest level
        R.Distance = 2500f;
        Assert.Equal(2, gm.GetCurrentLevel());
        gm.SpawnTrack(left, "R-Spawn");
        GameObject right = gm.GetNextSpawnedTrack();
        Assert.NotSame(left, right);
        Near(Vector3.forward, right.transform.forward);
        Near(left.transform.position - left.transform.forward * 5f + Vector3.forward * 5f, right.transform.position - right.transform.forward * 500f);
        Assert.True(right.transform.Find("Level2").gameObject.activeSelf);
        Assert.False(right.transform.Find("Level1").gameObject.activeSelf);
        // straight on: the same heading, starting at the far end
        gm.OnTrackEnter(right);
        SessionManager.current.IsTutorialCompleted = false;
        Assert.Equal(0, gm.GetCurrentLevel());
        gm.SpawnTrack(right, "S-Spawn");
        GameObject straight = gm.GetNextSpawnedTrack();
        Assert.NotSame(right, straight);
        Near(right.transform.position + Vector3.forward * 500f, straight.transform.position);
        Assert.True(straight.transform.Find("Level0").gameObject.activeSelf);
        Assert.False(straight.transform.Find("Level2").gameObject.activeSelf);
    }

    static GameObject Obstacle(string name, string tag)
    {
        // in the runner's front sensor (z -494..-486) while it stands at the start
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(0f, 1f, -490f);
        go.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 1f);
        return go;
    }

    [Fact]
    public void RhinboSensor_KnowsBarriersCarsRampsAndForgetsWhatLeftOrWasSmashed()
    {
        Game.Start();
        RhinboSensor front = R.GetSensor("AutoPilot Front Sensor");
        Engine.Frame();
        Assert.False(front.IsBlocked() || front.IsCar() || front.isJumpBarier || front.isSlideBarier || front.isRamp);
        Obstacle("Coin", "Coin");
        GameObject jump = Obstacle("Jump Barrier", "Wall");
        Engine.Frame();
        Assert.True(front.isJumpBarier && front.IsBlocked());
        Assert.False(front.isSlideBarier || front.IsCar());
        jump.transform.position = new Vector3(0f, 0f, -400f);
        Engine.Frame();
        Assert.False(front.isJumpBarier || front.IsBlocked());
        GameObject slide = Obstacle("Slide Barrier", "Wall");
        Engine.Frame();
        Assert.True(front.isSlideBarier && front.IsBlocked());
        front.OnSmash(slide.GetInstanceID());
        Assert.False(front.isSlideBarier || front.IsBlocked());
        GameObject ramp = Obstacle("Ramp", "Ramp");
        Engine.Frame();
        Assert.True(front.isRamp && !front.IsBlocked());
        ramp.SetActive(false);
        Engine.Frame();
        Assert.False(front.isRamp);
        CarMove car = Obstacle("Police Car", "Car").AddComponent<CarMove>();
        Engine.Frame();
        Assert.True(front.IsCar() && front.IsBlocked());
        car.Destroyed = true;
        Assert.False(front.IsCar() || front.IsBlocked());
        Obstacle("Swat Van", "Van").AddComponent<CarMove>();
        Engine.Frame();
        Assert.True(front.IsBlocked() && !front.IsCar());
    }

    static int Sirens(CarMove car)
    {
        int n = 0;
        foreach (Transform t in car.GetComponentsInChildren<Transform>())
            if (t.name.Contains("Siren")) n++;
        return n;
    }

    [Fact]
    public void CarMove_DrivesAtTheRunningRunnerAndIsWreckedUntilRecycled()
    {
        Game.Start();
        GameObject track = GameManager.current.Tracks[0];
        CarMove car = Car(track, "Police Car");
        Vector3 start = car.transform.position;
        // 320 m away: drives once the runner runs and comes within 300 m
        car.DriveDistance = 300f;
        Game.Play("wait 1", "tap");
        Near(start, car.transform.position);
        To(-470);
        Assert.True(car.transform.position.z < start.z - 1f);
        Assert.True(car.IsSmashable());
        car.OnHit(Vector3.forward);
        Assert.True(car.Destroyed && !car.IsSmashable());
        Assert.Equal(0, Sirens(car));
        Engine.Frame();
        Assert.True(car.transform.position.y > start.y);
        float z = car.transform.position.z;
        Game.Play("wait 2");
        Assert.Equal(start.y, car.transform.position.y, 0.01f);
        Assert.True(car.transform.position.z > z);
        // the piece recycled and laid again: the car is back, whole
        track.SetActive(false);
        track.SetActive(true);
        Assert.False(car.Destroyed);
        Near(start, car.transform.position);
        Assert.Equal(3, Sirens(car));
        CarMove van = Car(track, "Swat Van");
        van.OnBigJump(Vector3.forward);
        Assert.True(van.Destroyed);
        Engine.Frame();
        Assert.True(van.transform.position.y > 0f);
    }
}
