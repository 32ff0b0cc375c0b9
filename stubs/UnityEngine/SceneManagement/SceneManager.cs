// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (not the engine): loads scenes by building their root objects
// from ContentTable.Scenes (the start's table); loading finishes on the next frame, as in Unity.
using System.Collections.Generic;
using UnityEngine.Events;
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<SceneData> s_Loaded = new List<SceneData>();
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() { return new Scene(EngineLoop.s_ActiveScene); }
        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in s_Loaded) if (s.name == name) return new Scene(s);
            return new Scene(null);
        }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            ObjectSpec[] roots;
            int index = ContentTable.SceneIndex(sceneName, out roots);
            if (roots == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not in the start's scene table (ContentTable.Scenes).");
                return null;
            }
            return new AsyncOperation(() => Load(sceneName, index, roots, mode));
        }

        static void Load(string sceneName, int index, ObjectSpec[] roots, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) foreach (SceneData s in s_Loaded.ToArray()) Unload(s);
            var data = new SceneData(sceneName, index);
            s_Loaded.Add(data);
            if (mode == LoadSceneMode.Single || !EngineLoop.s_ActiveScene.isLoaded) EngineLoop.s_ActiveScene = data;
            SceneData before = EngineLoop.s_LoadingScene;
            EngineLoop.s_LoadingScene = data;
            try { ContentTable.Build(roots, false); }
            finally { EngineLoop.s_LoadingScene = before; }
            data.isLoaded = true;
            if (sceneLoaded != null) sceneLoaded(new Scene(data), mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            foreach (SceneData s in s_Loaded)
                if (s.name == sceneName) { SceneData d = s; return new AsyncOperation(() => Unload(d)); }
            Debug.LogError("Scene to unload is invalid");
            return null;
        }

        static void Unload(SceneData s)
        {
            foreach (GameObject go in new Scene(s).GetRootGameObjects()) Object.DestroyImmediate(go);
            s.isLoaded = false;
            s_Loaded.Remove(s);
            // Unloading the last loaded scene goes ahead here and makes a new empty "Untitled"
            // scene data active, unlike Unity, which refuses to unload the last loaded scene and
            // logs a warning.
            if (EngineLoop.s_ActiveScene == s) EngineLoop.s_ActiveScene = s_Loaded.Count > 0 ? s_Loaded[0] : new SceneData("Untitled", -1);
            if (sceneUnloaded != null) sceneUnloaded(new Scene(s));
        }
    }
}
