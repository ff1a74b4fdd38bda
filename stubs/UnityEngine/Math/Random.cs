// Stands in for UnityEngine.Random: one seedable generator (InitState) behind every call.
// Range(float, float) includes its max; Range(int, int) excludes it.

namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();
        static readonly object gate = new object();

        public static void InitState(int seed) { lock (gate) rng = new System.Random(seed); }

        /// <summary>A float in [0, 1] (both ends included).</summary>
        public static float value { get { lock (gate) return (float)(rng.Next(0x1000001) / (double)0x1000000); } }

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            lock (gate)
            {   // Unity: a reversed range gives (max, min]
                if (minInclusive < maxExclusive) return rng.Next(minInclusive, maxExclusive);
                return maxExclusive + 1 + rng.Next(minInclusive - maxExclusive);
            }
        }
    }
}
