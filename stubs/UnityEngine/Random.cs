// Stand-in for the Unity engine: Random, one shared generator seeded from UNITY_RANDOM_SEED when set.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random rng = Create();

        static System.Random Create()
        {
            int seed;
            string s = Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED");
            return int.TryParse(s, out seed) ? new System.Random(seed) : new System.Random();
        }

        // min inclusive, max exclusive; min when the range is empty.
        public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }

        // Both ends inclusive.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // In [0, 1], both ends included.
        public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }
    }
}
