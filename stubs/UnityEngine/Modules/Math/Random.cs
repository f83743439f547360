// Stand-in for UnityEngine (Unity engine): Random — a seedable xorshift128 generator with static members (a sealed class, as in Unity); int Range excludes max, float Range includes it.
namespace UnityEngine
{
    public sealed class Random
    {
        private static uint s0;
        private static uint s1;
        private static uint s2;
        private static uint s3;

        static Random()
        {
            InitState(System.Environment.TickCount);
        }

        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        private static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // 0 to 1, both included.
        public static float value
        {
            get { return (Next() & 0x007FFFFFu) / 8388607f; }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min included, max excluded; when min > max the result lies in (max, min]; min == max gives min.
        public static int Range(int min, int max)
        {
            if (min < max)
            {
                return (int)(min + Next() % (uint)((long)max - min));
            }

            if (min > max)
            {
                return (int)(min - Next() % (uint)((long)min - max));
            }

            return min;
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 point;
                do
                {
                    point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (point.sqrMagnitude > 1f);

                return point;
            }
        }
    }
}
