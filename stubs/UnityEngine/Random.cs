// Stand-in for Unity's engine: UnityEngine.Random, the members the game calls.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// <summary>The upper bound is excluded; an empty range gives min.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        /// <summary>Both bounds are included.</summary>
        public static float Range(float min, float max)
        {
            float u = rng.Next(0, (1 << 24) + 1) / (float)(1 << 24);
            return min + (max - min) * u;
        }
    }
}
