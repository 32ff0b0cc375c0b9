/*
 * Displays a reward screen from an additively loaded scene. Resolve waits for the scene's
 * RewardContext, passes it the NoBackground flag taken from the active target's data, and enables
 * it. CheckTransition returns to the parent on the Exit event. Exit destroys the context's root
 * object and then unloads the scene.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using UnityEngine;

public class RewardState : PresentationStateImplementation
{
    private const string SceneName = "scene_UI_Reward";

    [SerializeField] private PresentationStateContextRepo _contextRepo = null;
    [SerializeField] private RewardEventDispatcher _eventDispatcher = null;

    public override IEnumerator<FlowExecutionStatus> Preload()
    {
        var status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            yield return status.SetWaitAsyncOperation(UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(
                SceneName,
                UnityEngine.SceneManagement.LoadSceneMode.Additive));

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            var context = _contextRepo.WaitContext<RewardContext>();
            yield return status.SetWait(context);
            // False when the target has no "NoBackground" entry. RootState adds the entry as true
            // for OnClaimRewardNoBackground.
            context.Current.NoBackground = Presentation.ActiveTarget.HasData("NoBackground") && Presentation.ActiveTarget.GetData<bool>("NoBackground");
            context.Current.enabled = true;
            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        var status = new FlowExecutionStatus();
        var relativeTarget = new RelativeTarget();
        var eventGates = new EventGates(_eventDispatcher);

        while (true)
        {
            yield return status.SetReady();
            relativeTarget.Reset();

            var gateId = -1;
            // FirstGateId does not clear gates. They are reset only when Exit is matched, so any
            // other raised gate stays set across restarts.
            if ((gateId = eventGates.FirstGateId()) != -1)
            {
                switch ((RewardEvent)gateId)
                {
                    case RewardEvent.Exit:
                        relativeTarget.SetPath(false, Presentation.StatesGuid, "..");
                        eventGates.ResetGates();
                        break;
                }

                // Returns only when a case set a path. Otherwise the check just restarts.
                if(relativeTarget.IsSet)
                {
                    yield return status.SetReturn(relativeTarget);
                }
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

            var context = _contextRepo.GetContext<RewardContext>();
            // Destroyed immediately, before the scene unload starts.
            Object.DestroyImmediate(context.Root);

            var scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(SceneName);
            if (scene.IsValid() && scene.isLoaded)
            {
                yield return status.SetWaitAsyncOperation(
                    UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(SceneName));
            }

            yield return status.SetBreak();
        }
    }
}
