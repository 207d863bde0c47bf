using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The game keeps static singletons (GameManager.instance, PlayerManager.inst, ...): one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds a scene the way the host does, with a fresh PlayerPrefs file, and drives it the way the
/// host's commands do.
/// </summary>
public static class Play
{
    public static readonly Commands Cmd = new Commands();

    /// <summary>Fresh engine and save file; prefs runs first to write a saved state; then the scene loads and runs seconds.</summary>
    public static void Start(string scene = "Game", float seconds = 8f, Action prefs = null)
    {
        Engine.Reset();
        UnityEngine.Random.Seed(12345);
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "mytps-" + Guid.NewGuid() + ".txt");
        prefs?.Invoke();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Run(seconds);
    }

    public static GameObject Go(string name) => Object.FindByName(name);

    public static T Get<T>(string name) where T : Component => Go(name).GetComponent<T>();

    public static string Text(string name) => Go(name).GetComponentInChildren<Text>().text;

    /// <summary>Runs one host command line and returns what it printed.</summary>
    public static string Do(string line) => Cmd.Run(line);

    public static void Wait(float seconds) => Engine.Run(seconds);
}
