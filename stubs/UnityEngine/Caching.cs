// Stand-in for Unity's UnityEngine.Caching (not the engine): the bundle cache, empty headless.
namespace UnityEngine
{
    public static class Caching
    {
        public static bool IsVersionCached(string url, Hash128 hash) { return false; }
    }
}
