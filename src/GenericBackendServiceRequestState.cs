/*
 * Runs a backend service request built by the caller's RequestFactory parameter, optionally behind
 * a waiting popup, and chooses the next state from the result. A 401 error triggers
 * LoginService.GenerateToken. If the token request succeeds, the state re-enters itself to retry;
 * if it fails, the state removes the loading scene controller, marks the profile invalid and fires
 * OnRestart. Other errors are either treated as success through the TreatErrorsAsSuccess list or
 * the TreatErrorAsSuccess code, or handed to GenericBackendServiceRequestErrorState after the
 * message and cancel flag are stored in GenericServiceRequestModel. Every exit attaches the
 * request's Status under ServiceRequestStatus.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Service;
using Lorrorio.Core;
using Lorrorio.Unity.Variables;

public class GenericBackendServiceRequestState : PresentationStateImplementation
{
	[UnityEngine.SerializeField] private PresentationHostComponent _genericPopupPresentation;

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		var status = new FlowExecutionStatus();
		while(true)
		{
			yield return status.SetReady();

			// The factory is asked for a request on every pass, so re-entering this state to retry
			// calls GetServiceRequest again.
			var factory =
				Presentation.GetParameter<IServiceRequestFactory>(
					"RequestFactory");

			var text = Presentation.GetParameter<string>("Text");
			// ShowWaitingPopup defaults to true and AllowCancelOnError to false when the caller
			// omits them.
			var showWaitingPopup = Presentation.GetParameter<bool>("ShowWaitingPopup", true);
			var allowCancelOnError =
				Presentation.GetParameter<bool>("AllowCancelOnError", false);

			var serviceRequest = factory.GetServiceRequest();

			if (showWaitingPopup)
			{
				// The request is wrapped as a CoreTask and handed to GenericPopupWaitingState,
				// which waits on it before returning; waiting on the popup target therefore also
				// waits for the request.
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
				// Without the popup, the request enumerator itself is waited on.
				yield return status.SetWait(serviceRequest);
			}

			var target = new RelativeTarget();

			var handled = false;

			if (serviceRequest.HasError)
			{
				
				if(serviceRequest.Error.StatusCode == 401) // Unauthorized access: token expired
				{
					// do not follow targetBase to presentation root (..)
					// the following action will take over the control
	
					IEnumerator<IServiceRequestStatus> tokenServiceRequest = LoginService.GenerateToken();
	
					// Same waiting-popup pattern as above; the description depends on whether the
					// user profile has Facebook linked.
					if (showWaitingPopup)
					{
						var serviceRequestTarget =
							RunSubPresentation.Create(_genericPopupPresentation)
								.AddParameter("Layout", "WaitingPopup")
								.AddParameter("CoreTask",
									Lorrorio.Core.CoreTask.Wrap(tokenServiceRequest))
								.AddParameter("Desc", ApplicationContextProxy.UserProfile.HasFacebook ? Lorrorio.Localization.Localization.GetString("Service_Login_LoginFacebook") : Lorrorio.Localization.Localization.GetString("Service_Login_LoginGuest"))
								.Run(DataTarget.Path("GenericPopupState", "GenericPopupWaitingState"));
						yield return status.SetWait(serviceRequestTarget);
					}
					else
					{
						yield return status.SetWait(tokenServiceRequest);
					}
	
					// Current is the last status the token enumerator yielded, and only Success
					// counts as a recovery.
					if (tokenServiceRequest.Current.State == ServiceRequestStatusState.Success)
					{
						target = new RelativeTarget ();
						// Goes one level up and then to the ~GenericBackendServiceRequestState
						// target, so this state runs again after the token refresh.
						target.SetPath(PathReferenceMode.Relative, Presentation.StatesGuid, "..", "~GenericBackendServiceRequestState");
						// Setting handled keeps the generic error branches below from overwriting
						// this target.
						handled = true;
					}
					else // Unexpected error during login: try to recover by sending back to StarterState
					{
						var loadingSceneController = UnityEngine.Object.FindObjectOfType<LoadingSceneController>();
						
						if(loadingSceneController != null)
						{
							UnityEngine.Object.Destroy(loadingSceneController.gameObject);
						}
						
						// Returns to the parent, marks the cached user info invalid and raises
						// OnRestart for its listeners.
						target.SetPath(Lorrorio.Unity.PresentationManager.PathReferenceMode.Relative, Presentation.StatesGuid, "..");
						ApplicationContextProxy.UserProfile.ValidInfo = false;
						ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(PRIDEREN.Events.ApplicationEvents.OnRestart);

						handled = true;
					}
				}
			}

			if(!handled)
			{
				// TreatErrorsAsSuccess (plural) is a List<int>, unlike the single-int
				// TreatErrorAsSuccess checked below. For example, with the list [404, 409] and a
				// 409 error, the loading controller is destroyed and the flow returns to the
				// parent as if the request had succeeded.
				if (serviceRequest.HasError &&
					Presentation.HasParameter("TreatErrorsAsSuccess") &&
			    	Presentation.GetParameter<List<int>>("TreatErrorsAsSuccess")
					.Contains(serviceRequest.Error.StatusCode))
				{
					var loadingSceneController = UnityEngine.Object.FindObjectOfType<LoadingSceneController>();
						
					if(loadingSceneController != null)
					{
						UnityEngine.Object.Destroy(loadingSceneController.gameObject);
					}
					
					target.SetPath(PathReferenceMode.Relative, Presentation.StatesGuid, "..");
				}
				else if (serviceRequest.HasError
				    && (
					    !Presentation.HasParameter("TreatErrorAsSuccess")
					    ||
					    Presentation.GetParameter<int>("TreatErrorAsSuccess") !=
					    serviceRequest.Error.StatusCode
						)
					)
				{
					// Reached for an error when TreatErrorAsSuccess is absent or holds a different
					// code; for example, TreatErrorAsSuccess 404 with a 500 error lands here.
					if(Presentation.HasParameter("DestroyLoadingOnError")
						&& Presentation.GetParameter<bool>("DestroyLoadingOnError"))
					{
						var loadingSceneController = UnityEngine.Object.FindObjectOfType<LoadingSceneController>();
						
						if(loadingSceneController != null)
						{
							UnityEngine.Object.Destroy(loadingSceneController.gameObject);
						}
					}

					// The error state reads these static fields rather than parameters, so they
					// must be set before the transition below.
					GenericServiceRequestModel.Error =
					    serviceRequest.Error != null
					        ? serviceRequest.Error.ClientErrorMessage
					        : null;

					GenericServiceRequestModel.AllowCancelOnError =
						allowCancelOnError;

					// No '..' is used here: the error state is named directly under this state's
					// own StatesGuid.
					target.SetPath(PathReferenceMode.Relative, Presentation.StatesGuid,
						"GenericBackendServiceRequestErrorState");
				}
				else if (serviceRequest.HasError &&
					Presentation.HasParameter("TreatErrorAsSuccess") &&
				         Presentation.GetParameter<int>("TreatErrorAsSuccess") ==
				         serviceRequest.Error.StatusCode
						&& Presentation.HasParameter("DestroyLoadingOnErrorAsSuccess")
						&& Presentation.GetParameter<bool>("DestroyLoadingOnErrorAsSuccess"))
				{
					// Reached only when the code matches TreatErrorAsSuccess and
					// DestroyLoadingOnErrorAsSuccess is true; a matching code without that flag
					// falls to the final else, which also returns to the parent but keeps the
					// loading controller.
					var loadingSceneController = UnityEngine.Object.FindObjectOfType<LoadingSceneController>();
							
					if(loadingSceneController != null)
					{
						UnityEngine.Object.Destroy(loadingSceneController.gameObject);
					}
					target.SetPath(PathReferenceMode.Relative, Presentation.StatesGuid, "..");
				}
				else
				{
					target.SetPath(PathReferenceMode.Relative, Presentation.StatesGuid, "..");
				}
			}

			// Added after every branch, including both 401 outcomes, so the caller receives this
			// request's status.
			target.AddData("ServiceRequestStatus", serviceRequest.Status);

			yield return status.SetReturn(target);
			yield return status.SetBreak();
		}
	}
}
