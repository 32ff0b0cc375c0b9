/*
 * Loads the loading scene additively when the transition starts, stops its LoadingSceneController
 * from being destroyed on scene load and enables lore text. Done performs no teardown, so the
 * scene and controller are left in place by this class. Each method yields ready, does its work
 * and yields break inside an endless loop, so the same enumerator can be advanced through another
 * pass.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;
using UnityEngine.SceneManagement;

public class GoToNissaTrialTutorialTransition : PresentationTransitionImplementation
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

            yield return status.SetBreak();
        }
    }
}
