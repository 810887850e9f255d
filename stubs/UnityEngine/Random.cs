// Stand-in for UnityEngine (Unity's engine): plain replacement so the app's code runs outside Unity.
// Random: seeded the same after each Host.Reset, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random(0);

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max)
        {
            const int steps = 1 << 24;
            float t = generator.Next(steps + 1) / (float)steps;
            return min + (max - min) * t;
        }

        /// <summary>An int from min included to max excluded (min when max is not above it).</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        internal static void Reset()
        {
            generator = new System.Random(0);
        }
    }
}
