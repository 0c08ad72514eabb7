// Plain stand-in of the Unity engine written for this project: Time, Input, KeyCode, Screen, Application, Debug, PlayerPrefs, Resources and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static float unscaledTime;
        public static float timeScale { get { return _timeScale; } set { _timeScale = Math.Max(0f, value); } }
    }

    /// <summary>
    /// Only a few of Unity's key codes are declared here, though the values given match Unity's.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        Escape = 27, Return = 13, LeftShift = 304,
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), downs = new HashSet<string>(),
            pendingDown = new HashSet<string>(), pulse = new HashSet<string>();

        // Unity's key names: "a", "7", "[1]", "space", "left shift"; a KeyCode name maps to the same.
        internal static string Normalize(string name)
        {
            if (name == null) return "";
            if (Enum.TryParse(name, true, out KeyCode k) && !int.TryParse(name, out _)) return NameOf(k);
            return name.ToLowerInvariant();
        }
        static string NameOf(KeyCode k)
        {
            if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return ((int)(k - KeyCode.Alpha0)).ToString();
            if (k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9) return "[" + (int)(k - KeyCode.Keypad0) + "]";
            if (k >= KeyCode.A && k <= KeyCode.Z) return k.ToString().ToLowerInvariant();
            if (k == KeyCode.LeftShift) return "left shift";
            return k.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// A key name that Unity does not know gives false here instead of the ArgumentException
        /// Unity throws, and KeyCode names such as "LeftShift" are accepted as strings through
        /// Normalize.
        /// </summary>
        public static bool GetKey(string name) { return held.Contains(Normalize(name)); }
        public static bool GetKey(KeyCode key) { return held.Contains(NameOf(key)); }
        public static bool GetKeyDown(string name) { return downs.Contains(Normalize(name)); }
        public static bool GetKeyDown(KeyCode key) { return downs.Contains(NameOf(key)); }
        // The host has no pointer: the mouse never moves or presses.
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }

        internal static void SetKey(string name, bool down)
        {
            name = Normalize(name);
            if (down) { if (held.Add(name)) pendingDown.Add(name); }
            else held.Remove(name);
        }
        internal static void PressKey(string name) { SetKey(name, true); pulse.Add(Normalize(name)); }
        internal static void BeginFrame()
        {
            downs.Clear(); downs.UnionWith(pendingDown); pendingDown.Clear();
        }
        internal static void EndFrame()
        {
            held.ExceptWith(pulse);
            pulse.Clear(); downs.Clear();
        }
        internal static void Clear()
        {
            held.Clear(); downs.Clear(); pendingDown.Clear(); pulse.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1280 by 720 in this stub, whereas Unity reports the size of the current window or
        /// display.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() { Engine.Quit(); }
    }

    public static class Debug
    {
        static readonly object gate = new object();
        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        static void Write(string level, object message)
        {
            string line = "[" + level + "] " + (message ?? "Null");
            lock (gate)
            {
                if (level == "Error") Engine.ErrorCount++;
                Console.Error.WriteLine(line);
                try { EngineHost.RaiseLogged(line); } catch (Exception e) { Console.Error.WriteLine("[Error] log listener: " + e.Message); }
            }
        }
    }

    // Kept as "key<TAB>value" lines (escaped) in prefs.txt under EngineHost.PrefsFolder; written on every set.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath { get { return Path.Combine(EngineHost.PrefsFolder, "prefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                values = new Dictionary<string, string>();
                loadedFrom = FilePath;
                if (File.Exists(loadedFrom))
                    foreach (var line in File.ReadAllLines(loadedFrom, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return values;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
        static void Save()
        {
            Directory.CreateDirectory(EngineHost.PrefsFolder);
            var sb = new StringBuilder();
            foreach (var kv in values) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
        }
        internal static void Unload() { values = null; }

        public static bool HasKey(string key) { lock (typeof(PlayerPrefs)) return Values.ContainsKey(key); }
        public static string GetString(string key) { return GetString(key, ""); }
        /// <summary>
        /// This overload is internal in this stub, while Unity's PlayerPrefs.GetString(key,
        /// defaultValue) is public; the stub also has no GetInt, GetFloat, DeleteAll or Save.
        /// </summary>
        internal static string GetString(string key, string defaultValue)
        {
            lock (typeof(PlayerPrefs)) return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }
        public static void SetString(string key, string value)
        {
            lock (typeof(PlayerPrefs)) { Values[key] = value ?? ""; Save(); }
        }
        public static void DeleteKey(string key)
        {
            lock (typeof(PlayerPrefs)) { if (Values.Remove(key)) Save(); }
        }
    }

    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset(string text) { _text = text ?? ""; }
        public string text { get { return _text; } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();
        static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
        static readonly string[] exts = { ".txt", ".xml", ".json", ".bytes" };

        internal static string Key(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = Key(path);
            if (Registered.TryGetValue(key, out var asset) && asset)
            {
                if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
                return null;
            }
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            lock (texts)
            {
                if (texts.TryGetValue(key, out var cached)) return cached;
                foreach (var ext in exts)
                {
                    var file = Path.Combine(AppContext.BaseDirectory, "Resources", key + ext);
                    if (!File.Exists(file)) continue;
                    var t = new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { name = Path.GetFileName(key) };
                    texts[key] = t;
                    return t;
                }
            }
            return null;
        }
        /// <summary>
        /// Unloads nothing here, whereas Unity frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
