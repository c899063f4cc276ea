using System;
using System.IO;
using System.Linq;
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
        UnityEngine.AudioListener.pause = false;
        Player.Start();
    }

    /// <summary>A new player who starts a new game and closes the first-run instructions.</summary>
    public static GameController NewGame()
    {
        NewPlayer();
        return Play();
    }

    /// <summary>Plays from the main menu on a first run and closes the instructions.</summary>
    public static GameController Play()
    {
        Player.Click("PlayButton");
        Player.Wait(0.5f);
        Player.Click("InstructionsNextButton");
        Player.Click("InstructionsCloseButton");
        return GameController.GetInstance();
    }

    /// <summary>Quits the game from the pause menu without saving and waits for the main menu.</summary>
    public static void QuitToTheMainMenu()
    {
        Player.Click("PauseButton");
        Player.Click("QuitButton");
        Player.Click("QuitConfirmButton");
        Player.Wait(0.5f);
    }

    /// <summary>Picks a part in the items menu, on whichever tab holds it.</summary>
    public static void Pick(BuildingPartType type)
    {
        Player.Click("ItemsMenuButton");
        if (!Player.Click(type + "Item") && (!Player.Click("ItemsTabButton") || !Player.Click(type + "Item")))
        {
            Player.Click("TrapsTabButton");
            Player.Click(type + "Item");
        }
        Player.Wait(0.5f);
    }

    /// <summary>Picks a part, taps where its ghost goes and plants it with the Plant button.</summary>
    public static BuildingPart Place(BuildingPartType type, float x, float z)
    {
        Pick(type);
        Player.Tap(new UnityEngine.Vector3(x, 0, z));
        Player.Wait(0.1f);
        var ghost = Ghost;
        Player.Click("PlantButton");
        return ghost;
    }

    public static BuildingPart Ghost => GameController.GetInstance().ActivePartGo?.GetComponent<BuildingPart>();

    /// <summary>
    /// Two foundations side by side; on the first a doorway with a locked door at the near edge, a
    /// wall at the right edge, a large box dragged onto it and a floor dragged onto the doorway.
    /// </summary>
    public static GameController SmallBase()
    {
        var game = NewGame();
        Place(BuildingPartType.Foundation, 0, 0);
        Place(BuildingPartType.Foundation, -3.2f, 0);
        Place(BuildingPartType.Doorway, 0.6f, -1.8f);
        Place(BuildingPartType.Wall, 1.8f, 0);
        Place(BuildingPartType.WoodenDoorCodeLock, 0, -1.8f);
        DragIn(BuildingPartType.LargeWoodenBox, new UnityEngine.Vector3(-4, 0, -4), new UnityEngine.Vector3(-0.5f, 0.4f, 1));
        DragIn(BuildingPartType.Floor, new UnityEngine.Vector3(0, 0, -6), new UnityEngine.Vector3(0, 2.4f, -1.42f));
        return game;
    }

    /// <summary>Spawns a ghost by a tap, drags it from there to a point and plants it.</summary>
    public static void DragIn(BuildingPartType type, UnityEngine.Vector3 spawn, UnityEngine.Vector3 to)
    {
        Pick(type);
        Player.Tap(spawn);
        Player.Wait(0.1f);
        Player.Drag(spawn + UnityEngine.Vector3.up * 0.1f, to);
        Player.Wait(0.1f);
        Player.Click("PlantButton");
    }

    public static BuildingPart Part(BuildingPartType type) =>
        GameController.GetInstance().GetAllBuildingParts().FirstOrDefault(p => p.PartType == type);

    public static UnityEngine.GameObject Find(string name) => UnityEngine.GameObject.Find(name);

    public static T Find<T>(string name) => Find(name).GetComponent<T>();
}
