// Stand-in for UnityEngine's Random: one seeded generator, so a run gives the same numbers every time (InitState reseeds it).
namespace UnityEngine
{
    public static class Random
    {
        internal const int DefaultSeed = 12345;

        private static System.Random generator = new System.Random(DefaultSeed);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // minInclusive .. maxExclusive-1; minInclusive when the range is empty.
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            return generator.Next(minInclusive, maxExclusive);
        }

        // minInclusive .. maxInclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        // 0 .. 1 inclusive.
        private static float value
        {
            get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
        }
    }
}
