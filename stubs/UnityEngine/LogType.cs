// Stand-in for Unity's UnityEngine.LogType (not the engine).
namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
}
