using System;
using UnityEngine;

// The start of the game: does the engine's part. Settings: RHINBO_PREFS (folder of the saved game),
// RHINBO_PLAYER (who signs in), RHINBO_API_URL (the save server). Commands are read one a line from stdin.
public static class Program
{
    public static int Main(string[] args)
    {
        Action<string> show = s => Console.WriteLine(s);
        Commands.Start(onScreen: show, toMenu: false);
        string line = null;
        // a first launch's intro: while it shows, a typed tap skips it; any other command, or none, lets the loading run on
        while (Commands.Load(show, atIntro: true) && (line = Next()) != null && line.StartsWith("tap"))
            Play(line);
        Commands.Load(show);
        Console.WriteLine(ScreenText.Describe());
        if (line != null && !line.StartsWith("tap")) Play(line);
        while (!Commands.Quitted && (line = Next()) != null)
            Play(line);
        if (!Commands.Quitted) Engine.Quit();
        return 0;
    }

    static string Next()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line != "" && !line.StartsWith("#")) return line;
        }
        return null;
    }

    static void Play(string line)
    {
        Console.WriteLine("> " + line);
        Console.WriteLine(Commands.Run(line));
    }
}
