/*
 * Shows a rating screen from an additively loaded scene and removes any LoadingSceneController
 * once that scene is in. On resolve it hides the main menu's top bar, remembering whether it was
 * visible. The state returns to its parent when a Close event arrives. Exit unloads the scene and
 * shows the top bar again only if it was visible before.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RateMeState : PresentationStateImplementation
{
    [SerializeField] private GenericStateEventDispatcher _eventDispatcher = null;
    [SerializeField] private PresentationStateContextRepo _contextRepo = null;
    /// <summary>
    /// Written in Resolve and read in Exit. It stays false when no MainMenuContext exists, so Exit
    /// then leaves the top bar alone.
    /// </summary>
    private bool _showTopBar = false;
    private const string SceneName = "scene_UI_RateMe";

    public override IEnumerator<FlowExecutionStatus> Preload()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();

            yield return status.SetWaitAsyncOperation(UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(
                SceneName,
                LoadSceneMode.Additive));

            // Destroyed after the additive load completes, so the loading view stays up while the
            // scene loads.
            var loadingView = Object.FindObjectOfType<LoadingSceneController>();
            if (loadingView != null)
            {
                Object.Destroy(loadingView.gameObject);
            }

            yield return status.SetBreak();
        }
    }


    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();

            var menuView = _contextRepo.HasContext<MainMenuContext>()
                ? _contextRepo.GetContext<MainMenuContext>()
                : null;
            if (menuView != null)
            {
                _showTopBar = menuView.TopBarVisible;
                menuView.HideTopBarWithTween();
            } 

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        var status = new FlowExecutionStatus();
        var eventGates = new EventGates(_eventDispatcher);
        while (true)
        {
            yield return status.SetReady();
            // Reads the first raised gate and clears it. A result of -1 means no event was raised
            // since the last check.
            var gateId = eventGates.GetFirstGateIdAndReset();
            if (gateId != -1)
            {
                var relativeTarget = new RelativeTarget();
                switch ((GenericStateEvents)gateId)
                {
                    case GenericStateEvents.Close:
                        relativeTarget.SetPath(fromTopOfStack: false, Presentation.StatesGuid, "..");
                        yield return status.SetReturn(relativeTarget);
                        yield return status.SetBreak();
                        break;
                }
            }

            // With no Close event, the check restarts and polls again.
            yield return status.SetRestart();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            var scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(SceneName);
            // Unloading only a valid, loaded scene keeps Exit from waiting on an unload of a scene
            // that is not there.
            if (scene.IsValid() && scene.isLoaded)
            {
                yield return status.SetWaitAsyncOperation(UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(SceneName));
            }
            var menuView = _contextRepo.HasContext<MainMenuContext>()
                ? _contextRepo.GetContext<MainMenuContext>()
                : null;
            if (menuView != null && _showTopBar)
            {
                menuView.ShowTopBarWithTween();
            }
            yield return status.SetBreak();
        }
    }
}
