// Stand-in for the Unity engine's static services: Time, Screen, Random, Debug, PlayerPrefs (in memory), Application, Resources.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public static class Time {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
    }

    public static class Screen {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        /// <summary>
        /// The safe area is always the whole screen in this stub, while Unity gives a smaller
        /// rectangle on devices with cutouts.
        /// </summary>
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug {
        public static void Log(object message) => Print(message);
        public static void LogWarning(object message) => Print(message);
        public static void LogError(object message) => Print(message);

        static void Print(object message) {
            Console.WriteLine(message);
            EngineHost.logs.Add("" + message);
        }
    }

    public static class PlayerPrefs {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();

        public static void Save() {
        }
    }

    public enum SystemLanguage {
        English,
        German
    }

    public static class Application {
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>
        /// This only records the URL, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.openedUrls.Add(url);
    }

    // Assets are blank placeholders named by their path, one per path and type.
    public static class Resources {
        static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object {
            // Any path yields a new blank object here and never null, unlike Unity, which returns
            // null when no asset exists at the path.
            if (!loaded.TryGetValue((typeof(T), path), out var o)) {
                loaded[(typeof(T), path)] = o = Activator.CreateInstance<T>();
                o.name = path;
            }
            return (T)o;
        }
    }
}
