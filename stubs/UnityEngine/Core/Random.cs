// Stand-in for UnityEngine.Random: a seedable xorshift128 generator (seed: GAME_SEED, else a fixed default).
using System;

namespace UnityEngine
{
    public static class Random
    {
        const int DefaultSeed = 12345;
        static uint s0, s1, s2, s3;
        static bool s_Ready;

        static void Ready()
        {
            if (s_Ready) return;
            string env = Environment.GetEnvironmentVariable("GAME_SEED");
            InitState(int.TryParse(env, out int seed) ? seed : DefaultSeed);
        }

        internal static void ResetState() { s_Ready = false; }

        public static void InitState(int seed)
        {
            unchecked
            {
                s0 = (uint)seed;
                s1 = s0 * 1812433253u + 1u;
                s2 = s1 * 1812433253u + 1u;
                s3 = s2 * 1812433253u + 1u;
            }
            s_Ready = true;
        }

        static uint Next()
        {
            Ready();
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value => (Next() & 0x7FFFFF) / 8388607f;

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>An int in [min, max): max excluded (when min &gt; max, in (max, min]).</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return min + (int)(Next() % (uint)(max - min));
            return min - (int)(Next() % (uint)(min - max));
        }

        [Obsolete("Use Random.Range instead")]
        public static int RandomRange(int min, int max) => Range(min, max);

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }
    }
}
