// Stand-in for the Unity engine (not Unity): input, preferences, the application, screen, cursor,
// quality and audio-listener settings, with the members the game's scripts call.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Unity's numeric key codes, for the keys the scripts name or bind.</summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new(), down = new(), up = new();
        public static Vector3 mousePosition { get; internal set; }
        public static string inputString { get; internal set; } = "";
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        internal static void Press(KeyCode k) { if (held.Add(k)) down.Add(k); }
        internal static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
        internal static void EndFrame() { down.Clear(); up.Clear(); inputString = ""; }
        internal static void ResetAll() { held.Clear(); EndFrame(); mousePosition = Vector3.zero; }
    }

    /// <summary>Preferences kept in memory and written through to a JSON file in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string file;
        static Dictionary<string, JsonElement> Values()
        {
            string f = Path.Combine(Application.persistentDataPath, "playerprefs.json");
            if (values == null || file != f)
            {
                file = f;
                values = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(f)) : new();
            }
            return values;
        }
        static void Set(string key, object v)
        {
            // Every set writes the whole file at once. Unity keeps changes in memory until Save is
            // called or the application quits.
            Values()[key] = JsonSerializer.SerializeToElement(v);
            Save();
        }
        public static void Save()
        {
            string json = JsonSerializer.Serialize(Values());
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, json);
        }
        public static void SetInt(string key, int v) => Set(key, new { i = v });
        public static void SetFloat(string key, float v) => Set(key, new { f = v });
        public static void SetString(string key, string v) => Set(key, new { s = v });
        static bool Get(string key, string type, out JsonElement e)
        {
            e = default;
            return Values().TryGetValue(key, out var o) && o.TryGetProperty(type, out e);
        }
        public static int GetInt(string key, int d = 0) => Get(key, "i", out var e) ? e.GetInt32() : d;
        public static float GetFloat(string key, float d = 0) => Get(key, "f", out var e) ? e.GetSingle() : d;
        public static string GetString(string key, string d = "") => Get(key, "s", out var e) ? e.GetString() : d;
        public static bool HasKey(string key) => Values().ContainsKey(key);
        public static void DeleteKey(string key) { if (Values().Remove(key)) Save(); }
        public static void DeleteAll() { Values().Clear(); Save(); }
        /// <summary>Host side: forget the in-memory copy, so the next read comes from the file, as after a restart.</summary>
        public static void Reload() => values = null;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>$XDG_CONFIG_HOME (else ~/.config)/unity3d/studio/game, the Linux layout the guide text describes.</summary>
        public static string persistentDataPath
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
                if (string.IsNullOrEmpty(root)) root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
                return Path.Combine(root, "unity3d", "studio", "game");
            }
        }
        /// <summary>
        /// This always returns a fixed version. Unity returns the version set in the project's
        /// player settings.
        /// </summary>
        public static string version => "1.0.0";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Reachable unless the host sets otherwise.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Host side: set when the game asks to quit.</summary>
        public static bool quitRequested { get; private set; }
        /// <summary>Host side: every address the game asked to open.</summary>
        public static readonly List<string> openedURLs = new();
        public static void Quit() => Quit(0);
        /// <summary>Recorded for the host; every live component gets OnApplicationQuit, as on a real quit.</summary>
        public static void Quit(int exitCode)
        {
            quitRequested = true;
            foreach (var c in Object.FindObjectsOfType<Component>()) World.Call(c, "OnApplicationQuit");
        }
        /// <summary>
        /// The address is only recorded. Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => openedURLs.Add(url);
        internal static void ResetHost()
        {
            quitRequested = false; openedURLs.Clear();
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    public static class SystemInfo
    {
        /// <summary>Stable on one machine: a hash of the machine's name and id.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
                return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + id))).ToLowerInvariant();
            }
        }
    }

    public struct Resolution { public int width, height; }
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// This is always 1920 by 1080, whatever SetResolution was given. Unity reports the
        /// display's actual resolution.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        /// <summary>
        /// The new size shows in width and height at once. In Unity, the switch happens when the
        /// current frame finishes.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }
    public static class QualitySettings { public static int vSyncCount { get; set; } = 1; }
    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
    public static class AudioListener
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1;
    }
}
