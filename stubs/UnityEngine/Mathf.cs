// Stand-in for the Unity engine's Mathf: float math helpers. Round uses banker's rounding (to
// even), as the engine's does.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Deg2Rad = MathF.PI / 180f;

        public static float Abs(float p_f) => Math.Abs(p_f);

        public static int Abs(int p_value) => Math.Abs(p_value);

        public static float Min(float p_a, float p_b) => p_a < p_b ? p_a : p_b;

        public static int Min(int p_a, int p_b) => p_a < p_b ? p_a : p_b;

        public static float Max(float p_a, float p_b) => p_a > p_b ? p_a : p_b;

        public static int Max(int p_a, int p_b) => p_a > p_b ? p_a : p_b;

        public static float Round(float p_f) => MathF.Round(p_f);

        public static int RoundToInt(float p_f) => (int)MathF.Round(p_f);

        public static float Floor(float p_f) => MathF.Floor(p_f);

        public static int FloorToInt(float p_f) => (int)MathF.Floor(p_f);

        public static float Pow(float p_f, float p_p) => MathF.Pow(p_f, p_p);

        public static float Atan2(float p_y, float p_x) => MathF.Atan2(p_y, p_x);

        public static float Clamp(float p_value, float p_min, float p_max) => p_value < p_min ? p_min : p_value > p_max ? p_max : p_value;

        public static int Clamp(int p_value, int p_min, int p_max) => p_value < p_min ? p_min : p_value > p_max ? p_max : p_value;

        public static float Clamp01(float p_value) => Clamp(p_value, 0f, 1f);
    }
}
