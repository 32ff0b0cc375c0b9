/*
 * Shows an error popup after a failed backend request and sends the user's choice back up the
 * flow. CheckTransition reads the error text and the cancel flag from the static
 * GenericServiceRequestModel, which GenericBackendServiceRequestState fills just before moving
 * here. It runs GenericPopupState in the popup host, waits for it to finish, then reads the host's
 * ActiveTargetName to choose a destination. A retry returns two levels up to the
 * ~GenericBackendServiceRequestState target, and a cancel returns two levels up carrying a
 * UserCanceld status.
 */
using System.Collections.Generic;
using Lorrorio.Localization;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using Events = PRIDEREN.Events;

public class GenericBackendServiceRequestErrorState : PresentationStateImplementation
{
	[UnityEngine.SerializeField] private PresentationHostComponent _genericPopupPresentation;
	[UnityEngine.SerializeField] private PresentationHostComponent _loginPresentation;

	/// <summary>
	/// When true, CheckTransition skips the popup and returns straight to the retry target; Resolve
	/// sets it back to false each time it runs.
	/// </summary>
	bool _autoRetry;

	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		var status = new FlowExecutionStatus();
		while(true)
		{
			yield return status.SetReady();
			// Reset on each resolve so a value from an earlier pass does not reach the next
			// CheckTransition.
			_autoRetry = false;

			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		var status = new FlowExecutionStatus();
		while(true)
		{
			yield return status.SetReady();
			
			if(_autoRetry)
			{
				// The path climbs two levels from this state's StatesGuid and then names
				// ~GenericBackendServiceRequestState, the same destination the Retry buttons use
				// below.
				var wrapperTarget = new RelativeTarget();
				wrapperTarget.SetPath(PathReferenceMode.Relative, Presentation.StatesGuid,
					"..", "..", "~GenericBackendServiceRequestState");
				yield return status.SetReturn(wrapperTarget);
			}
			else
			{
				RunSubPresentation subPresentation =
					RunSubPresentation.Create(_genericPopupPresentation);
				
				// Button order depends on the mode: with cancel allowed, Button0 is Cancel and
				// Button1 is Retry; without it, Button0 alone is Retry. The checks after the wait
				// rely on this mapping, so changing one side means changing the other.
				if(GenericServiceRequestModel.AllowCancelOnError)
				{
					subPresentation
						.AddParameter("Layout", "ErrorRetryCancel");
						
					subPresentation
						.AddParameter("Button0",
							Localization.GetString("General_CancelButton"));

					subPresentation
						.AddParameter("Button1",
							Localization.GetString("General_Retry"));
				}
				else
				{
					subPresentation
						.AddParameter("Layout", "ErrorRetry");					
					subPresentation
						.AddParameter("Button0",
							Localization.GetString("General_Retry"));
				}
				subPresentation
					.AddParameter("Title",
						Localization.GetString("General_ErrorRetry_Header"));
				// Error holds the client error message stored by the request state, and it is
				// passed to GetString as the lookup key.
				subPresentation
					.AddParameter("Desc",
						Localization.GetString(GenericServiceRequestModel
							.Error));

				var subTarget = subPresentation.Run("GenericPopupState");

				// Blocks until the popup sub-presentation returns, so the host's ActiveTargetName
				// below holds the popup's final target name.
				yield return status.SetWait(subTarget);

				if(GenericServiceRequestModel.AllowCancelOnError)
				{
					// If ActiveTargetName matches no button, for instance after a Close event that
					// sets no name, no return is yielded and the loop falls through to SetBreak.
					if(_genericPopupPresentation.Presentation.ActiveTargetName ==
						Events.GenericPopupEvents.Button0.ToString())
					{
						var wrapperTarget = new RelativeTarget();
						wrapperTarget.SetPath(PathReferenceMode.Relative,
							Presentation.StatesGuid, ".." , "..");
						// UserCanceld replaces the request's own status, so the caller can tell
						// that the user gave up.
						wrapperTarget.AddData(
							"ServiceRequestStatus",
							PRIDEREN.Service.ServiceRequestStatus.UserCanceld);
						yield return status.SetReturn(wrapperTarget);
					}
					
					if(_genericPopupPresentation.Presentation.ActiveTargetName ==
						Events.GenericPopupEvents.Button1.ToString())
					{
						var wrapperTarget = new RelativeTarget();
						wrapperTarget.SetPath(PathReferenceMode.Relative,
							Presentation.StatesGuid, ".." , "..",
							"~GenericBackendServiceRequestState");
						yield return status.SetReturn(wrapperTarget);
					}
				}
				else
				{
					if(_genericPopupPresentation.Presentation.ActiveTargetName ==
						Events.GenericPopupEvents.Button0.ToString())
					{
						var wrapperTarget = new RelativeTarget();
						wrapperTarget.SetPath(PathReferenceMode.Relative,
							Presentation.StatesGuid, ".." , "..",
							"~GenericBackendServiceRequestState");
						yield return status.SetReturn(wrapperTarget);
					}
				}
			}
			yield return status.SetBreak();
		}
	}
}
