// Stand-in for Unity's UnityEngine.QualitySettings (not the engine): the quality levels; nothing is drawn headless.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static string[] names { get { return new[] { "Low", "Medium", "High" }; } }
        static int s_Level = 2;
        public static void SetQualityLevel(int index) { s_Level = Mathf.Clamp(index, 0, names.Length - 1); }
    }
}
