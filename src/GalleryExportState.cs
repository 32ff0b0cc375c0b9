/*
 * Prepares a card export view. Preload additively loads scene_card. Resolve runs the
 * default-system sub-presentation, waits for a CardScenePreview context from the repo, enables it,
 * and destroys the Background and Debugger objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Lorrorio.Unity.PresentationManager;
using Lorrorio.Unity.Flow;

using PRIDEREN.Context;
using UnityEngine.SceneManagement;

public class GalleryExportState : PresentationStateImplementation {
	[SerializeField]
	private PresentationStateContextRepo _contextRepo;
	[SerializeField]
	private PresentationHostComponent _loadDefaultSystemPresentation;

	public override IEnumerator<FlowExecutionStatus> Preload() {
		FlowExecutionStatus status = new FlowExecutionStatus();

		while (true) {
			yield return status.SetReady ();

			yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync("scene_card", LoadSceneMode.Additive));

			yield return status.SetBreak ();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Resolve() {
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true) {
			yield return status.SetReady ();

			yield return status.SetWait(RunSubPresentation.Create(_loadDefaultSystemPresentation)
				.Run("LoadDefaultSystemState"));

			IEnumerator<CardScenePreview> context = _contextRepo.WaitContext<CardScenePreview> ();
			yield return status.SetWait (context);
			// The preview is enabled only after both the default-system run and the context wait
			// have finished.
			context.Current.enabled = true;

			Destroy (GameObject.Find ("Background"));
			Destroy (GameObject.Find ("Debugger"));

			yield return status.SetBreak ();
		}
	}
}
