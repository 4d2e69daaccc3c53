// Stand-in for the Unity engine's Random: Range(int, int) excludes the maximum, Range(float, float)
// includes it. InitState sets the seed so runs can be repeated.
namespace UnityEngine
{
    public static class Random
    {
        private const int FLOAT_STEPS = 1 << 24;

        private static System.Random s_random = new System.Random();

        public static void InitState(int p_seed) => s_random = new System.Random(p_seed);

        public static int Range(int p_minInclusive, int p_maxExclusive) => s_random.Next(p_minInclusive, p_maxExclusive);

        public static float Range(float p_minInclusive, float p_maxInclusive)
        {
            float t = s_random.Next(0, FLOAT_STEPS + 1) / (float)FLOAT_STEPS;
            return p_minInclusive + (p_maxInclusive - p_minInclusive) * t;
        }
    }
}
