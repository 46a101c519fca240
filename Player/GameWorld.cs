using System;
using System.Globalization;
using UnityEngine;

// The Game scene's world: the runner, the pools, the track pieces and the mystery boxes.
public static partial class Scenes
{
    public const float Lane = 3f;
    // the magnet's volume meets only coins
    const int CoinLayer = 8, MagnetLayer = 9;

    static Rhinbo BuildRhinbo()
    {
        // the run starts 5 m into Tracks[0], which lies at the origin: its road runs from z = -500 to 0
        GameObject go = Go("Rhinbo", null, new Vector3(0f, 0f, -495f));
        go.tag = "Player";
        CharacterController cc = go.AddComponent<CharacterController>();
        cc.height = 3.5f;
        cc.center = new Vector3(0f, 1.75f, 0f);
        cc.radius = 1f;
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.AddComponent<Animator>();
        Rhinbo r = go.AddComponent<Rhinbo>();
        r.speed = 20f;
        Transform t = go.transform;
        r.RhinboBody = Go("Body", t).AddComponent<SkinnedMeshRenderer>();
        r.RhinboBody.material = Mat("Rhinbo");
        r.RhinboJacket = Go("Jacket", t).AddComponent<SkinnedMeshRenderer>();
        r.RhinboJacket.material = Mat("Jacket");
        Go("Face", t).AddComponent<SkinnedMeshRenderer>().material = Mat("Face");
        foreach (int hat in new[] { 3, 6, 9 })
            Go("Hat " + hat, t, new Vector3(0f, 3.5f, 0f), false);
        r.SlideEffect = Fx("SlideEffect", t, 0.7f);
        r.JumpLandEffect = Fx("JumpLandEffect", t);
        r.DeathEffect = Fx("DeathEffect", t, 1f);
        r.GroundPoundEffect = Fx("GroundPoundEffect", t, 1f);
        r.GroundRockHitEffect = Fx("GroundRockHitEffect", t, 1f);
        r.SmashEffect = Fx("SmashEffect", t);
        r.ChargeEffect = Fx("ChargeEffect", t);
        r.RageModeEffect = Fx("RageModeEffect", t, 1f);
        r.RageModeObstacleHitEffects = Many(2, i => Fx("ObstacleHitEffect" + (i + 1), t, 1f));
        r.Magnet = Go("Magnet", t, default(Vector3), false);
        // across the three lanes from any lane, and a little ahead
        Box(r.Magnet, new Vector3(0f, 1.75f, 4f), new Vector3(15f, 4f, 10f), true);
        r.Magnet.layer = MagnetLayer;
        Physics.IgnoreLayerCollision(MagnetLayer, 0);
        r.Sensors = new[] {
            Sensor("AutoPilot Front Sensor", t, new Vector3(0f, 2.5f, 5f), new Vector3(2f, 4f, 8f)),
            Sensor("LeftDodge", t, new Vector3(-3f, 2f, 1f), new Vector3(2f, 3f, 6f)),
            Sensor("RightDodge", t, new Vector3(3f, 2f, 1f), new Vector3(2f, 3f, 6f)) };
        return r;
    }

    static RhinboSensor Sensor(string name, Transform runner, Vector3 center, Vector3 size)
    {
        GameObject go = Go(name, runner);
        Box(go, center, size, true);
        // a body of its own: what it senses is not the runner's touch
        go.AddComponent<Rigidbody>().isKinematic = true;
        return go.AddComponent<RhinboSensor>();
    }

    // ---- pools ----

    static void BuildPool()
    {
        PoolManager p = Go("PoolManager", null).AddComponent<PoolManager>();
        p.CollectStarEffectPrefab = Prefab(Fx("CollectStar", null));
        p.HighJumpCarSmashEffectPrefab = Prefab(Fx("HighJumpCarSmash", null, 1f));
        p.CarSmashEffect = Prefab(Fx("CarSmash", null, 1f));
        p.SmokeTrail = Prefab(Go("SmokeTrail", null));
        p.Decorations100MeterPrefabs = new[] { Prefab(Go("Building 100", null)) };
        p.Decorations50MeterPrefabs = new[] { Prefab(Go("Billboard 50", null)) };
        p.CoinPrefab = Prefab(Pickup("yellowcoin", "Coin"));
        p.RedCoinPrefab = Prefab(Pickup("redcoin", "Coin"));
        p.BlueCoinPrefab = Prefab(Pickup("bluecoin", "Coin"));
        // the names PoolManager.GetGameItem and Rhinbo.CollectPickups go by
        p.CommonGameItemPrefabs = Items("Magnet", "Money Bag");
        p.RareGameItemPrefabs = Items("Instarage", "Score Multiplayer", "Head Start");
        p.EpicGameItemPrefabs = Items("Key Card", "Coin Multiplayer", "Big Bucks");
        p.SirenPrefab = Prefab(Go("Siren", null));
        p.SirenLightEffectPrefabs = new[] { Prefab(Go("Blue Siren Light", null)), Prefab(Go("Red Siren Light", null)) };
    }

    static GameObject Prefab(GameObject go) { return Engine.Prefab(go); }

    static GameObject Pickup(string name, string tag)
    {
        GameObject go = Go(name, null);
        go.tag = tag;
        go.layer = tag == "Coin" ? CoinLayer : 0;
        Box(go, Vector3.zero, new Vector3(1.5f, 1.5f, 1.5f), true);
        return go;
    }

    static GameObject[] Items(params string[] names)
    {
        return Many(names.Length, i => Prefab(Pickup(names[i], "Pickups")));
    }

    // ---- track pieces ----

    // What lies on each level of a piece, z from the entry (-500) to the far end (0), lane -1 (left), 0, 1 (right):
    // coins LANE Z1 Z2 | item LANE Z | jump Z | slide Z | block LANE Z | car/van/tram/lorry LANE Z | tut NAME Z | deco NAME X Z |
    // ramp LANE Z (from Z up onto the roof of a tram, 4.25 m high)
    static readonly string[] StraightLevels = {
        "tut Jump -455; jump -415; tut Slide -370; slide -330; tut Right -285; block 0 -245; tut Left -200; block 1 -160; tut Rage -110",
        "coins 0 -470 -425; item 0 -410; jump -385; coins -1 -365 -320; slide -300; coins 1 -280 -240; car 0 -175; block 1 -140; " +
        "item -1 -120; van -1 -90; coins 0 -80 -40; tram 1 -45; deco Billboard50 -9 -300; deco Billboard50 9 -100; " +
        "ramp 1 -470; car 1 -380; car 1 -360",
        "coins -1 -470 -430; car 0 -380; block 1 -380; jump -330; item 0 -320; slide -280; van 1 -220; block 0 -200; coins -1 -200 -160; " +
        "car -1 -120; lorry 1 -100; jump -60; coins 0 -50 -20; deco Billboard50 -9 -300; deco Billboard50 9 -100" };
    static readonly string[] JunctionLevels = {
        "tut {turn} -60",
        "coins 0 -470 -430; jump -400; item 1 -380; car 1 -300; coins -1 -300 -260; slide -220; block 0 -160; coins 1 -150 -100; " +
        "item 0 -80; coins 0 -60 -20; deco Billboard50 9 -250",
        "car 0 -420; block -1 -400; jump -350; van -1 -300; slide -260; block 1 -200; car 1 -150; coins 0 -140 -100; jump -80; " +
        "coins 0 -60 -20; deco Billboard50 -9 -250" };

    static GameObject BuildTrack(string name, char exit)
    {
        GameObject go = Go(name, null);
        Transform t = go.transform;
        bool junction = exit != 'S';
        if (junction)
        {
            Ground(t, -255f, 490f);
            Ground(t, -5f, 10f);
            Solid("Turn " + exit, "Turn", t, 0f, -5f, new Vector3(10f, 10f, 10f), 0f, true);
            Solid("End Wall", "Wall", t, 0f, 0.5f, new Vector3(10f, 6f, 1f));
        }
        else
            Ground(t, -250f, 500f);
        Solid("Entry", "Entry", t, 0f, -495f, new Vector3(10f, 10f, 10f), 0f, true);
        Solid("Spawn", exit + "-Spawn", t, 0f, -250f, new Vector3(10f, 20f, 10f), 0f, true);
        Transform environment = Go("Environment", t).transform;
        for (int i = 0; i < 5; i++)
            foreach (float x in new[] { -15f, 15f })
                Go("Building 100", environment, new Vector3(x, 0f, -450f + 100f * i)).tag = "Decorations";
        string[] levels = junction ? JunctionLevels : StraightLevels;
        for (int i = 0; i < levels.Length; i++)
            BuildLevel(Go("Level" + i, t).transform, levels[i].Replace("{turn}", exit == 'L' ? "Left" : "Right"));
        go.AddComponent<Track>();
        go.SetActive(false);
        return go;
    }

    static void Ground(Transform track, float z, float length)
    {
        Box(Go("Ground", track), new Vector3(0f, -0.5f, z), new Vector3(10f, 1f, length)).gameObject.tag = "Ground";
    }

    static GameObject Solid(string name, string tag, Transform parent, float x, float z, Vector3 size, float bottom = 0f, bool trigger = false)
    {
        GameObject go = Go(name, parent, new Vector3(x, 0f, z));
        go.tag = tag;
        Box(go, new Vector3(0f, bottom + size.y / 2f, 0f), size, trigger);
        return go;
    }

    static void BuildLevel(Transform level, string layout)
    {
        Transform coins = Go("Coins", level).transform, items = Go("Items", level).transform;
        Transform obstacles = Go("Obstacles", level).transform, environment = Go("Environment", level).transform;
        foreach (string entry in layout.Split(';'))
        {
            string[] a = entry.Trim().Split(' ');
            Func<int, float> f = i => float.Parse(a[i], CultureInfo.InvariantCulture);
            switch (a[0])
            {
                case "coins":
                    for (float z = f(2); z <= f(3); z += 5.5f)
                        Go("Coin", coins, new Vector3(f(1) * Lane, 1f, z)).tag = "Coin";
                    break;
                case "item": Go("Item", items, new Vector3(f(1) * Lane, 1f, f(2))); break;
                case "jump": Solid("Jump Barrier", "Wall", obstacles, 0f, f(1), new Vector3(10f, 1.5f, 1f)); break;
                case "slide": Solid("Slide Barrier", "Wall", obstacles, 0f, f(1), new Vector3(10f, 1.5f, 1f), 2.5f); break;
                case "block": Solid("Roadblock", "Blockade", obstacles, f(1) * Lane, f(2), new Vector3(2.5f, 3f, 2f)); break;
                case "tram": Solid("Tram", "BigCar", obstacles, f(1) * Lane, f(2), new Vector3(2.6f, 3.5f, 12f)); break;
                case "lorry": Solid("Big lorry", "BigCar", obstacles, f(1) * Lane, f(2), new Vector3(2.6f, 3.5f, 8f)); break;
                case "car":
                case "van":
                    GameObject car = Solid(a[0] == "car" ? "Police Car" : "Swat Van", a[0] == "car" ? "Car" : "Van", obstacles, f(1) * Lane, f(2),
                        a[0] == "car" ? new Vector3(2f, 1.8f, 4f) : new Vector3(2.4f, 2.6f, 5f));
                    car.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                    car.AddComponent<Rigidbody>().isKinematic = true;
                    car.AddComponent<CarMove>();
                    break;
                case "ramp":
                    // boxes are all the physics knows: the ramp rises in steps low enough to climb as ledges
                    GameObject ramp = Solid("Ramp", "Ramp", obstacles, f(1) * Lane, f(2), new Vector3(2.6f, 0.25f, 1f));
                    for (int i = 2; i <= 17; i++)
                        Box(ramp, new Vector3(0f, i * 0.125f, i - 1f), new Vector3(2.6f, i * 0.25f, 1f));
                    GameObject tram = Solid("Tram", "BigCar", obstacles, f(1) * Lane, f(2) + 22.5f, new Vector3(2.6f, 4f, 12f));
                    Solid("Roof", "VehicleRoof", tram.transform, 0f, 0f, new Vector3(2.6f, 0.25f, 12f), 4f);
                    break;
                case "tut": Solid(a[1], "Tutorial", obstacles, 0f, f(2), new Vector3(10f, 10f, 2f), 0f, true); break;
                case "deco": Go(a[1], environment, new Vector3(f(2), 0f, f(3))); break;
            }
        }
    }

    // ---- mystery boxes ----

    static void BuildMysteryBoxes(UIManager ui, Transform canvas)
    {
        // far above the road, so that taps on them reach nothing else
        GameObject go = Go("MysteryBoxes", null, new Vector3(0f, 500f, 0f), false);
        ui.MysteryBoxes = go;
        Mysterybox m = go.AddComponent<Mysterybox>();
        m.MysteryBoxCamera = Go("MysteryBox Camera", go.transform).AddComponent<Camera>();
        m.MysteryBoxes = new GameObject[3];
        m._animators = new Animator[3];
        m.Sparkles = new GameObject[3];
        m.RevealEffects = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // on screen at a quarter, half and three quarters of the width, halfway up
            var tap = new Vector2(Screen.width * (i + 1) / 4f, Screen.height / 2f);
            Ray ray = m.MysteryBoxCamera.ScreenPointToRay(new Vector3(tap.x, tap.y, 0f));
            GameObject box = Go("MysteryBox" + (i + 1), go.transform);
            box.transform.position = ray.GetPoint(10f);
            Box(box, Vector3.zero, new Vector3(1.2f, 1.2f, 1.2f));
            m.MysteryBoxes[i] = box;
            m._animators[i] = box.AddComponent<Animator>();
            m.Sparkles[i] = Go("Sparkles", box.transform, default(Vector3), false);
            m.RevealEffects[i] = Go("RevealEffect", box.transform, default(Vector3), false);
            BoxTaps[box] = tap;
        }
        m.PrizesPrefabs = Many(5, i => Prefab(Go(new[] { "Money Bag", "Head Start", "Instarage", "Big Bucks", "Score Booster" }[i], null)));
        m.TapToUnlock = Txt("TapToUnlock", canvas, "Tap a box to open it!", false);
        m.KeycardIcon = Img("KeycardIcon", canvas, null, false).gameObject;
        m.KeycardCount = Txt("KeycardCount", canvas, "", false);
        m.PrizeText = Txt("PrizeText", canvas, "", false);
        m.RateWindow = ui.RateWindow;
        ui.MysteryboxTapToUnlock = m.TapToUnlock.gameObject;
        ui.MysteryboxKeycardIcon = m.KeycardIcon;
        ui.MysteryBoxKeycardCount = m.KeycardCount.gameObject;
        ui.MysteryBoxPrizeText = m.PrizeText.gameObject;
    }
}
