using System;
using System.Collections.Generic;
using Elreno.Adrotator;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The two scenes of the game, built from blank placeholders as Unity would load them: objects, components and
// the values of their public fields. Art (sprites, clips, materials) is blank; what the player reads is text.
public static partial class Scenes
{
    // the save server SettingsWindow posts to (RHINBO_API_URL)
    public static string ApiUrl = "http://127.0.0.1:8085/";
    // cross-promotion of a new game (MyAdRotator.NewGame*, RHINBO_NEW_GAME "code|title|url"): empty = none configured
    public static string NewGameCode = string.Empty, NewGameTitle = string.Empty, NewGameURL = string.Empty;

    // what a button does when pressed (Unity keeps this as the button's OnClick in the scene)
    public static readonly Dictionary<GameObject, (string call, Action press)> Clicks = new Dictionary<GameObject, (string, Action)>();
    // panels that slide out of view instead of being switched off: hidden at or beyond this x
    public static readonly Dictionary<RectTransform, float> SlideOut = new Dictionary<RectTransform, float>();
    // images that show a level by how much they are filled
    public static readonly HashSet<Image> Filled = new HashSet<Image>();
    // where the mystery boxes are on screen (through the mystery box camera)
    public static readonly Dictionary<GameObject, Vector2> BoxTaps = new Dictionary<GameObject, Vector2>();

    public static void Register()
    {
        Engine.RegisterScene("Loading", BuildLoading);
        Engine.RegisterScene("Game", BuildGame);
        EventSystem.UiAt = OnWindow;
    }

    // an open window covers the screen but a tenth of it at each edge: a touch there is over the UI
    static bool OnWindow(Vector2 p)
    {
        if (p.x < Screen.width * 0.1f || p.x > Screen.width * 0.9f || p.y < Screen.height * 0.1f || p.y > Screen.height * 0.9f) return false;
        foreach (GameObject root in Engine.Objects)
            if (root.name == "Canvas" && root.transform.parent == null && root.activeInHierarchy)
                foreach (Transform w in root.transform)
                    if (w.name.EndsWith("Window") && ScreenText.Visible(w.gameObject)) return true;
        return false;
    }

    // ---- placeholders ----

    static GameObject Go(string name, Transform parent, Vector3 position = default(Vector3), bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        if (!active) go.SetActive(false);
        return go;
    }

    static GameObject Ui(string name, Transform parent, bool active = true, float x = 0f, float y = 0f)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        Rect(go).anchoredPosition = new Vector2(x, y);
        if (!active) go.SetActive(false);
        return go;
    }

    static RectTransform Rect(GameObject go) { return (RectTransform)go.transform; }
    static RectTransform Rect(Component c) { return (RectTransform)c.transform; }

    static Text Txt(string name, Transform parent, string text, bool active = true)
    {
        Text t = Ui(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent, Sprite sprite = null, bool active = true)
    {
        Image i = Ui(name, parent, active).AddComponent<Image>();
        i.sprite = sprite ?? Art();
        return i;
    }

    static GameObject Btn(string name, Transform parent, string call, Action press, bool active = true)
    {
        GameObject go = Img(name, parent, null, active).gameObject;
        go.AddComponent<Button>();
        Clicks[go] = (call, press);
        return go;
    }

    static Sprite Art(string name = "") { return new Sprite { name = name }; }
    static Material Mat(string name) { return new Material { name = name }; }
    static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

    static T[] Many<T>(int count, Func<int, T> make)
    {
        var a = new T[count];
        for (int i = 0; i < count; i++) a[i] = make(i);
        return a;
    }

    static GameObject Fx(string name, Transform parent, float seconds = 0.5f)
    {
        GameObject go = Go(name, parent, default(Vector3), false);
        go.AddComponent<Effect>().Duration = seconds;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
    {
        var b = go.AddComponent<BoxCollider>();
        b.center = center;
        b.size = size;
        b.isTrigger = trigger;
        return b;
    }

    // ---- Loading ----

    static void BuildLoading()
    {
        Transform canvas = Ui("Canvas", null).transform;
        Loading loading = canvas.gameObject.AddComponent<Loading>();
        loading.Splash = Img("Splash", canvas, null, false).gameObject;
        loading.Poster = Img("Poster", canvas, null, false).gameObject;
        GameObject intro = Ui("Intro", canvas, false);
        loading.Intro = intro;
        loading.IntroBackground = intro.AddComponent<Image>();
        // the comic panels start out of view: from the right, from the left, from below
        loading.IntroImages = new[] {
            Rect(Img("IntroImage1", intro.transform)), Rect(Img("IntroImage2", intro.transform)), Rect(Img("IntroImage3", intro.transform)) };
        loading.IntroImages[0].anchoredPosition = new Vector2(1080f, 0f);
        loading.IntroImages[1].anchoredPosition = new Vector2(-1080f, 0f);
        loading.IntroImages[2].anchoredPosition = new Vector2(0f, -255f - 1920f);
        loading.TapToSkip = Txt("TapToSkip", canvas, "Tap To Skip", false).gameObject;
        GameObject loadingObj = Ui("LoadingObj", canvas, false);
        Txt("Label", loadingObj.transform, "Loading...");
        loading.LoadingObj = loadingObj;
        loading.LoadingBar = Rect(Img("LoadingBar", loadingObj.transform));
        GameObject tips = Ui("TipsWindow", canvas, false);
        loading.TipsWindow = tips;
        string[] tipTexts = {
            "Swipe down when a police car is right in front of you to charge it!",
            "Double tap when the rage bar is full: nothing stops a raging rhino.",
            "Keycards open mystery boxes after the run.",
            "Complete missions to raise your score multiplier." };
        loading.Tips = Many(tipTexts.Length, i => Txt("Tip" + (i + 1), tips.transform, tipTexts[i], false).gameObject);
        loading.SoundManagerPrefab = SoundManagerPrefab();

        Go("SessionManager", null).AddComponent<SessionManager>();
        Go("ShopManager", null).AddComponent<ShopManager>();
        Go("SocialManager", null).AddComponent<SocialManager>();
        Go("Leaderboards", null).AddComponent<Leaderboards>();
        GameObject ads = Go("AdRotator", null);
        MyAdRotator rotator = ads.AddComponent<MyAdRotator>();
        rotator.NewGameCode = NewGameCode;
        rotator.NewGameTitle = NewGameTitle;
        rotator.NewGameURL = NewGameURL;
        rotator.NewGameIcon = NewGameTitle != string.Empty ? Art(NewGameTitle) : null;
        // the five networks are internal to the game's assembly, as the adapter classes are
        foreach (string network in new[] { "Admob", "AdColonyAds", "ChartboostAds", "UnityAds", "VungleAds" })
            ads.AddComponent(typeof(MyAdRotator).Assembly.GetType("Elreno.Adrotator." + network, true));
    }

    static GameObject SoundManagerPrefab()
    {
        GameObject go = Go("SoundManager", null);
        SoundManager s = go.AddComponent<SoundManager>();
        s.MusicAudioSource = Go("Music", go.transform).AddComponent<AudioSource>();
        s.MusicAudioSource.clip = Clip("Music", 120f);
        s.MusicAudioSource.loop = true;
        s.SFXLoopAudioSource = Go("ScoreLoop", go.transform).AddComponent<AudioSource>();
        s.SFXLoopAudioSource.clip = Clip("ScoreCount", 0.5f);
        s.SFXLoopAudioSource.loop = true;
        foreach (var f in typeof(SoundManager).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(s, Clip(f.Name, 0.3f));
        return Engine.Prefab(go);
    }
}
