using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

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
    // toMenu false: returns as soon as the Loading scene is up (to watch or skip the intro).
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
        Engine.Boot("Loading");
        if (!toMenu) return ScreenText.Describe();
        string last = null;
        int inGame = 0;
        for (int frame = 0; frame < 6000 && inGame < 2; frame++)
        {
            Engine.Frame();
            if (SceneManager.GetActiveScene().name == "Game") inGame++;
            else if (onScreen != null)
            {
                string s = ScreenText.Describe();
                if (s != last) onScreen(last = s);
            }
        }
        return ScreenText.Describe();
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
                Vector2 p = a.Length >= 3 ? new Vector2(F(a[1]), F(a[2])) : centre;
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
                said = Click(a[1], a.Length > 2 ? string.Join(" ", a, 2, a.Length - 2) : null);
                Engine.Run(0.1f);
                break;
            case "wait":
                if (a.Length < 2) return "wait SECONDS";
                Engine.Run(F(a[1]));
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

    static float F(string s) { return float.Parse(s, NumberStyles.Float, Inv); }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    // Presses a button on screen by its name, or calls a public method of the active component of that type (or a static one).
    static string Click(string target, string arg)
    {
        int dot = target.IndexOf('.');
        if (dot < 0)
        {
            foreach (var kv in Scenes.Clicks)
                if (kv.Key && kv.Key.activeInHierarchy && kv.Key.name == target)
                {
                    kv.Value.press();
                    return null;
                }
            return "no button " + target + " on screen";
        }
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Type type = Find(typeof(UIManager).Assembly, typeName) ?? Find(typeof(GameObject).Assembly, typeName);
        if (type == null) return "no component " + typeName;
        MethodInfo method = null;
        foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            if (m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1)) method = m;
        if (method == null) return "no method " + target + (arg == null ? "()" : "(arg)");
        object instance = null;
        if (!method.IsStatic)
        {
            instance = Instance(type);
            if (instance == null) return "no active " + typeName + " on screen";
        }
        object[] args = null;
        if (arg != null)
        {
            Type p = method.GetParameters()[0].ParameterType;
            try { args = new[] { p == typeof(bool) ? bool.Parse(arg) : p == typeof(string) ? arg : Convert.ChangeType(arg, p, Inv) }; }
            catch (Exception) { return "cannot read '" + arg + "' as " + p.Name; }
        }
        object result;
        try { result = method.Invoke(instance, args); }
        catch (TargetInvocationException e) { return target + " failed: " + e.InnerException; }
        if (result is IEnumerator routine && instance is MonoBehaviour mb) { mb.StartCoroutine(routine); return null; }
        return method.ReturnType == typeof(void) ? null : "=> " + result;
    }

    static Type Find(Assembly assembly, string name)
    {
        foreach (Type t in assembly.GetTypes())
            if (t.Name == name) return t;
        return null;
    }

    // the instance on screen: its object active
    static Component Instance(Type type)
    {
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.activeInHierarchy) continue;
            Component c = go.GetComponent(type);
            if (c != null) return c;
        }
        return null;
    }
}
