/*
 * Shows the loading scene, loaded additively, while a transition runs, then removes its
 * controller. Init waits for the load and finds the LoadingSceneController. It stops that
 * controller from being destroyed on scene load, turns on lore text and rebuilds the art cache.
 * Done destroys the controller's game object one frame later. The controller field links the two
 * methods, so Done only removes something once Init has run.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;
using UnityEngine.SceneManagement;

public class GoToEventFromGameTransition : PresentationTransitionImplementation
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
                // Rechecked after the frame wait, since Unity's null test also reports true for an
                // object destroyed during that frame.
                if (loadingView != null)
                {
                    UnityEngine.Object.Destroy(loadingView.gameObject);
                }
            }

            yield return status.SetBreak();
        }
    }
}
