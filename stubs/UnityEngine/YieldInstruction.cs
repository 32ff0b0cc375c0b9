// Stand-in for Unity's UnityEngine.YieldInstruction (not the engine): base of what a coroutine yields to wait.
namespace UnityEngine
{
    public class YieldInstruction { }
}
