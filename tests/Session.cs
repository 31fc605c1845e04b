using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the example does: its scenes on a fresh engine, typed commands, and the ad
/// server from stubs/adserver as the HTTP proxy for the game's fixed addresses.
/// </summary>
static class Session
{
    static Session()
    {
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Game.csproj")))
            root = Path.GetDirectoryName(root);
        var start = new ProcessStartInfo("python3", Path.Combine(root, "stubs", "adserver", "server.py")) { RedirectStandardOutput = true };
        var server = Process.Start(start);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.StandardOutput.ReadLine());
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill();
        Scenes.Register();
    }

    /// <summary>Boots on the loading screen with these saved values.</summary>
    public static void Start(int unlockedLevel = 1, ControlType control = ControlType.SteerControl)
    {
        Engine.Reset();
        LoadingScript.LevelName = "Garage";
        PlayerPrefs.SetInt(GameTools.UnlockedLevelSaveName, unlockedLevel);
        PlayerPrefs.SetInt(GameTools.ControlSaveName, (int)control);
        Engine.Load("Loading");
    }

    public static void Garage(int unlockedLevel = 1, ControlType control = ControlType.SteerControl)
    {
        Start(unlockedLevel, control);
        Do("wait 3.2");
    }

    /// <summary>Starts a level with the first car, closes the tutorial and waits out the countdown.</summary>
    public static void Race(int level = 1, int unlockedLevel = 1, ControlType control = ControlType.SteerControl)
    {
        Garage(unlockedLevel, control);
        Do("Menu LevelButtonsClick " + level, "Menu MenuButtonsClicks Start", "wait 5.5");
        Do((control == ControlType.TiltControl ? "Tilt" : "Touch") + "Tutorial SetActive False", "wait 3.1");
    }

    public static void Do(params string[] lines)
    {
        foreach (var line in lines)
            Assert.True(Commands.Run(line), line);
    }

    /// <summary>What the game prints while it runs the commands.</summary>
    public static string Said(params string[] lines)
    {
        return Output(() => Do(lines));
    }

    public static string Output(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name)?.GetComponent<T>();
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static void Near(Vector3 expected, Vector3 actual, float within = 0.05f)
    {
        Assert.True((expected - actual).magnitude < within, expected + " != " + actual);
    }
}
