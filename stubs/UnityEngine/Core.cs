// Stand-in for the Unity engine: time, input, screen, application, logging, saved data and assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { None, Escape, Space, Return }

    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool _held, _down, _up;
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled = true;

        internal static void press(Vector2 position)
        {
            mousePosition = position;
            _held = _down = true;
        }

        internal static void release()
        {
            _held = false;
            _up = true;
        }

        internal static void endFrame()
        {
            _down = _up = false;
            keysDown.Clear();
        }

        internal static void reset()
        {
            endFrame();
            _held = false;
            mousePosition = Vector3.zero;
        }

        /// <summary>
        /// Only button 0 ever reports here; Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
        public static bool GetMouseButton(int button) { return button == 0 && _held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here, unlike Unity, which reports the real screen size.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static int sleepTimeout;
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer, tvOS, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string identifier = "com.standin.ufo";
        public static int targetFrameRate = -1;
        public static bool isQuitRequested;

        public static string persistentDataPath {
            get {
                var path = Path.Combine(AppContext.BaseDirectory, "persistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only sets a flag and prints here; unlike Unity, the program keeps running.
        /// </summary>
        public static void Quit()
        {
            isQuitRequested = true;
            Console.WriteLine("[Application] Quit");
        }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger unityLogger = new Logger();

        public static void Log(object message) { if (unityLogger.logEnabled) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (unityLogger.logEnabled) Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { if (unityLogger.logEnabled) Console.Error.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values;
        static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, string> values {
            get {
                if (_values == null) {
                    _values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        /// <summary>
        /// Each change is written to disk at once here, while Unity writes on Save or at quit.
        /// </summary>
        static void set(string key, string value)
        {
            values[key] = value;
            Save();
        }

        public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(values)); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { _values = new Dictionary<string, string>(); Save(); }
        /// <summary>
        /// A non-number stored with SetString makes GetInt throw here; Unity keeps the types apart
        /// and returns the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { set(key, value.ToString()); }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { set(key, value); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// Only text assets can be loaded here, from files beside the program, and any other type
        /// gives null, unlike Unity.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*")) {
                Object asset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f) };
                return asset as T;
            }
            return null;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var c in Runtime.components) {
                if (!c._destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, _options); }
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(_options) { WriteIndented = prettyPrint });
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Picks the first active camera here, where Unity picks the one tagged MainCamera.
        /// </summary>
        public static Camera main {
            get {
                foreach (var c in Runtime.components) {
                    if (c is Camera cam && !cam._destroyed && cam.isActiveAndEnabled) return cam;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var d = position - transform.position;
            return new Vector3((d.x / (orthographicSize * aspect) * 0.5f + 0.5f) * Screen.width,
                (d.y / orthographicSize * 0.5f + 0.5f) * Screen.height, d.z);
        }
    }

    public static class Handheld
    {
        public static int vibrations;
        public static void Vibrate() { vibrations++; }
    }
}
