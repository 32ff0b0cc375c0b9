// Stand-in for Unity's UnityEngine.SystemInfo (not the engine): the machine the player runs on.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get { return "Headless player"; } }
        public static int systemMemorySize { get { return (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static string deviceUniqueIdentifier { get { return System.Environment.MachineName; } }
    }
}
