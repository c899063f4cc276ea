using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
    /// <summary>Settings, saves and the log go to a fresh per-user folder for each test run.</summary>
    [ModuleInitializer]
    internal static void UseTemporaryUserFolder()
    {
        var folder = Path.Combine(Path.GetTempPath(), "planner-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
    }

    /// <summary>A player on a new machine: no settings, no saves, the main menu on screen.</summary>
    public static void NewPlayer()
    {
        UseTemporaryUserFolder();
        ClearHistory();
        UnityEngine.AudioListener.pause = false;
        Player.Start();
    }

    /// <summary>A new player who starts a new game and closes the first-run instructions.</summary>
    public static GameController NewGame()
    {
        NewPlayer();
        Player.Click("PlayButton");
        Player.Wait(0.5f);
        Player.Click("InstructionsNextButton");
        Player.Click("InstructionsCloseButton");
        return GameController.GetInstance();
    }

    public static UnityEngine.GameObject Find(string name) => UnityEngine.GameObject.Find(name);

    public static T Find<T>(string name) => Find(name).GetComponent<T>();

    /// <summary>The history is static, as in the game; each test starts it empty.</summary>
    public static void ClearHistory()
    {
        CommandManager.commands.Clear();
        typeof(CommandManager).GetField("activeCommandIndex", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
    }
}
