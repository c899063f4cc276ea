// The host's part: starts the game, plays it as a player does (buttons, taps, drags, twists,
// the pointer and time) and tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    /// <summary>Registers the scenes by build index and loads the main menu.</summary>
    public static void Start()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.RegisterScene(0, MainMenuScene.Create);
        Host.RegisterScene(1, GameScene.Create);
        Host.quitRequested = false;
        Host.LoadScene(0);
        Host.Frame();
    }

    /// <summary>Taps the n-th active button of that name; false when there is none.</summary>
    public static bool Click(string name, int n = 1)
    {
        var button = Visible(GameObject.Find("Canvas").transform).Select(t => t.GetComponent<Button>())
            .Where(b => b != null && b.name == name).Skip(n - 1).FirstOrDefault();
        if (button == null) return false;
        Host.Invoke(() => ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler));
        Host.Frame();
        return true;
    }

    static Vector3 OnScreen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

    public static void Tap(Vector3 world)
    {
        Press(OnScreen(world));
        Release(OnScreen(world));
    }

    public static void Drag(Vector3 from, Vector3 to)
    {
        Press(OnScreen(from));
        for (int i = 1; i <= 10; i++) Press(OnScreen(Vector3.Lerp(from, to, i / 10f)));
        Wait(0.3f);
        Release(OnScreen(to));
    }

    /// <summary>Two fingers around a world point turn by the given degrees, counter-clockwise on the screen.</summary>
    public static void Twist(Vector3 world, float degrees)
    {
        var centre = (Vector2)OnScreen(world);
        Touch Finger(int id, float angle, UnityEngine.TouchPhase phase)
        {
            var r = Quaternion.Euler(0, 0, angle) * new Vector3(60, 0, 0);
            return new Touch { position = centre + (Vector2)(r * (id == 0 ? -1 : 1)), phase = phase };
        }
        Host.SetTouches(Finger(0, 0, UnityEngine.TouchPhase.Began), Finger(1, 0, UnityEngine.TouchPhase.Began));
        Host.Frame();
        for (int i = 1; i <= 10; i++)
        {
            Host.SetTouches(Finger(0, degrees * i / 10, UnityEngine.TouchPhase.Moved), Finger(1, degrees * i / 10, UnityEngine.TouchPhase.Moved));
            Host.Frame();
        }
        Host.SetTouches(Finger(0, degrees, UnityEngine.TouchPhase.Ended), Finger(1, degrees, UnityEngine.TouchPhase.Ended));
        Host.Frame();
    }

    /// <summary>Holds the pointer down at a screen point for a frame.</summary>
    public static void Press(Vector2 screen)
    {
        Host.SetPointer(screen, true);
        Host.Frame();
    }

    /// <summary>Lets the pointer go at a screen point for a frame.</summary>
    public static void Release(Vector2 screen)
    {
        Host.SetPointer(screen, false);
        Host.Frame();
    }

    /// <summary>Runs the frames of that many seconds, and lets work handed to other threads come back.</summary>
    public static void Wait(float seconds)
    {
        Host.Run(seconds);
        for (int i = 0; i < 100 && ThreadPool.PendingWorkItemCount > 0; i++)
        {
            Thread.Sleep(5);
            Host.Frame();
        }
        Thread.Sleep(20);
        Host.Run(0.1f);
    }

    static string F(float v) => (Mathf.Abs(v) < 0.005f ? 0 : v).ToString("0.##", CultureInfo.InvariantCulture);
    static string F(Vector3 v) => "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")";

    /// <summary>What the screen shows: the active UI, the parts, the ghost, and what was heard or went wrong.</summary>
    public static string Screen()
    {
        var s = new StringBuilder();
        s.AppendLine("== scene " + Host.SceneIndex + (Host.SceneIndex == 0 ? " (main menu)" : " (game)")
            + ", quality " + QualitySettings.names[QualitySettings.GetQualityLevel()] + (AudioListener.pause ? ", sound off" : ""));
        Describe(s);
        var game = GameController.GetInstance();
        if (Host.SceneIndex == 1 && game)
        {
            foreach (var p in game.GetAllBuildingParts())
                s.AppendLine("part " + p.PartType + " " + p.materialType + " floor " + p.floor + " stability " + F(p.stability)
                    + (p.HasCodelock ? " codelock " + (p.IsCodeLockActive ? "on" : "off") : "") + " at " + F(p.transform.position)
                    + " turned " + F(p.transform.eulerAngles.y) + (p.gameObject.activeSelf ? "" : " hidden")
                    + (p.transform.parent.name == "Building" ? "" : " in " + p.transform.parent.name)
                    + (game.selection.Contains(p) ? " selected" : ""));
            if (game.ActivePartGo)
            {
                var g = game.ActivePartGo.GetComponent<BuildingPart>();
                s.AppendLine("ghost " + g.PartType + " at " + F(g.transform.position) + " turned " + F(g.transform.eulerAngles.y)
                    + (g.HasCodelock ? " codelock " + (g.IsCodeLockActive ? "on" : "off") : "")
                    + (g.CanBePlaced() ? ", can be placed (blue)" : ", cannot be placed (red)"));
            }
            else if (game.ActivePart.HasValue) s.AppendLine("active part " + game.ActivePart);
        }
        if (Host.sounds.Any()) s.AppendLine("heard: " + string.Join(", ", Host.sounds));
        foreach (var e in Host.errors) s.AppendLine("error: " + e);
        Host.sounds.Clear();
        Host.errors.Clear();
        return s.ToString();
    }

    static readonly string[] Panels = { "MainMenu", "LoadMenu", "OptionsMenu", "SaveMenu" };

    /// <summary>The active UI at and below t, leaving out what an animator keeps off screen.</summary>
    static IEnumerable<Transform> Visible(Transform t)
    {
        if (!t.gameObject.activeSelf) yield break;
        yield return t;
        var state = t.GetComponent<Animator>()?.CurrentState;
        if (state == "Hidden") yield break;
        foreach (Transform child in t)
            if (!Panels.Contains(child.name) || child.name == state)
                foreach (var v in Visible(child)) yield return v;
    }

    static void Describe(StringBuilder s)
    {
        foreach (var c in Visible(GameObject.Find("Canvas").transform).SelectMany(t => t.GetComponents<Component>()))
        {
            var line = c switch
            {
                Animator a => "animator " + c.name + ": " + a.CurrentState,
                ToggleController g => "toggle " + c.name + ": " + (g.isOn ? "on" : "off"),
                Button b when !b.GetComponent<ToggleController>() => "button " + c.name + (b.interactable ? "" : " (disabled)") + Look(b.GetComponent<Image>()),
                Text x => "text " + c.name + ": " + x.text,
                Slider x => "slider " + c.name + ": " + F(x.value),
                _ => null
            };
            if (line != null) s.AppendLine(line);
        }
    }

    static string Look(Image image) => (image.sprite != null ? " [" + image.sprite.name + "]" : "")
        + (image.color == Color.white ? "" : " highlighted");
}
