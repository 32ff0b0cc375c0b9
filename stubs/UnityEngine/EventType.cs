// Stand-in for Unity's UnityEngine.EventType (not the engine).
namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Ignore = 11, Used = 12,
        mouseDown = 0, keyDown = 4
    }
}
