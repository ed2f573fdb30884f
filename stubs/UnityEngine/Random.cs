// Stands in for the Unity engine: the seeded random source.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // Upper bound excluded; an empty range gives min.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return generator.Next(min, max);
        }

        // Both bounds included.
        public static float Range(float min, float max)
        {
            return min + generator.Next(0, 0x1000001) / (float)0x1000000 * (max - min);
        }
    }
}
