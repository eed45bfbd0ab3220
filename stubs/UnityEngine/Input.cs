// Stand-in for the Unity engine (UnityEngine): input — whatever the host says for this frame. Keys and mouse buttons
// pressed by the host are down (and held) for the next frame and up the frame after; axes last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), taps = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        // ---- host only
        /// <summary>Host: the key goes down now (seen by the next frame), is held that frame and comes up the frame after.</summary>
        public static void HostPressKey(KeyCode key) { HostHoldKey(key, true); taps.Add(key); }
        /// <summary>Host: holds (true) or releases (false) a key until told otherwise.</summary>
        public static void HostHoldKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            else if (!pressed && held.Remove(key)) up.Add(key);
        }
        /// <summary>Host: a click of mouse button 0/1/2 (down, held one frame, up the next).</summary>
        public static void HostClickMouse(int button) => HostPressKey(KeyCode.Mouse0 + button);
        public static void HostHoldMouse(int button, bool pressed) => HostHoldKey(KeyCode.Mouse0 + button, pressed);
        public static void HostSetMousePosition(Vector3 position) => mousePosition = position;
        /// <summary>Host: an axis value (e.g. "Mouse ScrollWheel") for the next frame only.</summary>
        public static void HostSetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>End of a frame: downs and ups seen, taps released, axes back to zero.</summary>
        internal static void EndFrame()
        {
            down.Clear(); up.Clear(); axes.Clear();
            foreach (KeyCode k in taps) if (held.Remove(k)) up.Add(k);
            taps.Clear();
        }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); taps.Clear(); axes.Clear(); mousePosition = Vector3.zero;
        }
    }
}
