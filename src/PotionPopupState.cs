/*
 * Shows a potion popup from an additive scene and keeps the main menu non-interactable while it is
 * open. Preload clears the event gates, waits for the scene load and disables the main menu view,
 * and Resolve waits for the PotionPopupContext. CheckTransition returns to the parent on a generic
 * Close. Exit destroys the context's root, unloads the scene and enables the main menu again.
 * Preload and CheckTransition share one EventGates, which is created in Awake.
 */
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PotionPopupState : PresentationStateImplementation
{
	const string SceneName = "scene_UI_PotionPopup";

	[SerializeField] PresentationStateContextRepo _contextRepo;
	[SerializeField] GenericStateEventDispatcher _genericEventDispatcher;

	/// <summary>
	/// Built in Awake from the serialized dispatcher, so it exists before Preload clears it.
	/// </summary>
	EventGates _eventGates;

	void Awake()
	{
		_eventGates = new EventGates(_genericEventDispatcher);
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			// Gates are cleared on each preload, so the Closes the last popup's controller raised until it
			// was destroyed do not close the new one at once.
			_eventGates.ResetGates();

			yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));

			// The main menu view is looked up by type and is optional; if none is found, nothing
			// is disabled.
			UGUIMainMenuView mainMenu = FindObjectOfType<UGUIMainMenuView>();
			if (mainMenu != null)
			{
				mainMenu.SetInteractable(false);
			}

			yield return status.SetBreak();
		}
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			System.Collections.Generic.IEnumerator<PotionPopupContext> context = _contextRepo.WaitContext<PotionPopupContext>();
			yield return status.SetWait(context);
			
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

			relativeTarget.Reset();

			int gateId = -1;
			if ((gateId = _eventGates.FirstGateId()) != -1)
			{
				switch ((GenericStateEvents)gateId)
				{
					case GenericStateEvents.Close:
						relativeTarget.SetPath(false, Presentation.StatesGuid, "..");
						break;
				}
			}

			// Here the gates are cleared before the return is yielded, not after it.
			_eventGates.ResetGates();

			if (relativeTarget.IsSet)
			{
				yield return status.SetReturn(relativeTarget);
			}

			yield return status.SetRestart();
		}
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Exit()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();
			
			PotionPopupContext context = _contextRepo.GetContext<PotionPopupContext>();
			DestroyImmediate(context.Root);

			Scene scene = SceneManager.GetSceneByName(SceneName);
			if (scene.IsValid() && scene.isLoaded)
			{
				yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
			}

			// The main menu is enabled again only after the scene unload has been awaited, and
			// only if a view is found.
			UGUIMainMenuView mainMenu = FindObjectOfType<UGUIMainMenuView>();
			if (mainMenu != null)
			{
				mainMenu.SetInteractable(true);
			}

			yield return status.SetBreak();
		}
	}
}
