// Stand-in for the Unity engine type UnityEngine.Random (reproducible after InitState).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // 0..1, both ends included.
        public static float value => rng.Next(16777217) / 16777216f;

        public static float Range(float min, float max) => min + (max - min) * value;

        // max excluded; min when the range is empty.
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
    }
}
