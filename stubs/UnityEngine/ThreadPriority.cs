// Stand-in for Unity's UnityEngine.ThreadPriority (not the engine).
namespace UnityEngine
{
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }
}
