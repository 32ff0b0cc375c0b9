/*
 * Loads the loading scene additively when the transition starts and enables lore text on the
 * LoadingSceneController it finds. It does not change the controller's DestroyOnSceneLoad setting.
 * Done only yields ready and then break, so this class neither unloads nor destroys anything.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using UnityEngine.SceneManagement;

public class ReloadGameTransition : PresentationTransitionImplementation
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
