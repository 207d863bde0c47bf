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

    static string saveFile;

    /// <summary>Fresh engine and save file (the last test's is deleted); prefs runs first to write a saved state; then the scene loads and runs seconds.</summary>
    public static void Start(string scene = "Game", float seconds = 8f, Action prefs = null)
    {
        Engine.Reset();
        if (saveFile != null)
        {
            File.Delete(saveFile);
        }
        UnityEngine.Random.Seed(12345);
        PlayerPrefs.FilePath = saveFile = Path.Combine(Path.GetTempPath(), "mytps-" + Guid.NewGuid() + ".txt");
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

    /// <summary>A save past the intro.</summary>
    public static void Played() => PlayerPrefs.SetInt("FirstPlay", 1);

    public static bool Shown(string name)
    {
        GameObject g = Go(name);
        return g != null && g.activeSelf;
    }

    /// <summary>Holds the Fire button for seconds.</summary>
    public static void Fire(float seconds)
    {
        Do("press Fire");
        Wait(seconds);
        Do("release Fire");
    }

    /// <summary>Gets into the parked car (x -2) or bike (x 6).</summary>
    public static void GetIn(float x)
    {
        Do("move Player " + x + ",0,-12");
        Do("call GameManager GameManager GetInOut 0");
        Wait(3.5f);
    }

    /// <summary>Walks into the repeat point at x and taps through its dialogue; the mission then seats the player in its car.</summary>
    public static void TakeMission(int x)
    {
        Do("move Player " + x + ",0,30");
        for (int i = 0; i < 2; i++)
        {
            Wait(1);
            Do("tap DialogeTouch");
        }
        Wait(5);
        Xunit.Assert.Equal(MyTPS.CharState.car, Get<MyTPS.StatesManager>("Player").curState);
    }

    /// <summary>What a prints to the console.</summary>
    public static string Log(Action a)
    {
        TextWriter was = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try
        {
            a();
        }
        finally
        {
            Console.SetOut(was);
        }
        return w.ToString();
    }
}
