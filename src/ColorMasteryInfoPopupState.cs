/*
 * Shows the colour-mastery info popup as a presentation state. Preload starts loading the popup
 * scene additively, and Resolve waits until the repo provides its ColorMasteryInfoPopupContext.
 * CheckTransition polls gates built from the popup's dispatcher: ClosePopup returns to the parent
 * and PlayerProfile moves to the PlayerProfileState sibling. Exit destroys the context's root
 * object and then unloads the scene.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ColorMasteryInfoPopupState : PresentationStateImplementation
{
    private const string SceneName = "scene_UI_ColorMasteryInfoPopup";

    [SerializeField]
    private PresentationStateContextRepo _contextRepo;

    [SerializeField]
    private ColorMasteryInfoPopupEventDispatcher _colorMasteryInfoPopupEventDispatcher;

    public override IEnumerator<FlowExecutionStatus> Preload()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();

            // The returned load operation is not waited on, so Preload breaks right after starting
            // the load.
            SceneManager.LoadSceneAsync(
                    SceneName,
                    LoadSceneMode.Additive);

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();

            var context = _contextRepo.WaitContext<ColorMasteryInfoPopupContext>();
            yield return status.SetWait(context);

            yield return status.SetBreak();
        }


    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        var status = new FlowExecutionStatus();
        var relativeTarget = new RelativeTarget();

        // Created once per enumerator and reused across restarts of this loop.
        var eventGates = new EventGates(_colorMasteryInfoPopupEventDispatcher);
        
        while (true)
        {
            yield return status.SetReady();

            relativeTarget.Reset();
            var gateId = -1;
            // The id is assigned inside the condition, and -1 means no gate has fired.
            if ((gateId = eventGates.FirstGateId()) != -1)
            {
                switch ((ColorMasteryInfoPopupEvent)gateId)
                {
                    case ColorMasteryInfoPopupEvent.ClosePopup:
                        relativeTarget.SetPath(false, StatesGuid, RelPath.Parent);
                        break;
                    case ColorMasteryInfoPopupEvent.PlayerProfile:
                        relativeTarget.SetPath(false, StatesGuid, Path.Sibling.PlayerProfileState);
                        break;
                }
            }

            // The gates are reset before returning a target, so the event that caused it is not
            // handled again on the next poll.
            eventGates.ResetGates();

            if (relativeTarget.IsSet)
            {
                yield return status.SetReturn(relativeTarget);
            }

            yield return status.SetRestart();
        }


    }
    public override IEnumerator<FlowExecutionStatus> Exit()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            // The root is destroyed at once, before the scene unload starts, so it is gone even if
            // the scene is not loaded.
            ColorMasteryInfoPopupContext context = _contextRepo.GetContext<ColorMasteryInfoPopupContext>();
            DestroyImmediate(context.Root);
            var scene = SceneManager.GetSceneByName(SceneName);
            if (scene.IsValid() && scene.isLoaded)
            {
                yield return status.SetWaitAsyncOperation(

                    SceneManager.UnloadSceneAsync(SceneName));
            }
            yield return status.SetBreak();
        }
    }

}
