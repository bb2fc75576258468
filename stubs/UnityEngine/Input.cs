// Stand-in for Unity's UnityEngine.Input (keys, buttons, axes and touches fed by the host through Engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { F10 = 291 }

    public static class Input
    {
        internal static readonly HashSet<string> s_Keys = new HashSet<string>();
        internal static readonly HashSet<string> s_KeysBefore = new HashSet<string>();
        internal static readonly HashSet<string> s_Buttons = new HashSet<string>();
        internal static readonly HashSet<string> s_ButtonsBefore = new HashSet<string>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Touch[] s_Touches = new Touch[0];

        // Unity's key names are lower case ("f10", "2", "space").
        internal static string NormalizeKey(string name) { return name.ToLowerInvariant(); }

        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
        public static bool GetKeyDown(string name) { var k = NormalizeKey(name); return s_Keys.Contains(k) && !s_KeysBefore.Contains(k); }

        /// <summary>
        /// An unknown button name gives false in this stub, while Unity throws an ArgumentException
        /// for a button that is not set up in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return s_Buttons.Contains(buttonName) && !s_ButtonsBefore.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return !s_Buttons.Contains(buttonName) && s_ButtonsBefore.Contains(buttonName); }

        /// <summary>
        /// An axis missing from s_Axes reads 0 in this stub, while Unity throws for an axis that is
        /// not set up.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0f; }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        // End of a frame: what is held now is what was held "before" in the next frame.
        internal static void EndFrame()
        {
            s_KeysBefore.Clear(); s_KeysBefore.UnionWith(s_Keys);
            s_ButtonsBefore.Clear(); s_ButtonsBefore.UnionWith(s_Buttons);
        }

        internal static void Reset()
        {
            s_Keys.Clear(); s_KeysBefore.Clear(); s_Buttons.Clear(); s_ButtonsBefore.Clear(); s_Axes.Clear();
            s_Touches = new Touch[0];
        }
    }
}
