using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// The start: `dotnet run --project host [-- --prefs FILE]` loads scene "Game" and reads one
    /// command a line from standard input until `quit` or the end of input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string prefs = "playerprefs.txt";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--prefs")
                {
                    prefs = args[i + 1];
                }
            }
            PlayerPrefs.FilePath = Path.GetFullPath(prefs);
            Scenes.Register();
            SceneManager.LoadScene("Game");
            Engine.Step();
            Console.WriteLine("scene Game loaded; type help for the commands");
            Commands commands = new Commands();
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected && line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line);
                }
                if (line.Trim() == "quit")
                {
                    break;
                }
                string r = commands.Run(line);
                if (r.Length > 0)
                {
                    Console.WriteLine(r);
                }
            }
            return 0;
        }
    }

    /// <summary>The scene builders, by index and name, as the build settings list them.</summary>
    public static class Scenes
    {
        public static void Register()
        {
            SceneManager.Register(0, "Game", GameScene.Build);
            SceneManager.Register(1, "MainMenu", MainMenuScene.Build);
        }
    }
}
