/*
 * Shows the password screen. Preload turns off the debug console when one exists and loads the
 * password scene additively. CheckTransition then loops over events from the dispatcher and moves
 * to VerifyPasswordState on a VerifyPin event. Exit destroys the screen's context root and unloads
 * the scene if it is still loaded.
 */
using UnityEngine;
using Lorrorio.Core;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Opencoding.Console;
using Lorrorio.Localization;
using PRIDEREN.Events;

public class PasswordState : PresentationStateImplementation
{
    private const string SceneName = "scene_UI_Password";

    [SerializeField]
    private PresentationStateContextRepo _contextRepo;

    [SerializeField]
    private PasswordEventDispatcher _eventDispatcher;

    public override IEnumerator<FlowExecutionStatus> Preload ()
    {
        var _status = new FlowExecutionStatus();
        yield return _status.SetReady ();

        if(DebugConsole.Instance != null)
        {
            DebugConsole.Instance.enabled = false;
        }

        yield return _status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));

        yield return _status.SetBreak ();
    }


    public override IEnumerator<FlowExecutionStatus> CheckTransition ()
    {
        var _status = new FlowExecutionStatus();
        var newTarget = new RelativeTarget();
        // EventGates wraps the dispatcher. Here FirstGateId returning -1 is treated as no event
        // raised since the last ResetGates.
        var eventGates = new EventGates(_eventDispatcher);

        while (true)
        {
            yield return _status.SetReady ();

            newTarget.Reset();

            int gateId = -1;
            if ((gateId = eventGates.FirstGateId()) != -1)
            {
                switch ((PasswordEvent)gateId)
                {
                    case PasswordEvent.VerifyPin:
                        newTarget.SetPath(false, Presentation.StatesGuid, "VerifyPasswordState");
                        break;
                    // Other events set no path, so IsSet stays false and no return is yielded.
                    default:
                        break;
                }

                if (newTarget.IsSet)
                {
                    yield return _status.SetReturn(newTarget);
                }
            }

            // The gates are reset on every pass, so an event is handled once, and SetRestart
            // begins the next pass of the loop.
            eventGates.ResetGates();
            yield return _status.SetRestart ();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit () {
        var _status = new FlowExecutionStatus();
        yield return _status.SetReady();

        // FindObjectOfType searches the loaded objects for the context, and its root is destroyed
        // before the scene itself is unloaded.
        PasswordContext context = FindObjectOfType<PasswordContext>();
        DestroyImmediate(context.Root);

        Scene scene = SceneManager.GetSceneByName(PasswordState.SceneName);
        // The unload is requested only for a scene that is valid and still loaded.
        if (scene.IsValid() && scene.isLoaded)
        {
            yield return _status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync (PasswordState.SceneName));
        }

        yield return _status.SetBreak();
    }
}
