// Stand-in for UnityEngine.Random: a seedable xorshift128 generator (seed: GAME_SEED, else a fixed default).
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            [SerializeField] internal uint s0, s1, s2, s3;
        }

        const int DefaultSeed = 12345;
        static State s_State;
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
                s_State.s0 = (uint)seed;
                s_State.s1 = s_State.s0 * 1812433253u + 1u;
                s_State.s2 = s_State.s1 * 1812433253u + 1u;
                s_State.s3 = s_State.s2 * 1812433253u + 1u;
            }
            s_Ready = true;
        }

        [Obsolete("Deprecated. Use InitState() function or Random.state property instead.")]
        public static int seed { get { Ready(); return (int)s_State.s0; } set { InitState(value); } }

        public static State state { get { Ready(); return s_State; } set { s_State = value; s_Ready = true; } }

        static uint Next()
        {
            Ready();
            uint t = s_State.s0 ^ (s_State.s0 << 11);
            s_State.s0 = s_State.s1; s_State.s1 = s_State.s2; s_State.s2 = s_State.s3;
            s_State.s3 = s_State.s3 ^ (s_State.s3 >> 19) ^ t ^ (t >> 8);
            return s_State.s3;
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
        public static float RandomRange(float min, float max) => Range(min, max);
        [Obsolete("Use Random.Range instead")]
        public static int RandomRange(int min, int max) => Range(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value);
                return new Vector2(r * Mathf.Cos(a), r * Mathf.Sin(a));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }

        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
    }
}
