// Stand-in for the engine: float maths.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;

        public static int RoundToInt(float f) => (int)Math.Round(f);

        public static float Log10(float f) => MathF.Log10(f);

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }

        public static int Abs(int value) => Math.Abs(value);

        public static float Abs(float f) => Math.Abs(f);
    }
}
