// Stands in for the Unity engine: Time, Input, Screen, Debug, PlayerPrefs, Application,
// AsyncOperation and WaitForSeconds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta;
        public static float time;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float unscaledTime;
        public static float unscaledDeltaTime;
        /// <summary>The frame's scaled length, or fixedDeltaTime inside FixedUpdate.</summary>
        public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : frameDelta; } }
    }

    /// <summary>
    /// Only five keys exist in this stub, unlike Unity's KeyCode, which covers the whole keyboard,
    /// the mouse buttons and joysticks.
    /// </summary>
    public enum KeyCode { A, J, K, Q, T }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>Input as the host feeds it: held keys, released keys, axes, touches, mouse.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> released = new HashSet<KeyCode>(), releasedNow = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;

        public static int touchCount { get { return touches.Length; } }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return releasedNow.Contains(key); }
        /// <summary>
        /// The set value comes back as is, with no smoothing, unlike Unity's GetAxis, which eases
        /// keyboard axes toward their target; so GetAxisRaw and GetAxis agree here.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else { held.Remove(key); released.Add(key); }
        }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void Reset() { held.Clear(); released.Clear(); axes.Clear(); touches = new Touch[0]; }

        internal static void BeginFrame()
        {
            releasedNow = released;
            released = new HashSet<KeyCode>();
            for (int i = 0; i < touches.Length; i++)
            {
                touches[i].position.x += touches[i].deltaPosition.x;
                touches[i].position.y += touches[i].deltaPosition.y;
            }
        }
        internal static void EndFrame() { releasedNow.Clear(); }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>Saved values, kept in a file: $PLAYERPREFS_PATH, else playerprefs.txt here.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt"; } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null && loadedFrom == Path) return values;
                loadedFrom = Path;
                values = new Dictionary<string, string>();
                if (File.Exists(loadedFrom))
                    foreach (string line in File.ReadAllLines(loadedFrom))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }

        /// <summary>
        /// Each set rewrites the whole file at once, unlike Unity, which writes preferences to disk
        /// on Save or when the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            List<string> lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(loadedFrom, lines);
        }
        static string Get(string key) { return Values.TryGetValue(key, out string v) ? v : null; }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v); return v; }
        public static float GetFloat(string key) { float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out float v); return v; }
        public static string GetString(string key) { return Get(key) ?? ""; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); File.WriteAllText(loadedFrom, ""); }
    }

    public static class Application
    {
        public static string loadedLevelName { get { return Engine.sceneName; } }
        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestSceneAsync(name); }
        public static void Quit() { Engine.quit = true; }
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public float progress;
        public bool isDone;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
