// Stand-in for Unity's Random (UnityEngine): seeded pseudo-random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        public static void InitState(int seed) { s_Rng = new System.Random(seed); }

        /// <summary>0..1, both ends included.</summary>
        public static float value => s_Rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        /// <summary>max is excluded; min when max equals min.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive) return minInclusive + s_Rng.Next(maxExclusive - minInclusive);
            if (maxExclusive < minInclusive) return minInclusive - s_Rng.Next(minInclusive - maxExclusive);
            return minInclusive;
        }
    }
}
