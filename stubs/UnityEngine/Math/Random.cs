// Stands in for UnityEngine.Random: one seedable generator (InitState) behind every call.
// Range(float, float) includes its max; Range(int, int) excludes it.
using System;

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

        public static Vector2 insideUnitCircle
        {
            get { float a = Range(0f, 2f * MathF.PI), r = MathF.Sqrt(value); return new Vector2(MathF.Cos(a) * r, MathF.Sin(a) * r); }
        }
        public static Vector3 onUnitSphere
        {
            get { float zc = Range(-1f, 1f), a = Range(0f, 2f * MathF.PI), r = MathF.Sqrt(1f - zc * zc); return new Vector3(MathF.Cos(a) * r, MathF.Sin(a) * r, zc); }
        }
        public static Vector3 insideUnitSphere => onUnitSphere * MathF.Cbrt(value);
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }
}
