// Stand-in for Unity's UnityEngine.WaitForEndOfFrame (not the engine): resumes a coroutine after LateUpdate of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
