using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps static singletons: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start program does, each launch in a folder of its own, and plays typed commands.
static class Game
{
    public static readonly StringWriter Out = new StringWriter();

    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "rhinbo-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    // Writes saved values before a launch (key=value, all strings or ints), as an earlier session would have.
    public static void Prefs(string folder, params string[] pairs)
    {
        Engine.Reset();
        Engine.PrefsFolder = folder;
        foreach (string pair in pairs)
        {
            string[] kv = pair.Split('=');
            if (int.TryParse(kv[1], out int n)) PlayerPrefs.SetInt(kv[0], n); else PlayerPrefs.SetString(kv[0], kv[1]);
        }
        PlayerPrefs.Save();
    }

    // A launch to the main menu. Unless told otherwise, the intro was seen and the tutorial done before.
    public static string Start(string folder = null, bool veteran = true, string player = null, string apiUrl = null, params string[] prefs)
    {
        folder = folder ?? NewFolder();
        if (veteran) Prefs(folder, "ShowIntro=no", "TutorialDone=yes");
        if (prefs.Length > 0) Prefs(folder, prefs);
        Out.GetStringBuilder().Clear();
        Engine.Out = Out;
        Engine.Log = TextWriter.Null;
        return Commands.Start(folder, player ?? "", apiUrl, null, true, 1);
    }

    // Plays the commands; returns the last screen.
    public static string Play(params string[] commands)
    {
        string screen = null;
        foreach (string command in commands) screen = Commands.Run(command);
        return screen;
    }
}
