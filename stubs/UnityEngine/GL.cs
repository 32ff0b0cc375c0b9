// Stand-in for Unity's UnityEngine.GL (not the engine): low-level drawing; nothing is drawn headless.
namespace UnityEngine
{
    public static class GL
    {
        public const int LINES = 1, TRIANGLE_STRIP = 5, TRIANGLES = 4;
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void Vertex3(float x, float y, float z) { }
    }
}
