/*
 * Shows the card finder screen as a presentation state. Preload clears pending events and loads
 * the UI scene additively. Resolve waits for the scene's CardFinderContext and sets it up with the
 * "CardID" data of the active target, which is the id CardFullscreenState attaches on its FindCard
 * transition. Focus changes are passed on to that context, a Close event returns to the parent
 * state, and Exit unloads the scene.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CardFinderState : PresentationStateImplementation
{
    private const string StateName = "CardFinder";

    private const string SceneName = "scene_UI_CardFinder";

    private EventGates _eventGates;

    [SerializeField]
    private PresentationStateContextRepo _contextRepo;

    [SerializeField]
    private GenericStateEventDispatcher _eventDispatcher;

    /// <summary>
    /// Kept from Resolve so the focus steps can reach the context. It stays null until a context
    /// has been resolved.
    /// </summary>
    private CardFinderContext _context;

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

            // Clearing the gates before the scene loads drops any Close left over from an earlier
            // visit, which would otherwise end this visit straight away.
            _eventGates.ResetGates();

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
            var context = _contextRepo.WaitContext<CardFinderContext>();
            yield return status.SetWait(context);

            // With no context, _context keeps its previous value and no setup happens.
            if (context.Current != null)
            {
                _context = context.Current;

                // The bool result is ignored, so the context is set up with whatever string comes
                // out, even when no "CardID" was attached.
                Presentation.ActiveTarget.TryGetData("CardID", out string cardBlueprint);
                _context.SetupContext(cardBlueprint);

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

            // Yields -1 when nothing fired and resets the gates, so each Close is acted on once.
            var gateId = _eventGates.GetFirstGateIdAndReset();
            if (gateId != -1)
            {
                // The generic dispatcher's gate ids map onto GenericStateEvents, of which only
                // Close causes a transition here.
                var eventId = (GenericStateEvents)gateId;
                switch (eventId)
                {
                    case GenericStateEvents.Close:
                        relativeTarget.SetPath(false, StatesGuid, RelPath.Parent);
                        break;
                }

                if (relativeTarget.IsSet)
                {
                    yield return status.SetReturn(relativeTarget);
                    // A fresh target follows each return so a later poll starts unset.
                    relativeTarget = new RelativeTarget();
                }
            }

            yield return status.SetRestart();
        }
    }

    public override IEnumerator<FlowExecutionStatus> GainFocus()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            // Focus is forwarded to the context, which Resolve sets; a focus change while no
            // context is set is skipped.
            if (_context != null)
            {
                _context.OnFocusChanged(true);
            }
            yield return status.SetBreak();
        }
    }


    /// <summary>
    /// Mirrors GainFocus: the context is told it lost focus, and the call is skipped when none has
    /// been resolved.
    /// </summary>
    public override IEnumerator<FlowExecutionStatus> LoseFocus()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            if (_context != null)
            {
                _context.OnFocusChanged(false);
            }
            yield return status.SetBreak();
        }
    }


    public override IEnumerator<FlowExecutionStatus> Exit()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            var scene = SceneManager.GetSceneByName(SceneName);
            // Unloading only a valid, loaded scene lets Exit run even if the scene never finished
            // loading.
            if (scene.IsValid() && scene.isLoaded)
            {
                yield return status.SetWaitAsyncOperation(

                    SceneManager.UnloadSceneAsync(SceneName));
            }

            yield return status.SetBreak();
        }
    }
}
