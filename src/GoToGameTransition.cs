/*
 * Shows the loading scene during a transition and unloads it afterwards. Init loads it additively
 * and stores both the Scene handle and the LoadingSceneController. It stops the controller from
 * being destroyed on scene load and turns on lore text. Done unloads the scene only if the stored
 * handle is still valid and loaded.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;
using UnityEngine.SceneManagement;

public class GoToGameTransition : PresentationTransitionImplementation
{
    private const string SceneName = "scene_loading";

    private LoadingSceneController _loadingView;
    /// <summary>
    /// Holds the default Scene value until Init runs; a default Scene is not valid, so Done then
    /// skips the unload.
    /// </summary>
    private Scene _scene;

    public override IEnumerator<FlowExecutionStatus> Init()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));

            _scene = SceneManager.GetSceneByName(SceneName);
            _loadingView = FindObjectOfType<LoadingSceneController>();
            if (_loadingView != null)
            {
                _loadingView.DestroyOnSceneLoad = false;
                _loadingView.SetLoreText(true);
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
            if (_scene.IsValid() && _scene.isLoaded)
            {
                yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
            }

            yield return status.SetBreak();
        }
    }
}
