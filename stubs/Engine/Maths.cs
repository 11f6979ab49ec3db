// Stand-in for UnityEngine.Mathf and UnityEngine.Random: Random is seeded with a fixed seed at EngineLoop.Reset,
// so a run repeats.
namespace UnityEngine
{
    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        const int Seed = 12345;
        static System.Random random = new System.Random(Seed);

        static Random()
        {
            EngineLoop.Resetting += () => random = new System.Random(Seed);
        }

        /// <summary>An int in [min, max) (min when max &lt;= min), as Unity's.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
    }
}
