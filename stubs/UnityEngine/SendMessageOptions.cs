// Stand-in for Unity's UnityEngine.SendMessageOptions (not the engine).
namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
