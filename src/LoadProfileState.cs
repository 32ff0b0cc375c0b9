/*
 * Fetches the user's profile by running ProfileService.LoadProfile through a backend
 * service-request sub-presentation that shows a localized retrieval message. Resolve blocks until
 * that sub-presentation finishes, and CheckTransition then returns to the parent state with no
 * conditions.
 */
using UnityEngine;

using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;

using Lorrorio.Localization;

using PRIDEREN;
using PRIDEREN.Service;

public class LoadProfileState : PresentationStateImplementation
{
    [SerializeField]
    PresentationHostComponent                                _genericBackendServiceRequestPresentation = null;

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Resolve()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            // The factory wraps the service call so the generic request state can create and run
            // the request itself.
            IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory(ProfileService.LoadProfile);
            System.Collections.Generic.IEnumerator<Target> enumerator = RunSubPresentation
                 .Create(_genericBackendServiceRequestPresentation)
                 .AddParameter("RequestFactory", requestFactory)
                 .AddParameter(("Text"), Localization.GetString("Service_Profile_Retrieve"))
                 .Run(new[] { "GenericBackendServiceRequestState" });
            // The outcome of the request is not examined here; this state moves on whatever the
            // sub-presentation ends with.
            yield return status.SetWait(enumerator);

            yield return status.SetBreak();
        }
    }

    public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            RelativeTarget relativeTarget = new RelativeTarget();
            // The ".." path returns to the parent state once the profile step is done.
            relativeTarget.SetPath(false, Presentation.StatesGuid, new[] { ".." });
            yield return status.SetReturn(relativeTarget);

            yield return status.SetBreak();
        }
    }
}
