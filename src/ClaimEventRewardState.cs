/*
 * Handles the step after claiming an event reward. Resolve only checks that the profile has joined
 * at least one game event and logs an error if not. CheckTransition returns to the parent state at
 * once, and Exit unpauses every ActivityLogWidgetMultipleViewBase carousel it finds.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Model;
using PRIDEREN.View;
using UnityEngine;

public class ClaimEventRewardState : PresentationStateImplementation
{
    [SerializeField]
    private PresentationHostComponent _genericBackendServiceRequestPresentation;

    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();

            // A null list and an empty list are treated the same, and the flow carries on after
            // the log either way.
            if (ApplicationContextProxy.UserProfile.JoinedEvents == null
                || ApplicationContextProxy.UserProfile.JoinedEvents.Count == 0)
            {
                Debug.LogError("No game event joined");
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

            //resuming carousels
            var carousels = Object.FindObjectsOfType<ActivityLogWidgetMultipleViewBase>();
            for (int i = 0; i < carousels.Length; i++)
            {
                carousels[i].paused = false;
            }

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {

            yield return status.SetReady();

            var relativeTarget = new RelativeTarget();
            // No event is awaited: the state goes back to its parent on its first transition
            // check.
            relativeTarget.SetPath(false, StatesGuid, RelPath.Parent
);

            yield return status.SetReturn(relativeTarget);
            yield return status.SetBreak();
        }
    }
}
