// Stand-in for UnityEngine.Input, Touch, TouchPhase, KeyCode, GUI, GUIStyle, GUIStyleState,
// Event (Unity engine). Input reads the state the host's input (Engine.Click/Key/Swipe in
// EngineInput.cs) sets for the current frame; with no host input there is no touch, no key and the
// mouse rests at the screen centre. GUI draws nothing (Label does nothing, Button returns false).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct, Indirect, Stylus }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
        public TouchType type { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Delete = 127, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262,
        Keypad7 = 263, Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268,
        KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279,
        PageUp = 280, PageDown = 281, F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289,
        F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55,
        Alpha8 = 56, Alpha9 = 57, Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305,
        LeftControl = 306, RightAlt = 307, LeftAlt = 308, LeftCommand = 310, LeftApple = 310, LeftWindows = 311,
        RightCommand = 309, RightApple = 309, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317,
        Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        internal static readonly List<Touch> s_Touches = new List<Touch>();
        internal static Vector3? s_MousePosition;

        public static string inputString { get; internal set; } = "";

        public static Vector3 mousePosition
        {
            get { return s_MousePosition ?? new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); }
        }

        public static int touchCount { get { return s_Touches.Count; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Count)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return s_Touches[index];
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /// <summary>Unity's key names: "a", "1", "[1]" (keypad), "escape", "space", "return", "enter",
        /// "up", "left shift", "f1", "mouse 0"... An unknown name throws as in Unity.</summary>
        public static KeyCode KeyFromName(string name)
        {
            string n = (name ?? "").Trim().ToLowerInvariant();
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9')
            {
                return KeyCode.Alpha0 + (n[0] - '0');
            }
            // Only digit keypad names are read here; Unity also takes names such as "[+]" and
            // "[equals]", which throw in this stub.
            if (n.Length == 3 && n[0] == '[' && n[2] == ']' && char.IsDigit(n[1]))
            {
                return KeyCode.Keypad0 + (n[1] - '0');
            }
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z')
            {
                return KeyCode.A + (n[0] - 'a');
            }
            switch (n)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.Return;
                case "esc": return KeyCode.Escape;
                case "back": return KeyCode.Escape;
            }
            string compact = n.Replace(" ", "");
            if (compact.StartsWith("mouse") && int.TryParse(compact.Substring(5), out int b))
            {
                return KeyCode.Mouse0 + b;
            }
            // Remaining names match a KeyCode name with spaces removed, so "left shift" and "page
            // up" work, but Unity's own spellings that differ from the enum name, such as "left
            // ctrl" or "left cmd", throw here.
            if (Enum.TryParse(compact, true, out KeyCode k) && !int.TryParse(compact, out _))
            {
                return k;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public Font font { get; set; }
        public int fontSize { get; set; }
        public string name { get; set; } = "";
        public static GUIStyle none { get { return new GUIStyle(); } }
        public GUIStyle() { }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) { return false; }
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12, Ignore = 11 }

    public sealed class Event
    {
        private static Event s_Current = new Event();
        public static Event current { get { return s_Current; } set { s_Current = value ?? new Event(); } }

        public EventType type { get; set; } = EventType.Layout;
        public int button { get; set; }
    }
}
