// Stand-in for the Unity engine (UnityEngine): input — whatever the host says for this frame. Keys and mouse buttons
// pressed by the host are down (and held) for the next frame and up the frame after; axes last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Backspace, Escape, Space, Alpha6, A, D, S, W, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, KeypadPlus, KeypadEnter,
        UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1, Mouse2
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
