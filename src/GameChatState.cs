/*
 * Shows the game chat. Resolve loads scene_GameChat additively only when no GameChatController
 * instance exists, so a chat that is already present is reused and not loaded a second time.
 * CheckTransition returns to the parent state at once and then unloads the chat scene if it is
 * loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SceneManagement;

using Lorrorio.Unity.PresentationManager;
using Lorrorio.Unity.Flow;

using Lorrorio.Core;

using PRIDEREN.Context;
using PRIDEREN.Model;
using PRIDEREN.Events;

public class GameChatState : PresentationStateImplementation {
	private const string SceneName = "scene_GameChat";

	public override IEnumerator<FlowExecutionStatus> Resolve() {
		FlowExecutionStatus status = new FlowExecutionStatus();

		while (true) {
			yield return status.SetReady ();

			if (GameChatController.Instance == null) {
				yield return status.SetWaitAsyncOperation (SceneManager.LoadSceneAsync (SceneName, LoadSceneMode.Additive));
			}

			// This runs on both paths, so a reused chat scene also clears the loading screen.
			ApplicationContextProxy.ShowLoadingScreen (false);

			yield return status.SetBreak ();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition() {
		FlowExecutionStatus status = new FlowExecutionStatus();


		while (true) {
			yield return status.SetReady ();

			RelativeTarget returnData = new RelativeTarget ();
			returnData.SetPath (false, Presentation.StatesGuid, "..");
			yield return status.SetReturn (returnData);


			Scene scene = SceneManager.GetSceneByName (SceneName);
			if (scene.IsValid () && scene.isLoaded) {
				yield return status.SetWaitAsyncOperation (SceneManager.UnloadSceneAsync (SceneName));
			}

			yield return status.SetBreak ();
		}
	}
}
