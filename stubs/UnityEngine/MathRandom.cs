// Part of a plain stand-in for the Unity engine: Random, a seedable random number source.
using System;

namespace UnityEngine
{
    public static class Random
    {
        const int DefaultSeed = 12345;
        static System.Random s_Rng = new System.Random(DefaultSeed);

        // Host.Reset reseeds so that each test sees the same sequence.
        internal static void ResetStatics() { s_Rng = new System.Random(DefaultSeed); }

        // 0..1 with both ends included, as Unity's.
        public static float value { get { return s_Rng.Next(0x1000001) / 16777216f; } }

        // Both ends included; swapped when given the wrong way round.
        public static float Range(float minInclusive, float maxInclusive)
        {
            if (minInclusive > maxInclusive) { float t = minInclusive; minInclusive = maxInclusive; maxInclusive = t; }
            float r = minInclusive + (maxInclusive - minInclusive) * value;
            return Math.Min(Math.Max(r, minInclusive), maxInclusive);
        }

        // The maximum is excluded; equal bounds give the minimum; a reversed range gives (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return minInclusive + (int)(NextUnit() * ((long)maxExclusive - minInclusive));
            return maxExclusive + 1 + (int)(NextUnit() * ((long)minInclusive - maxExclusive));
        }

        static double NextUnit() { return s_Rng.NextDouble(); }

        public static Vector2 insideUnitCircle
        {
            get
            {
                // Uniform over the disc: the radius goes as the square root of a uniform value.
                double angle = s_Rng.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(s_Rng.NextDouble());
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }
    }
}
