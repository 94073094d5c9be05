// Stand-in for the game engine's static services (the engine is not rebuilt): time, input,
// screen, prefs kept in a file, logging, application, scenes, analytics and the UI components.
// Only the members that src/ calls; the host (Host.cs) drives them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Escape, R }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool pressedMouse, held;
        static bool mouseDown;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && held;

        /// <summary>What the host pressed since the last frame is down in this one.</summary>
        internal static void NextFrame()
        {
            keysDown = new HashSet<KeyCode>(pressedKeys);
            pressedKeys.Clear();
            mouseDown = pressedMouse;
            pressedMouse = false;
        }

        internal static void Reset()
        {
            pressedKeys.Clear();
            keysDown.Clear();
            pressedMouse = mouseDown = held = false;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    /// <summary>Kept in a file, so a later start reads what an earlier one saved. A missing key reads
    /// 0, 0f or "".</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        internal static void Load(string path)
        {
            file = path;
            values = new Dictionary<string, object>();
            if (!File.Exists(path)) return;
            foreach (var parts in File.ReadAllLines(path).Select(line => line.Split('\t', 3)))
                values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                    : parts[0] == "float" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            File.WriteAllLines(file, values.Select(v =>
                $"{(v.Value is int ? "int" : v.Value is float ? "float" : "string")}\t{v.Key}\t{Convert.ToString(v.Value, CultureInfo.InvariantCulture)}"));
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0f;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log(Convert.ToString(message, CultureInfo.InvariantCulture));
    }

    public static class Application
    {
        public static void OpenURL(string url) => Host.Log("open URL: " + url);

        public static void Quit()
        {
            Host.Log("quit");
            Host.quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>A load takes effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.pendingScene = Host.SceneIndex(sceneName);
        public static void LoadScene(int sceneBuildIndex) => Host.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { name = Host.SceneName, buildIndex = Host.sceneIndex };
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => Host.Log("analytics: " + customEventName);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
        internal float alpha = 1;

        /// <summary>Data only: the image takes the new alpha at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        /// <summary>Host call: what a press runs, as the scene wires it.</summary>
        public Action onClick;
    }
}
