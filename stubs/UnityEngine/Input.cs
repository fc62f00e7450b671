// Stand-in for Unity's engine (UnityEngine): Input and Screen. The host's part (the example or a
// test) presses keys, sets axes and touches through the Set/Press/Release calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static Touch[] touches = new Touch[0];

        /// <summary>
        /// An axis that was never set gives 0 here; Unity throws for an axis not defined in its
        /// input settings.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        /// <summary>True only in the frame the key went down.</summary>
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void PressKey(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void ReleaseKey(KeyCode key) { held.Remove(key); }
        public static void SetTouches(params Touch[] current) { touches = current; }

        internal static void EndFrame() { down.Clear(); }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            down.Clear();
            touches = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable values here; Unity's width and height are read-only and report
        /// the real screen.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }
}
