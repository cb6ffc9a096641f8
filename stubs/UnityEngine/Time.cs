// Stand-in for the engine: frame timing, set by EngineLoop each frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }

        public static float unscaledDeltaTime { get; private set; }

        public static float time { get; private set; }

        public static int frameCount { get; private set; }

        internal static void NextFrame(float seconds)
        {
            deltaTime = seconds;
            unscaledDeltaTime = seconds;
            time += seconds;
            frameCount++;
        }
    }
}
