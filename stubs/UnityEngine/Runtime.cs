// Engine stand-in: application, input, time, saved preferences, web requests, physics and logging.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool runInBackground;
        public static string loadedLevelName { get; internal set; }

        // The scene is loaded at the end of the frame.
        public static void LoadLevel(string name) { Host.pendingScene = name; }
        public static void OpenURL(string url) { Host.print("Application.OpenURL " + url); }
        public static void Quit() { Host.print("Application.Quit"); Host.quit = true; }
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
    }

    public static class Time
    {
        /// <summary>
        /// This value is fixed at one sixtieth of a second here, while Unity's deltaTime changes
        /// with each frame's real length.
        /// </summary>
        public const float deltaTime = 1f / 60f;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static bool held, down, up;
        internal static KeyCode key;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// This is always empty here, unlike Unity, which returns the touches of the current frame.
        /// </summary>
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode k) { return k == key && k != KeyCode.None; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.print(message == null ? "Null" : message.ToString()); }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };
        public static int NameToLayer(string name)
        {
            // An unknown name gets a new number here, 8 for the first and 9 for the next, unlike
            // Unity, which returns -1 for a layer that is not defined.
            if (!layers.ContainsKey(name)) layers[name] = 7 + layers.Count;
            return layers[name];
        }
    }

    public static class Physics
    {
        // Tests the box of each enabled collider's position and scale; the nearest along the view wins.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject g in Host.objects)
            {
                Collider c = g.GetComponent<Collider>();
                if (!g.active || c == null || !c.enabled) continue;
                Vector3 p = g.transform.position, s = g.transform.lossyScale;
                // This stub checks only the ray origin's x and y, ignores the direction and lets
                // the smallest z win, unlike Unity, which casts along the direction against each
                // collider's real shape.
                if (Math.Abs(ray.origin.x - p.x) <= Math.Abs(s.x) / 2 && Math.Abs(ray.origin.y - p.y) <= Math.Abs(s.y) / 2 && p.z < nearest)
                {
                    nearest = p.z;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }
    }

    // Kept in the file named by the PLAYERPREFS_FILE setting (playerprefs.json by default), written by Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data = new Dictionary<string, object>();
        static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; } }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return data.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return data.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { data[key] = value; }
        public static void SetString(string key, string value) { data[key] = value; }
        public static bool HasKey(string key) { return data.ContainsKey(key); }
        public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(data)); }

        public static void Load()
        {
            data = new Dictionary<string, object>();
            if (!File.Exists(path)) return;
            foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                data[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
        }

        public static IEnumerable<string> Lines()
        {
            List<string> keys = new List<string>(data.Keys);
            keys.Sort(StringComparer.Ordinal);
            foreach (string k in keys) yield return k + " = " + data[k];
        }
    }

    // A real HTTP GET, finished when the constructor returns. Offline it fails at once.
    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public readonly string text = "";
        public readonly string error;
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable) { error = "no internet connection"; return; }
            try { text = client.GetStringAsync(url).GetAwaiter().GetResult(); }
            catch (Exception e) { error = e.Message; }
        }
    }
}
