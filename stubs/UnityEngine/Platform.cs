// Stand-in for Unity's platform services: Input (keyboard), Application, Screen, Debug (standard
// error), Random (seedable), PlayerPrefs (a JSON file in Application.persistentDataPath, written on
// every Set), Resources.Load<TextAsset> (JSON files beside the build) and WWW (a blocking download).
// Host API:
//   Input.PressKey(KeyCode k): GetKeyDown(k) is true during the next Tick only.
//   Application.persistentDataPath / Application.platform: settable.  Screen.width/height: settable.
//   Random.InitState(seed).  Debug.Output: where logs go (Console.Error; TextWriter.Null to silence).
//   PlayerPrefs.FilePath: <persistentDataPath>/playerprefs.json.  Resources.RootPath: <build>/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        private static HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>Host: the key goes down in the next Tick (GetKeyDown true during that frame only).</summary>
        public static void PressKey(KeyCode key) => pending.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void BeginFrame() { down = pending; pending = new HashSet<KeyCode>(); }
        internal static void EndFrame() => down.Clear();
        internal static void Reset() { pending.Clear(); down.Clear(); }
    }

    public enum RuntimePlatform { WindowsPlayer, WindowsEditor, Android }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin-data");
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Debug
    {
        public static TextWriter Output = Console.Error;
        public static void Log(object message) => Output.WriteLine(message?.ToString() ?? "Null");
        public static void LogError(object message) => Output.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Output.WriteLine("Exception: " + exception);
    }

    public static class Random
    {
        private static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        internal static void Reset() => rng = new System.Random();
        /// <summary>In [0, 1).</summary>
        public static float value => (float)rng.NextDouble();
        /// <summary>
        /// The result lies in [min, max), just as value lies in [0, 1). Unity's float Range and
        /// Random.value include their upper end, so they can return max and 1.0.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, int> ints;
        private static Dictionary<string, float> floats;
        private static Dictionary<string, string> strings;
        private static string loadedFrom;

        public static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Reload() => loadedFrom = null;

        private static void Ensure()
        {
            var path = FilePath;
            if (loadedFrom == path) return;
            loadedFrom = path;
            ints = new Dictionary<string, int>();
            floats = new Dictionary<string, float>();
            strings = new Dictionary<string, string>();
            if (!File.Exists(path)) return;
            var root = JsonNode.Parse(File.ReadAllText(path));
            foreach (var p in root["ints"]?.AsObject() ?? new JsonObject()) ints[p.Key] = p.Value.GetValue<int>();
            foreach (var p in root["floats"]?.AsObject() ?? new JsonObject()) floats[p.Key] = p.Value.GetValue<float>();
            foreach (var p in root["strings"]?.AsObject() ?? new JsonObject()) strings[p.Key] = p.Value.GetValue<string>();
        }

        public static void Save()
        {
            Ensure();
            var root = new JsonObject { ["ints"] = new JsonObject(), ["floats"] = new JsonObject(), ["strings"] = new JsonObject() };
            foreach (var p in ints) root["ints"][p.Key] = p.Value;
            foreach (var p in floats) root["floats"][p.Key] = p.Value;
            foreach (var p in strings) root["strings"][p.Key] = p.Value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        private static void Set<T>(Dictionary<string, T> map, string key, T value)
        {
            Ensure();
            ints.Remove(key); floats.Remove(key); strings.Remove(key);
            map[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) { Ensure(); Set(ints, key, value); }
        public static void SetString(string key, string value) { Ensure(); Set(strings, key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) { Ensure(); return ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { Ensure(); return strings.TryGetValue(key, out var v) ? v : defaultValue; }
        public static bool HasKey(string key) { Ensure(); return ints.ContainsKey(key) || floats.ContainsKey(key) || strings.ContainsKey(key); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>Folder read by Load: &lt;AppContext.BaseDirectory&gt;/Resources.</summary>
        public static string RootPath => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>TextAsset from RootPath/&lt;path&gt;.json (or .txt); null if absent or for other asset types.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (var ext in new[] { ".json", ".txt" })
            {
                var file = Path.Combine(RootPath, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
            }
            return null;
        }
    }

    /// <summary>Downloads in the constructor (file:// read from disk); isDone is then true. A failed
    /// download or an HTTP error status sets error, as Unity's does.</summary>
    public class WWW
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public WWW(string url)
        {
            text = "";
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    text = File.ReadAllText(new Uri(url).LocalPath);
                else
                {
                    using var response = http.GetAsync(url).GetAwaiter().GetResult();
                    text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
        }

        public string text { get; }
        public string error { get; }
        public bool isDone { get; }
        public bool MoveNext() => !isDone;
    }
}
