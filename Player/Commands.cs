using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The player's side: starts the game and turns typed commands into touches, keys and button presses,
// then runs a few frames and answers with what is on screen.
public static class Commands
{
    public const string Help =
        "tap | tap X Y | double | swipe up|down|left|right | back | click Component.Method [arg] | click ButtonName | wait SECONDS | show | quit";

    // true once the game has quit (the quit command, or the game's own Application.Quit)
    public static bool Quitted { get { return Engine.HasQuit; } }

    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    // Settings come from the arguments, else from RHINBO_PREFS, RHINBO_PLAYER, RHINBO_API_URL, RHINBO_NEW_GAME, else defaults.
    // Boots the Loading scene and runs frames until the main menu is up; onScreen sees each new loading screen.
    // toMenu false: returns as soon as the Loading scene is up (to watch or skip the intro, or to Load on).
    // seed: the same game every time (tips, pieces, items, prizes).
    public static string Start(string prefsFolder = null, string playerName = null, string apiUrl = null, Action<string> onScreen = null, bool toMenu = true, int? seed = null)
    {
        // a launch: nothing left of a previous game in this process (tests start many)
        Engine.Reset();
        Engine.PrefsFolder = prefsFolder ?? Environment.GetEnvironmentVariable("RHINBO_PREFS") ?? "playerdata";
        Directory.CreateDirectory(Engine.PrefsFolder);
        Engine.PlayerName = playerName ?? Environment.GetEnvironmentVariable("RHINBO_PLAYER");
        Scenes.ApiUrl = apiUrl ?? Environment.GetEnvironmentVariable("RHINBO_API_URL") ?? "http://127.0.0.1:8085/";
        string[] promo = (Environment.GetEnvironmentVariable("RHINBO_NEW_GAME") ?? "").Split('|');
        if (promo.Length == 3) { Scenes.NewGameCode = promo[0]; Scenes.NewGameTitle = promo[1]; Scenes.NewGameURL = promo[2]; }
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        SaveMe.Attempts = 0;
        typeof(UIManager).GetField("_autoStartRunOnReload", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        MissionManager.current.Reload();
        Scenes.Register();
        firstLaunch = PlayerPrefs.GetString("ShowIntro", "yes") == "yes";
        Engine.Boot("Loading");
        if (toMenu) Load(onScreen);
        return ScreenText.Describe();
    }

    static bool firstLaunch;

    // Runs the loading on until the main menu is up; onScreen sees each new loading screen.
    // atIntro: stops while a first launch's intro shows, and then returns true.
    public static bool Load(Action<string> onScreen = null, bool atIntro = false)
    {
        string last = null;
        int inGame = 0;
        for (int frame = 0; frame < 6000 && inGame < 2; frame++)
        {
            if (atIntro && firstLaunch && IntroShows()) return true;
            Engine.Frame();
            if (SceneManager.GetActiveScene().name == "Game") inGame++;
            else if (onScreen != null)
            {
                string s = ScreenText.Describe();
                if (s != last) onScreen(last = s);
            }
        }
        return false;
    }

    // the intro is up, its first panel coming in
    static bool IntroShows()
    {
        foreach (GameObject o in Engine.Objects)
            if (o.name == "IntroImage1" && o.activeInHierarchy) return ((RectTransform)o.transform).anchoredPosition.x < 1080f;
        return false;
    }

    // One command; returns the screen after it (or what went wrong).
    public static string Run(string line)
    {
        string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return ScreenText.Describe();
        Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        string said = null;
        switch (a[0].ToLowerInvariant())
        {
            case "tap":
                float x = 0f, y = 0f;
                if (a.Length >= 3 && !(F(a[1], out x) && F(a[2], out y))) return "tap | tap X Y";
                Vector2 p = a.Length >= 3 ? new Vector2(x, y) : centre;
                Engine.Touch(TouchPhase.Began, p);
                Engine.Touch(TouchPhase.Ended, p);
                Frames(2);
                // a next tap is no double tap (ControlKit.DoubleTapTime)
                Engine.Run(0.32f);
                break;
            case "double":
                for (int i = 0; i < 2; i++)
                {
                    Engine.Touch(TouchPhase.Began, centre);
                    Engine.Touch(TouchPhase.Ended, centre);
                }
                Frames(4);
                Engine.Run(0.32f);
                break;
            case "swipe":
                if (a.Length < 2) return "swipe up|down|left|right";
                Vector2 d = a[1] == "up" ? new Vector2(0f, 1f) : a[1] == "down" ? new Vector2(0f, -1f) : a[1] == "left" ? new Vector2(-1f, 0f) : a[1] == "right" ? new Vector2(1f, 0f) : Vector2.zero;
                if (d == Vector2.zero) return "swipe up|down|left|right";
                float length = Screen.width / 3f;
                Engine.Touch(TouchPhase.Began, centre);
                Engine.Touch(TouchPhase.Moved, centre + d * (length / 2f));
                Engine.Touch(TouchPhase.Moved, centre + d * length);
                Engine.Touch(TouchPhase.Ended, centre + d * length);
                Frames(4);
                Engine.Run(0.1f);
                break;
            case "back":
                Engine.Key(KeyCode.Escape);
                Frames(1);
                Engine.Run(0.1f);
                break;
            case "click":
                if (a.Length < 2) return "click Component.Method [arg] | click ButtonName";
                said = Click(string.Join(" ", a, 1, a.Length - 1));
                Engine.Run(0.1f);
                break;
            case "wait":
                if (a.Length < 2 || !F(a[1], out float seconds)) return "wait SECONDS";
                Engine.Run(seconds);
                break;
            case "show":
                break;
            case "quit":
                Engine.Quit();
                return "[quit]";
            default:
                return "unknown command: " + line.Trim() + "\n" + Help;
        }
        return said != null ? said + "\n" + ScreenText.Describe() : ScreenText.Describe();
    }

    static bool F(string s, out float f) { return float.TryParse(s, NumberStyles.Float, Inv, out f); }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    // Presses a button on screen by its name, or by the call it is registered with (Scenes.Clicks); a switched-off one takes no press.
    static string Click(string target)
    {
        string off = null;
        foreach (var kv in Scenes.Clicks)
            if (kv.Key && (kv.Key.name == target || kv.Value.call == target) && OnScreen(kv.Key))
            {
                if (!kv.Key.GetComponent<Button>().enabled) { off = kv.Key.name + " is switched off"; continue; }
                kv.Value.press();
                return null;
            }
        return off ?? "no button " + target + " on screen";
    }

    // on screen: it and every panel it is on switched on, and none slid away
    static bool OnScreen(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (!ScreenText.Visible(t.gameObject)) return false;
        return true;
    }
}
