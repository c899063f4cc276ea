// Plain stand-in for Unity's engine: time, input, screen, application, settings, log and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool pressed, wasPressed;
        internal static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition => mouse;
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !wasPressed;
        public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && wasPressed;

        internal static void EndFrame()
        {
            wasPressed = pressed;
            touchList = touchList.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled).ToArray();
            for (int i = 0; i < touchList.Length; i++) touchList[i].phase = TouchPhase.Stationary;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class Application
    {
        public static string companyName = "DefaultCompany";
        public static string productName = "BasePlanner";

        public static string persistentDataPath
        {
            get
            {
                var config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
                if (string.IsNullOrEmpty(config))
                    config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
                var path = Path.Combine(config, "unity3d", companyName, productName);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() => Host.quitRequested = true;
    }

    /// <summary>Settings kept in a file of key and whole number lines in the per-user folder.</summary>
    public static class PlayerPrefs
    {
        private static string File => Path.Combine(Application.persistentDataPath, "prefs");

        private static Dictionary<string, int> Read() => System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var v) ? v : defaultValue;

        public static bool HasKey(string key) => Read().ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            var all = Read();
            all[key] = value;
            System.IO.File.WriteAllLines(File, all.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Debug
    {
        private static readonly object gate = new object();

        public static void Log(object message) => Write(message);
        public static void LogError(object message) => Write(message);

        private static void Write(object message)
        {
            lock (gate) System.IO.File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), message + Environment.NewLine);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            Host.pendingLoad = new AsyncOperation { sceneIndex = sceneBuildIndex };
            return Host.pendingLoad;
        }
    }
}
