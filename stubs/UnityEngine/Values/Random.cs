// Stands in for UnityEngine.Random: seeded, so runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random(12345);

        /// <summary>Restarts the sequence from the given seed.</summary>
        internal static void Seed(int seed) { rng = new System.Random(seed); }

        /// <summary>An int in [min, max): the upper bound is excluded; min when the range is empty.</summary>
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            return min < max ? rng.Next(min, max) : min - rng.Next(0, min - max);
        }

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * (rng.Next(0, 0x1000001) / (float)0x1000000);
        }
    }
}
