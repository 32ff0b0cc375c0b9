/*
 * Shows a retry-or-cancel popup for a failed service request, using the error text and cancel flag
 * that GenericServiceRequestState stored in GenericServiceRequestModel, and waits for
 * GenericPopupState in the popup host to finish. In this state Button0 is always Retry and Button1
 * always Cancel; only the layout changes with AllowCancelOnError. Retry returns two levels up to
 * ~GenericServiceRequestState, and Cancel returns two levels up with UserCanceld as the
 * ServiceRequestStatus.
 */
using System.Collections.Generic;
using Lorrorio.Localization;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using Events = PRIDEREN.Events;

public class GenericServiceRequestErrorState : PresentationStateImplementation
{
	[UnityEngine.SerializeField] private PresentationHostComponent _genericPopupPresentation;

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		var status = new FlowExecutionStatus();
		while(true)
		{
			yield return status.SetReady();
			
			RunSubPresentation subPresentation =
				RunSubPresentation.Create(_genericPopupPresentation);
				
			if(GenericServiceRequestModel.AllowCancelOnError)
			{
				subPresentation
					.AddParameter("Layout", "ErrorRetryCancel");
			}
			else
			{
				subPresentation
					.AddParameter("Layout", "ErrorRetry");
			}			
			
			subPresentation
				.AddParameter("Title",
					Localization.GetString("General_ErrorRetry_Header"));
			subPresentation
				.AddParameter("Desc",
					Localization.GetString(GenericServiceRequestModel
						.Error));
			subPresentation
				.AddParameter("Button0",
					Localization.GetString("General_Retry"));
			subPresentation
				.AddParameter("Button1",
					Localization.GetString("General_CancelButton"));

			var subTarget = subPresentation.Run("GenericPopupState");

			yield return status.SetWait(subTarget);

			// ActiveTargetName is the name GenericPopupState returned with, which is the name of
			// the pressed event; any other name, such as after a timeout, leads to no return
			// before SetBreak.
			if(_genericPopupPresentation.Presentation.ActiveTargetName ==
			    Events.GenericPopupEvents.Button0.ToString())
			{
				var wrapperTarget = new RelativeTarget();
				wrapperTarget.SetPath(PathReferenceMode.Relative,
					Presentation.StatesGuid, ".." , "..",
					"~GenericServiceRequestState");
				yield return status.SetReturn(wrapperTarget);
			}
			
			if(_genericPopupPresentation.Presentation.ActiveTargetName ==
			    Events.GenericPopupEvents.Button1.ToString())
			{
				var wrapperTarget = new RelativeTarget();
				wrapperTarget.SetPath(PathReferenceMode.Relative,
					Presentation.StatesGuid, ".." , "..");
				wrapperTarget.AddData(
					"ServiceRequestStatus",
					PRIDEREN.Service.ServiceRequestStatus.UserCanceld);
				yield return status.SetReturn(wrapperTarget);
			}
			
			yield return status.SetBreak();
		}
	}
}
