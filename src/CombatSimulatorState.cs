/*
 * Runs the combat simulator. Preload loads the main scene in Single mode, which drops every scene
 * loaded before it. Resolve then runs a sub-presentation to bring the default scenes back, waits a
 * quarter second, and switches the shared GameContext into battle simulation before starting its
 * scene setup. CheckTransition listens to game menu events and, on Restart, returns a path leading
 * back to this state. Exit asks Unity to release assets that nothing references any more.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Context;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CombatSimulatorState : PresentationStateImplementation
{
    private const string SceneName = "scene_main";

    [SerializeField]
    private PresentationStateContextRepo _contextRepo;

    [SerializeField]
    private PresentationHostComponent _loadDefaultSystemPresentation;

    [SerializeField]
    private PresentationHostComponent _genericPopupPrensentation;

    [SerializeField]
    private GameMenuEventDispatcher _eventDispatcher;

    public override IEnumerator<FlowExecutionStatus> Preload()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            // No load mode is passed, so the load is Single and scenes loaded by earlier states
            // are gone once it finishes.
            yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName));
            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();

            //
            // 1. Ensure Default Scenes are loaded
            //
            yield return status.SetWait(RunSubPresentation.Create(_loadDefaultSystemPresentation).Run("LoadDefaultSystemState"));

            //
            // 2. Delay for 1/4 second to allow audio listener to show up in scene
            //
            float elapsed = 0f;
            // Time.deltaTime is summed frame by frame. At 60 frames per second each frame adds
            // about 0.0167, so the loop yields around 15 frames before 0.25 is reached.
            while (elapsed < 0.25f)
            {
                elapsed += Time.deltaTime;
                yield return status.SetWaitFrame(null);
            }

            //
            // 3. Signal Game Context that we want to be in simulation mode.
            //
            IEnumerator<GameContext> context = _contextRepo.WaitContext<GameContext>();
            yield return status.SetWait(context);
            // Both flags are set before SetupScene is started, so the setup runs with simulation
            // mode on and the component enabled.
            context.Current.isBattleSimulation = true;
            context.Current.enabled = true;
            yield return status.SetWait(context.Current.SetupScene());

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();
        RelativeTarget transition = new RelativeTarget();
        EventGates gates = new EventGates(_eventDispatcher);
        while (true)
        {
            yield return status.SetReady();
            transition.Reset();
            int eventId = -1;
            eventId = gates.FirstGateId();
            if (eventId != -1)
            {
                switch ((GameMenuEvents)eventId)
                {
                    case GameMenuEvents.Restart:
                        // The path climbs to the parent and names a target built from this state's
                        // own name with a ~ prefix, so Restart leads back to the simulator.
                        transition.SetPath(false, Presentation.StatesGuid, "..", "~CombatSimulatorState");
                        break;
                }
                // The return happens only inside the event branch. With no event, the gates are
                // reset and the pass restarts.
                if (transition.IsSet)
                {
                    yield return status.SetReturn(transition);
                }
            }
            gates.ResetGates();
            yield return status.SetRestart();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            // The returned operation is not waited on, so the state breaks out before the unload
            // has completed.
            Resources.UnloadUnusedAssets();
            yield return status.SetBreak();
        }
    }
}
