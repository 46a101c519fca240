using System;
using UnityEngine;

// The start of the game: does the engine's part. Settings: RHINBO_PREFS (folder of the saved game),
// RHINBO_PLAYER (who signs in), RHINBO_API_URL (the save server). Commands are read one a line from stdin.
public static class Program
{
    public static int Main(string[] args)
    {
        string menu = Commands.Start(onScreen: s => Console.WriteLine(s));
        Console.WriteLine(menu);
        string line;
        while (!Commands.Quitted && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(Commands.Run(line));
        }
        if (!Commands.Quitted) Engine.Quit();
        return 0;
    }
}
