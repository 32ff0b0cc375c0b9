/*
 * Shows one card full-screen as a presentation state. Preload loads its UI scene additively, and
 * Resolve waits for the scene's CardFullscreenContext, passes it the active target's optional
 * "parameters" data and enables it. CheckTransition polls event gates that it creates: Close
 * returns to the parent, and FindCard moves to the CardFinderState sibling with the card currently
 * shown attached as "CardID". Exit unloads the scene.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CardFullscreenState : PresentationStateImplementation
{

    private const string SceneName = "scene_UI_CardFullscreen";


    [SerializeField]
    private PresentationStateContextRepo _contextRepo;

    [SerializeField]
    private CardFullscreenStateEventDispatcher _stateEventDispatcher;

    /// <summary>
    /// Set in Resolve and read by CheckTransition's FindCard case, so FindCard depends on Resolve
    /// having run first.
    /// </summary>
    private CardFullscreenContext _context;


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
            var context = _contextRepo.WaitContext<CardFullscreenContext>();
            yield return status.SetWait(context);


            _context = context.Current;

            // The lowercase "parameters" key is read as a plain object, and it is null when the
            // target carries no such data.
            _context.Parameters = Presentation.ActiveTarget.HasData("parameters") ? Presentation.ActiveTarget.GetData<object>("parameters") : null;

            _context.enabled = true;

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        var status = new FlowExecutionStatus();
        var relativeTarget = new RelativeTarget();

        // The gates belong to this enumerator and are built on its first run, not in Awake.
        var eventGates = new EventGates(_stateEventDispatcher);
        while (true)
        {
            yield return status.SetReady();

            // The target is cleared each poll so a transition from an earlier poll is not returned
            // again.
            relativeTarget.Reset();
            // FirstGateId does not reset anything, so the gates are reset further down after every
            // poll, whether an event matched or not.
            var gateId = eventGates.FirstGateId();
            if (gateId != -1)
            {
                switch ((CardFullscreenStateEvents)gateId)
                {
                    case CardFullscreenStateEvents.Close:
                        relativeTarget.SetPath(false, StatesGuid, RelPath.Parent);
                        break;
                    case CardFullscreenStateEvents.FindCard:
                        // The id is read when the event is handled, so CardFinderState receives
                        // the card on screen at that moment.
                        relativeTarget.SetPath(false, StatesGuid, Path.Sibling.CardFinderState).AddData("CardID", _context.controller.currentCardId);
                        break;
                }

                if (relativeTarget.IsSet)
                {
                    yield return status.SetReturn(relativeTarget);
                }
            }

            // Resetting after each check discards every fired gate, including ones no case
            // handled.
            eventGates.ResetGates();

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
            // The scene is unloaded only if it is valid and loaded.
            if (scene.IsValid() && scene.isLoaded)
            {
                yield return status.SetWaitAsyncOperation(

                    SceneManager.UnloadSceneAsync(SceneName));
            }
            yield return status.SetBreak();
        }
    }
}
