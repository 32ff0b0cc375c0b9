// Stand-in for Unity's UnityEngine.Random (not the engine): a seeded generator, deterministic per run.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random(0);
        public static float value { get { return (float)s_Random.NextDouble(); } }
        // Unity: the float form includes max, the int form excludes it.
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }
    }
}
