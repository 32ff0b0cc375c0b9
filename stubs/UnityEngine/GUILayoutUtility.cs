// Stand-in for Unity's UnityEngine.GUILayoutUtility (not the engine): nothing is laid out headless.
namespace UnityEngine
{
    public static class GUILayoutUtility
    {
        public static Rect GetLastRect() { return new Rect(0f, 0f, 1f, 1f); }
    }
}
