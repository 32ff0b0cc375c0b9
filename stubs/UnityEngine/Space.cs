// Stand-in for Unity's UnityEngine.Space (not the engine): the space a transform moves in.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
