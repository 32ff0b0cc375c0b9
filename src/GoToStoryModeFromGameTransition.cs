/*
 * Shows the additively loaded loading scene during a transition and rebuilds the art cache. Init
 * waits for the load, stops the LoadingSceneController from being destroyed on scene load, enables
 * lore text, then clears and reinitializes ArtManager. Done destroys that controller's game object
 * after waiting one frame. The controller field is the only state Init and Done share, so Done has
 * nothing to remove unless Init ran first.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;
using UnityEngine.SceneManagement;

public class GoToStoryModeFromGameTransition : PresentationTransitionImplementation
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

            // Load group motif cards
            ArtManager.ClearCache();
            ArtManager.Initialize();

            yield return status.SetBreak();
        }
    }
    public override IEnumerator<FlowExecutionStatus> Done()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();

            if (loadingView != null)
            {
                yield return status.SetWaitFrame();
                // Checked again because Unity's null test reports true for an object destroyed
                // during the frame just waited.
                if (loadingView != null)
                {
                    UnityEngine.Object.Destroy(loadingView.gameObject);
                }
            }

            yield return status.SetBreak();
        }
    }
}
