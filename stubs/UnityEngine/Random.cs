// Part of the stand-in for the Unity engine: UnityEngine.Random, seeded so that runs repeat.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random random = new System.Random(0);

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static void Reset()
        {
            InitState(0);
        }

        // In [0, 1], both ends included.
        static float Value()
        {
            return (float)(random.Next(0, 16777217) / 16777216.0);
        }

        // max is excluded; min when they are equal; (max, min] when max is the smaller.
        public static int Range(int min, int max)
        {
            if (min < max)
                return min + random.Next(max - min);
            if (min > max)
                return min - random.Next(min - max);
            return min;
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * Value();
        }
    }
}
