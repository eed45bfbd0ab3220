// Stand-in for the Unity engine (UnityEngine): the screen. A fixed list of resolutions; SetResolution changes width/height.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static Resolution[] resolutions => new[]
        {
            R(1280, 720), R(1366, 768), R(1600, 900), R(1920, 1080), R(2560, 1440)
        };
        public static Resolution currentResolution => R(width, height);

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The size changes at once here, while Unity applies a resolution switch only when the
            // current frame ends.
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }

        static Resolution R(int w, int h) => new Resolution { width = w, height = h };
        internal static void Reset() { width = 1920; height = 1080; fullScreen = true; }
    }
}
