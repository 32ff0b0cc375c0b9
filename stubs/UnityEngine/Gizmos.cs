// Stand-in for Unity's UnityEngine.Gizmos (not the engine): editor drawing; nothing is drawn headless.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
