/*
 * Runs a popup login state through the flow framework. Preload additively loads
 * scene_UI_FacebookLogin and destroys any loading view it finds. CheckTransition turns dispatcher
 * events into either a return to the parent state or a nested Facebook login run. Exit unloads the
 * scene if it is still loaded. Each phase is an endless iterator that yields FlowExecutionStatus
 * values, so the loop body runs again whenever the framework asks for that phase. Preload and Exit
 * share the SceneName constant, so changing it moves both the load and the unload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using Lorrorio.Unity.PresentationManager;
using Lorrorio.Unity.Flow;
using PRIDEREN.Events;

public class FacebookPopupLoginState : PresentationStateImplementation {
	[SerializeField]
	private FacebookLoginEventDispatcher _eventDispatcher;
	[SerializeField]
	private PresentationHostComponent _facebookLoginPresentation;

	private const string SceneName = "scene_UI_FacebookLogin";

	public override IEnumerator<FlowExecutionStatus> Preload() {
		FlowExecutionStatus status = new FlowExecutionStatus();

		while (true) {
			yield return status.SetReady ();

			yield return status.SetWaitAsyncOperation (SceneManager.LoadSceneAsync (SceneName, LoadSceneMode.Additive));

			LoadingSceneController loadingView = FindObjectOfType<LoadingSceneController> ();
			if (loadingView != null) {
				Destroy (loadingView.gameObject);
			}
			yield return status.SetBreak ();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Resolve() {
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true) {
			yield return status.SetReady ();

			yield return status.SetBreak ();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition() {
		FlowExecutionStatus status = new FlowExecutionStatus();

		// Created once, outside the loop, so the same gates are polled on every restart of this
		// iterator rather than rebuilt each pass.
		EventGates eventGates = new EventGates(_eventDispatcher);

		while (true) {
			yield return status.SetReady ();

			// Returns -1 when no gate has fired since the last reset; any other id is cast to
			// FacebookLoginEvent below.
			int gateId = eventGates.GetFirstGateIdAndReset ();

			if (gateId != -1) {

				RelativeTarget target = new RelativeTarget();
				switch ((FacebookLoginEvent)gateId) {
				case FacebookLoginEvent.Close:
					target.SetPath(false, Presentation.StatesGuid, "..");
					yield return status.SetReturn(target);
					yield return status.SetBreak();
					break;

				case FacebookLoginEvent.Facebook:

					yield return status.SetWait(RunSubPresentation.Create(_facebookLoginPresentation)
						.AddParameter("Migrate", true)
						.Run("FacebookLoginState"));

					// If the nested run ends without a Facebook account on the profile, no return
					// is set and the pass falls through to the restart, so the popup stays open
					// for another try.
					if (ApplicationContextProxy.UserProfile.HasFacebook) {
						target.SetPath(false, Presentation.StatesGuid, "..");
						yield return status.SetReturn(target);
						yield return status.SetBreak();
					}
					break;
				}
			}

			yield return status.SetRestart ();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Exit() {
		FlowExecutionStatus status = new FlowExecutionStatus();

		while (true) {
			yield return status.SetReady ();

			Scene scene = SceneManager.GetSceneByName(SceneName);
			if (scene.IsValid() && scene.isLoaded) {
				yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
			}

			yield return status.SetBreak ();
		}
	}
}
