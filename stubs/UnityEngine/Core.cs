// Stand-in for Unity's static services: Time, Input and KeyCode, Cursor, Application, Debug,
// QualitySettings, PlayerPrefs (kept in a file) and LayerMask.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Fixed at 0.02, Unity's default, but read-only here, whereas Unity lets scripts set it.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode
    {
        None, Space, Return, Escape, LeftShift, LeftControl, Mouse0, Mouse1, Mouse2,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Taps = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _now = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _before = new HashSet<KeyCode>();
        internal static Vector2 NextMouse;
        private static Vector2 _mouse;

        internal static void NextFrame()
        {
            _before = _now;
            _now = new HashSet<KeyCode>(Held.Concat(Taps));
            Taps.Clear();
            _mouse = NextMouse;
            NextMouse = Vector2.zero;
        }

        internal static void Reset()
        {
            Held.Clear();
            Taps.Clear();
            _now.Clear();
            _before.Clear();
            NextMouse = Vector2.zero;
        }

        public static bool GetKey(KeyCode key) => _now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _now.Contains(key) && !_before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !_now.Contains(key) && _before.Contains(key);

        private static float Axis(KeyCode minus, KeyCode plus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);

        /// <summary>
        /// Keys give -1, 0 or 1 at once, without the smoothing Unity's GetAxis applies to keyboard
        /// axes; in Unity only GetAxisRaw behaves like this.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Horizontal" => Axis(KeyCode.A, KeyCode.D),
            "Vertical" => Axis(KeyCode.S, KeyCode.W),
            "Mouse X" => _mouse.x,
            "Mouse Y" => _mouse.y,
            _ => throw new ArgumentException($"Input Axis {axisName} is not setup.")
        };
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2,
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Roots");

        public static void Quit() => Host.Quit = true;

        public static void OpenURL(string url) => Console.WriteLine($"Open URL: {url}");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine($"Warning: {message}");
        public static void LogError(object message) => Console.WriteLine($"Error: {message}");
    }

    public static class QualitySettings
    {
        private static int _level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => _level = index;
        public static int GetQualityLevel() => _level;
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _prefs;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        // Read from the file on first use in a run; a line is kind, key and value, tab separated.
        private static Dictionary<string, object> Prefs
        {
            get
            {
                if (_prefs != null) return _prefs;
                _prefs = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return _prefs;
                foreach (string[] p in File.ReadAllLines(FilePath).Select(l => l.Split('\t', 3)).Where(p => p.Length == 3))
                {
                    _prefs[p[1]] = p[0] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                        : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                }
                return _prefs;
            }
        }

        internal static void Forget() => _prefs = null;

        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static string GetString(string key) => Prefs.TryGetValue(key, out object v) && v is string s ? s : "";
        public static int GetInt(string key) => Prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Prefs.TryGetValue(key, out object v) && v is float f ? f : 0;

        /// <summary>
        /// Values reach the file only through Save. Unity also writes them when the application
        /// quits, which Application.Quit here does not.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p =>
                $"{(p.Value is int ? "i" : p.Value is float ? "f" : "s")}\t{p.Key}\t{Convert.ToString(p.Value, CultureInfo.InvariantCulture)}"));
        }
    }

    public struct LayerMask
    {
        private static readonly List<string> Names = new List<string>();
        private static readonly string[] BuiltIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        internal static void Reset() => Names.Clear();

        /// <summary>
        /// Unity returns -1 for a name that no layer has. Here any unknown name is given the next
        /// free layer from 8 up, in order of first use.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            int builtIn = Array.IndexOf(BuiltIn, layerName);
            if (builtIn >= 0) return builtIn;
            if (!Names.Contains(layerName)) Names.Add(layerName);
            return 8 + Names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
    }
}
