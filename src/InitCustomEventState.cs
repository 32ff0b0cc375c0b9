/*
 * Fetches the custom event list from the backend as one flow step, then moves on to "..". Resolve
 * runs the request through the GenericBackendServiceRequestState sub-presentation with a localized
 * text, and only waits for it to finish; the response is not read here.
 */
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using Lorrorio.Localization;

public class InitCustomEventState : PresentationStateImplementation
{
	[SerializeField] private PresentationHostComponent _genericServiceRequestPresentation;

	public override IEnumerator<FlowExecutionStatus> Resolve ()
	{
		FlowExecutionStatus status = new FlowExecutionStatus ();

		while (true)
		{
			yield return status.SetReady();

			// The lambda defers the call to CustomEventService.GetCustomEventList until the
			// sub-presentation runs the factory.
			IServiceRequestFactory requestGetAllEventsFactory = ServiceRequestFactory.CreateFactory(() => CustomEventService.GetCustomEventList());
			// DestroyLoadingOnError is passed as true, so an error case is left to the
			// sub-presentation.
			IEnumerator<Target> runGetAllEvent = RunSubPresentation.Create(_genericServiceRequestPresentation).AddParameter("RequestFactory", requestGetAllEventsFactory).AddParameter("Text", Localization.GetString("GameEvent_GetAllEvents")).AddParameter("DestroyLoadingOnError", true).Run("GenericBackendServiceRequestState");
			yield return status.SetWait(runGetAllEvent);

			yield return status.SetBreak ();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition ()
	{
		FlowExecutionStatus status = new FlowExecutionStatus ();

		while (true)
		{
			yield return status.SetReady ();

			RelativeTarget relativeTarget = new RelativeTarget();
			relativeTarget.SetPath (false, Presentation.StatesGuid, ".."); 
			yield return status.SetReturn (relativeTarget);

			yield return status.SetBreak ();
		}
	}
}
