// Stand-in for the Unity engine (UnityEngine): the frame clock. Advanced by the frame loop in EngineHost.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        internal static double gameTime, realtime;   // accumulated in double; read as float like Unity's

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = value < 0f ? 0f : value; }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * scale;
            gameTime += deltaTime;
            realtime += step;
            frameCount++;
        }

        internal static void Reset()
        {
            scale = 1f; deltaTime = unscaledDeltaTime = 0f; gameTime = realtime = 0; frameCount = 0;
        }
    }
}
