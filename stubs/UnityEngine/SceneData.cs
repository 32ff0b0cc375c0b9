// Stand-in (not the engine): the runtime record of one loaded scene, behind UnityEngine.SceneManagement.Scene.
namespace UnityEngine
{
    internal sealed class SceneData
    {
        public readonly string name;
        public readonly int buildIndex;
        public bool isLoaded;
        public SceneData(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }
}
