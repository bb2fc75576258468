// Stand-in for Unity's UnityEngine.Input (keys, buttons, axes and touches fed by the host through Engine).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
    }

    public static class Input
    {
        internal static readonly HashSet<string> s_Keys = new HashSet<string>();
        internal static readonly HashSet<string> s_KeysBefore = new HashSet<string>();
        internal static readonly HashSet<string> s_Buttons = new HashSet<string>();
        internal static readonly HashSet<string> s_ButtonsBefore = new HashSet<string>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Touch[] s_Touches = new Touch[0];

        // Unity's key names: "a", "2", "f10", "space", "left shift", "up", ...
        internal static string KeyName(KeyCode key)
        {
            if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) return ((int)key - (int)KeyCode.Alpha0).ToString();
            if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9) return "[" + ((int)key - (int)KeyCode.Keypad0) + "]";
            switch (key)
            {
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.RightArrow: return "right";
                case KeyCode.KeypadEnter: return "enter";
                case KeyCode.PageUp: return "page up";
                case KeyCode.PageDown: return "page down";
                case KeyCode.Mouse0: return "mouse 0";
                case KeyCode.Mouse1: return "mouse 1";
                case KeyCode.Mouse2: return "mouse 2";
            }
            var s = key.ToString();
            foreach (var side in new[] { "Left", "Right" })
                if (s.StartsWith(side) && s.Length > side.Length) return side.ToLowerInvariant() + " " + s.Substring(side.Length).ToLowerInvariant().Replace("control", "ctrl");
            return s.ToLowerInvariant();
        }

        internal static string NormalizeKey(string name)
        {
            KeyCode k;
            return Enum.TryParse(name, true, out k) && !name.All(char.IsDigit) ? KeyName(k) : name.ToLowerInvariant();
        }

        public static bool GetKey(KeyCode key) { return s_Keys.Contains(KeyName(key)); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(KeyName(key)); }
        public static bool GetKeyUp(KeyCode key) { return GetKeyUp(KeyName(key)); }
        public static bool GetKey(string name) { return s_Keys.Contains(NormalizeKey(name)); }
        public static bool GetKeyDown(string name) { var k = NormalizeKey(name); return s_Keys.Contains(k) && !s_KeysBefore.Contains(k); }
        public static bool GetKeyUp(string name) { var k = NormalizeKey(name); return !s_Keys.Contains(k) && s_KeysBefore.Contains(k); }
        public static bool anyKey { get { return s_Keys.Count > 0 || s_Buttons.Count > 0; } }
        public static bool anyKeyDown { get { return s_Keys.Any(k => !s_KeysBefore.Contains(k)); } }

        public static bool GetButton(string buttonName) { return s_Buttons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_Buttons.Contains(buttonName) && !s_ButtonsBefore.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return !s_Buttons.Contains(buttonName) && s_ButtonsBefore.Contains(buttonName); }

        public static float GetAxis(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get; internal set; }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static bool touchSupported { get { return true; } }
        public static bool multiTouchEnabled { get; set; } = true;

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
            mousePosition = Vector3.zero;
        }
    }
}
