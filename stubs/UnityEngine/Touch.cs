// Stand-in for Unity's UnityEngine.Touch (not the engine): a finger on the screen.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }
}
