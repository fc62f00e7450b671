// Stand-in for Unity's engine (UnityEngine): Time, Application, PlayerPrefs and Debug. The frame
// loop (Engine) moves the clocks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
    }

    public static class Application
    {
        internal static int? pendingLevel;

        public static int loadedLevel { get; internal set; }

        /// <summary>Loads the level at the end of the frame (see Engine.Levels).</summary>
        public static void LoadLevel(int index) { pendingLevel = index; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// Values live only in memory and are lost when the process ends, unlike Unity, which saves
        /// them to disk.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }
}
