// Stand-in for UnityEngine.Random (Unity engine): a xorshift128 generator as Unity uses, seeded from
// the clock at start and by InitState. value includes both ends.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            internal uint s0, s1, s2, s3;
        }

        private static State s;

        static Random()
        {
            InitState(Environment.TickCount);
        }

        public static State state { get { return s; } set { s = value; } }

        public static void InitState(int seed)
        {
            s.s0 = (uint)seed;
            s.s1 = s.s0 * 1812433253u + 1u;
            s.s2 = s.s1 * 1812433253u + 1u;
            s.s3 = s.s2 * 1812433253u + 1u;
        }

        private static uint Next()
        {
            uint t = s.s0 ^ (s.s0 << 11);
            s.s0 = s.s1;
            s.s1 = s.s2;
            s.s2 = s.s3;
            s.s3 = s.s3 ^ (s.s3 >> 19) ^ t ^ (t >> 8);
            return s.s3;
        }

        public static float value => (Next() & 0x7FFFFFu) / 8388607f;
    }
}
