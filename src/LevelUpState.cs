/*
 * Runs a level-up screen as a presentation state. Preload additively loads the level-up UI scene.
 * Resolve waits for that scene's context to register with the shared context repository and then
 * enables it. CheckTransition polls the progression event gates until the user finishes viewing,
 * then returns to the parent state. Exit destroys the context root and unloads the scene. Each
 * method is a coroutine that loops forever, yielding Ready first and Break at the end, so the flow
 * runner can enter it again on a later visit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using PRIDEREN.Events;

using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;

public class LevelUpState : PresentationStateImplementation
{
    [SerializeField]
    PresentationStateContextRepo    _contextRepo = null;
    [SerializeField]
    ProgressionEventDispatcher      _eventDispatcher = null;

    const string    SceneName = "scene_UI_LevelUp";

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Preload()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            // The additive load keeps the calling scene alive; the context only exists once this
            // scene's objects are created, which Resolve depends on.
            yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));

            yield return status.SetBreak();
        }
    }

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Resolve()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            System.Collections.Generic.IEnumerator<LevelUpContext>   context = _contextRepo.WaitContext<LevelUpContext>();
            yield return status.SetWait(context);

            // The context component is switched on only after the scene has loaded and the context
            // has been found.
            context.Current.enabled = true;

            yield return status.SetBreak();
        }
    }

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        FlowExecutionStatus     status = new FlowExecutionStatus();
        RelativeTarget          relativeTarget = new RelativeTarget();
        // The gates are built once per coroutine and stay bound to the dispatcher for every
        // polling pass.
        EventGates              eventGates = new EventGates(_eventDispatcher);

        while (true)
        {
            yield return status.SetReady();

            // Clearing the target each pass stops a path set on an earlier pass from being
            // returned again.
            relativeTarget.Reset();

            int gateId = -1;
            // A value of -1 means no gate fired; only the first fired gate is handled on each
            // pass.
            if ((gateId = eventGates.FirstGateId()) != -1)
            {
                switch ((ProgressionEvents)gateId)
                {
                    case ProgressionEvents.UserFinishedView:
                        // The ".." path targets the parent of this state, so finishing the view
                        // goes back to the state that entered the level-up.
                        relativeTarget.SetPath(false, Presentation.StatesGuid, new string[] { ".." });
                        break;
                }

                if (relativeTarget.IsSet)
                    yield return status.SetReturn(relativeTarget);
            }

            // Gates are cleared after every check, so events that no case handles are dropped
            // rather than kept for the next pass.
            eventGates.ResetGates();

            yield return status.SetRestart();
        }
    }

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Exit()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            LevelUpContext  context = _contextRepo.GetContext<LevelUpContext>();
            DestroyImmediate(context.Root);

            Scene levelUpScene = SceneManager.GetSceneByName(SceneName);
            // This guard skips the unload when the scene is no longer loaded.
            if (levelUpScene.IsValid() && levelUpScene.isLoaded) 
                    yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));

            yield return status.SetBreak();
        }
    }
}
