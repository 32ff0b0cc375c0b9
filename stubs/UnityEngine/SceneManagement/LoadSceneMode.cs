// Stand-in for Unity's UnityEngine.SceneManagement.LoadSceneMode (not the engine).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
}
