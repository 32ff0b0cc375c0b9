// Stand-in for Unity's UnityEngine.Networking.DownloadHandlerBuffer (not the engine): keeps the body in memory.
namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerBuffer : DownloadHandler { }
}
