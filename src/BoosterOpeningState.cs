/*
 * Runs the booster-opening screen as a presentation state. Preload loads its UI scene additively,
 * and Resolve waits for the scene's BoosterOpeningContext, hands the "Parameters" data to its
 * controller and hides the main-menu top bar. CheckTransition polls the event gates, and a Close
 * event returns the flow to the parent state. Exit unloads the scene, shows the top bar again only
 * if it was visible on entry, and then raises the dispatcher's OnClose. Each step loops forever,
 * so after its break the same enumerator starts again from SetReady on a later run.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BoosterOpeningState : PresentationStateImplementation
{
    private const string StateName = "BoosterOpening";

    private const string SceneName = "scene_UI_BoosterOpening";


    /// <summary>
    /// Each member's integer value is the gate id that CheckTransition casts back, so Close is gate
    /// 0.
    /// </summary>
    public enum BoosterOpeningEvents
    {
        Close,
    }


    [SerializeField]
    private PresentationStateContextRepo _contextRepo;

    [SerializeField]
    private BoosterOpeningEventDispatcher _eventDispatcher;


    /// <summary>
    /// Built in Awake from the dispatcher, so the gates exist before any flow step polls them.
    /// </summary>
    private EventGates _eventGates;

    private BoosterOpeningController _controller;
    /// <summary>
    /// Set in Resolve and read in Exit, so leaving the screen brings the top bar back only when
    /// entering it hid a visible bar.
    /// </summary>
    private bool _showTopBar = false;

    private void Awake()
    {
        _eventGates = new EventGates(_eventDispatcher);
    }


    public override IEnumerator<FlowExecutionStatus> Preload()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();

            yield return status.SetWaitAsyncOperation(
                SceneManager.LoadSceneAsync(
                    SceneName,
                    LoadSceneMode.Additive));

            yield return status.SetBreak();
        }
    }


    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            var context = _contextRepo.WaitContext<BoosterOpeningContext>();
            yield return status.SetWait(context);

            // A null context skips all setup, including enabling it.
            if (context.Current != null)
            {
                _controller = context.Current.Controller;

                // Without "Parameters" data the controller is not set up and the top bar is left
                // alone, but the context is still enabled below.
                if (Presentation.ActiveTarget.TryGetData(
                    "Parameters",
                    out BoosterOpeningParameters parameters))
                {

                    if (_contextRepo.TryGetContext<MainMenuContext>(out MainMenuContext mainMenuContext))
                    {
                        // The visibility is read before hiding, so Exit can restore it.
                        _showTopBar = mainMenuContext.TopBarVisible;
                        mainMenuContext.HideTopBarWithTween();
                    }
                    else
                        _showTopBar = false;

                    _controller.Setup(parameters);
                }
                context.Current.enabled = true;
            }

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        var status = new FlowExecutionStatus();
        var relativeTarget = new RelativeTarget();
        while (true)
        {
            yield return status.SetReady();

            // Returns -1 when no gate has fired and resets the gates, so each event is handled
            // once.
            var gateId = _eventGates.GetFirstGateIdAndReset();
            if (gateId != -1)
            {
                var eventId = (BoosterOpeningEvents)gateId;
                switch (eventId)
                {
                    case BoosterOpeningEvents.Close:
                        relativeTarget.SetPath(false, StatesGuid, RelPath.Parent);
                        break;
                }

                if (relativeTarget.IsSet)
                {
                    yield return status.SetReturn(relativeTarget);
                    // A new target is made after returning it, so the next Close starts from an
                    // unset target.
                    relativeTarget = new RelativeTarget();
                }
            }

            // Restarting repeats the poll until an event produces a transition.
            yield return status.SetRestart();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            var scene = SceneManager.GetSceneByName(SceneName);
            // The scene is only unloaded if it is valid and loaded, so Exit can run when Preload
            // never finished.
            if (scene.IsValid() && scene.isLoaded)
            {
                yield return status.SetWaitAsyncOperation(

                    SceneManager.UnloadSceneAsync(SceneName));
            }

            // The top bar is shown only when both the main-menu context exists and it was visible
            // before Resolve hid it.
            if (_contextRepo.TryGetContext<MainMenuContext>(out MainMenuContext mainMenuContext) && _showTopBar)
            {
                mainMenuContext.ShowTopBarWithTween();
            }

            // OnClose is raised after the scene has been unloaded.
            _eventDispatcher.OnClose.Invoke();

            yield return status.SetBreak();
        }
    }
}
