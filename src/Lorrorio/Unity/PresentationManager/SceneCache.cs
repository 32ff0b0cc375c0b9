using System.Collections;
using UnityEngine.SceneManagement;

namespace Lorrorio.Unity.PresentationManager
{
    /// <summary>
    /// Keeps popup scenes loaded: the first LoadOrActivate loads the scene beside the others, later
    /// ones turn its objects back on; Deactivate turns them off without unloading.
    /// </summary>
    public static class SceneCache
    {
        public static IEnumerator LoadOrActivate(string sceneName)
        {
            var scene = SceneManager.GetSceneByName(sceneName);
            if (!scene.IsValid() || !scene.isLoaded)
            {
                yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
                scene = SceneManager.GetSceneByName(sceneName);
            }
            SetActive(scene, true);
        }

        public static void Deactivate(string sceneName)
        {
            SetActive(SceneManager.GetSceneByName(sceneName), false);
        }

        private static void SetActive(Scene scene, bool active)
        {
            if (scene.IsValid())
            {
                foreach (var root in scene.GetRootGameObjects())
                {
                    root.SetActive(active);
                }
            }
        }
    }
}
