// Stand-in for the Unity engine: Random, a seeded random source (the host may reseed it for repeatable runs).
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_rng = new System.Random();
        static int s_seed;

        public static int seed { get { return s_seed; } set { InitState(value); } }
        public static void InitState(int seed) { s_seed = seed; s_rng = new System.Random(seed); }

        public static float value { get { return (float)s_rng.NextDouble(); } }
        // Float range includes max; int range excludes max (as Unity's).
        public static float Range(float min, float max) { return min + (max - min) * (float)(s_rng.Next(0, 16777217) / 16777216.0); }
        public static int Range(int min, int max) { return max > min ? s_rng.Next(min, max) : max < min ? s_rng.Next(max + 1, min + 1) : min; }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }
        public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
        public static Vector2 insideUnitCircle
        {
            get { float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value); return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a)); }
        }
    }
}
