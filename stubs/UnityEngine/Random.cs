// Stand-in for UnityEngine.Random (Unity engine is not available here): a seedable System.Random behind Unity's API.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // In [0, 1], both ends included.
        public static float value => generator.Next(0x1000001) / (float)0x1000000;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        // max is excluded (min is returned when they are equal); with max < min the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            return minInclusive <= maxExclusive ? generator.Next(minInclusive, maxExclusive) : generator.Next(maxExclusive + 1, minInclusive + 1);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 point;
                do
                {
                    point = new Vector3(value * 2f - 1f, value * 2f - 1f, value * 2f - 1f);
                }
                while (point.magnitude > 1f);
                return point;
            }
        }
    }
}
