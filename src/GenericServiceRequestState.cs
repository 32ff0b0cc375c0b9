/*
 * Runs the request built by the RequestFactory parameter, optionally behind a waiting popup, and
 * then routes by outcome. A cancelled or successful request returns to the parent. An error stores
 * its message and the AllowCancelOnError flag in GenericServiceRequestModel and moves to the
 * sibling GenericServiceRequestErrorState. Every outcome carries the request's Status under
 * ServiceRequestStatus.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Service;
using Lorrorio.Unity.Variables;

public class GenericServiceRequestState : PresentationStateImplementation
{
	[UnityEngine.SerializeField] private PresentationHostComponent _genericPopupPresentation;

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		var status = new FlowExecutionStatus();
		while(true)
		{
			yield return status.SetReady();
			
			var factory =
				Presentation.GetParameter<IServiceRequestFactory>(
					"RequestFactory");
			var text = Presentation.GetParameter<string>("Text");
			var showWaitingPopup = Presentation.GetParameter<bool>("ShowWaitingPopup", true);
			var allowCancelOnError =
				Presentation.GetParameter<bool>("AllowCancelOnError", false);

			var serviceRequest = factory.GetServiceRequest();

			if (showWaitingPopup)
			{
				var serviceRequestTarget =
					RunSubPresentation.Create(_genericPopupPresentation)
						.AddParameter("Layout", "WaitingPopup")
						.AddParameter("CoreTask",
							Lorrorio.Core.CoreTask.Wrap(serviceRequest))
						.AddParameter("Desc", text)
						.Run(DataTarget.Path("GenericPopupState", "GenericPopupWaitingState"));
				
				yield return status.SetWait(serviceRequestTarget);
			}
			else
			{
				// Without the popup, the request is wrapped as a CoreTask and waited on directly.
				yield return status.SetWait(Lorrorio.Core.CoreTask.Wrap(serviceRequest));
			}

			var target = new RelativeTarget();

			// Cancellation is checked before errors, so a cancelled request never reaches the
			// error popup, even if HasError is also true.
			if (serviceRequest.HasBeenCanceled)
			{
				target.SetPath(PathReferenceMode.Relative, Presentation.StatesGuid, "..");
			}
			else if (serviceRequest.HasError)
			{
				// When Error is null, the stored message is null as well.
				GenericServiceRequestModel.Error =
					serviceRequest.Error != null
						? serviceRequest.Error.ClientErrorMessage
						: null;

				GenericServiceRequestModel.AllowCancelOnError =
					allowCancelOnError;

				target.SetPath(PathReferenceMode.Relative, Presentation.StatesGuid,
					"GenericServiceRequestErrorState");
			}
			else
			{
				target.SetPath(PathReferenceMode.Relative, Presentation.StatesGuid, "..");
			}

			target.AddData("ServiceRequestStatus", serviceRequest.Status);

			yield return status.SetReturn(target);
			yield return status.SetBreak();
		}
	}
}
