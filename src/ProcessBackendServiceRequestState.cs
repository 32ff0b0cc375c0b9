/*
 * Works through the pending backend service requests in
 * ApplicationContextProxy.BackendServiceRequestRepo, running each one through
 * GenericBackendServiceRequestState. CheckTransition then returns to the parent.
 */
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using UnityEngine;

public class ProcessBackendServiceRequestState : PresentationStateImplementation
{
	[SerializeField] PresentationHostComponent _genericBackendServiceRequestPresentation;

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			//process all pending requests
			BackendServiceRequestRepo backendServiceRequestRepo = ApplicationContextProxy.BackendServiceRequestRepo;

			int id;
			string text;
			PRIDEREN.Service.IServiceRequestFactory requestFactory;
			BackendServiceRequestSettings settings;

			// Requests are taken one at a time, and the repo is asked again after each one
			// completes. A request added while another runs is handled in the same pass, and the
			// loop ends when none is pending.
			while (backendServiceRequestRepo.GetNextPendingBackendServiceRequest(out id, out text, out requestFactory, out settings))
			{
				// Each setting of the request is passed to the sub-presentation as a parameter.
				System.Collections.Generic.IEnumerator<Target> run =
					RunSubPresentation
					.Create(_genericBackendServiceRequestPresentation)
					.AddParameter("RequestFactory", requestFactory)
					.AddParameter("Text", text)
					.AddParameter("ShowWaitingPopup", settings.ShowWaitingPopup)
					.AddParameter("AllowCancelOnError", settings.AllowCancelOnError)
					.AddParameter("TreatErrorAsSuccess", settings.TreatErrorAsSuccess)
					.AddParameter("TreatErrorsAsSuccess", settings.TreatErrorsAsSuccess)
					.AddParameter("DestroyLoadingOnError", settings.DestroyLoadingOnError)
					.AddParameter("DestroyLoadingOnErrorAsSuccess", settings.DestroyLoadingOnErrorAsSuccess)
					.Run("GenericBackendServiceRequestState");
				yield return status.SetWait(run);

				// After the wait, run.Current is the last Target the sub-presentation yielded; its
				// ServiceRequestStatus data is reported back to the repo under the request's id.
				PRIDEREN.Service.IServiceRequestStatus serviceRequestStatus = 
					run.Current.GetData<PRIDEREN.Service.IServiceRequestStatus>("ServiceRequestStatus");

				backendServiceRequestRepo.CompleteBackendServiceRequest(id, serviceRequestStatus);
			}

			yield return status.SetBreak();
		}
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		RelativeTarget relativeTarget = new RelativeTarget();
		while (true)
		{
			yield return status.SetReady();

			// No event is awaited: the first pass always returns to the parent.
			relativeTarget.SetPath(false, Presentation.StatesGuid, "..");

			yield return status.SetReturn(relativeTarget);

			yield return status.SetBreak();
		}
	}
}
