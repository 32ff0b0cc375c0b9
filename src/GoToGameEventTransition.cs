/*
 * Shows the loading scene during a transition and unloads it when the transition completes. Init
 * loads the scene additively and waits for the load. It then stops the found
 * LoadingSceneController from being destroyed on scene load and enables its lore text. Done looks
 * the scene up by name rather than using the stored controller, and unloads it only when it is
 * currently loaded.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;
using UnityEngine.SceneManagement;

public class GoToGameEventTransition : PresentationTransitionImplementation
{
    private const string SceneName = "scene_loading";
    LoadingSceneController loadingView;

    public override IEnumerator<FlowExecutionStatus> Init()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));

            loadingView = FindObjectOfType<LoadingSceneController>();
            if (loadingView != null)
            {
                loadingView.DestroyOnSceneLoad = false;
                loadingView.SetLoreText(true);
            }
            yield return status.SetBreak();
        }
    }
    public override IEnumerator<FlowExecutionStatus> Done()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();

            UnityEngine.SceneManagement.Scene scene = SceneManager.GetSceneByName(SceneName);
            // GetSceneByName gives an invalid handle when no scene of that name is loaded, so the
            // unload is skipped in that case.
            if (scene.IsValid() && scene.isLoaded)
            {
                yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
            }

            yield return status.SetBreak();
        }
    }
}
