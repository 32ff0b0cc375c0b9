/*
 * Drives an additively loaded info popup through the flow framework. Each method is an endless
 * iterator that yields a ready status, does its step and then yields a break, so a later pass
 * starts again from the top. Preload starts loading the scene, and Resolve waits until the popup's
 * context shows up in the shared context repository. CheckTransition turns popup events into
 * navigation targets. Exit reads the same repository entry to destroy the popup root before
 * unloading the scene.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using PRIDEREN.Service;
using PRIDEREN;
using Lorrorio.Unity.BuildTools;

public class ColorMasteryPlatinumInfoPopupState : PresentationStateImplementation
{
	private const string SceneName = "scene_UI_ColorMasteryPlatinumInfoPopup";

	[SerializeField]
	private PresentationStateContextRepo _contextRepo;

	[SerializeField]
	private ColorMasteryInfoPopupEventDispatcher _colorMasteryInfoPopupEventDispatcher;

	public override IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus flowExecutionStatus = new FlowExecutionStatus();
		while (true)
		{
			yield return flowExecutionStatus.SetReady();
			SceneManager.LoadSceneAsync("scene_UI_ColorMasteryPlatinumInfoPopup", LoadSceneMode.Additive);
			yield return flowExecutionStatus.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus flowExecutionStatus = new FlowExecutionStatus();
		while (true)
		{
			yield return flowExecutionStatus.SetReady();
			// Handing this enumerator to SetWait lets the flow keep stepping it until it ends,
			// which is how Resolve holds until the context that Exit later fetches with GetContext
			// exists.
			IEnumerator<ColorMasteryInfoPopupContext> context = _contextRepo.WaitContext<ColorMasteryInfoPopupContext>();
			yield return flowExecutionStatus.SetWait(context);
			yield return flowExecutionStatus.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		RelativeTarget transition = new RelativeTarget();
		EventGates cmEventGates = new EventGates(_colorMasteryInfoPopupEventDispatcher);
		while (true)
		{
			yield return status.SetReady();
			transition.Reset();
			int gateId = -1;
			// FirstGateId gives -1 when no gate has fired, and the transition then stays unset for
			// this pass.
			gateId = cmEventGates.FirstGateId();
			if (gateId != -1)
			{
				switch ((ColorMasteryInfoPopupEvent)gateId)
				{
				case ColorMasteryInfoPopupEvent.ClosePopup:
					// Close Popup
					transition.SetPath(false, Presentation.StatesGuid, "..");
					break;
				case ColorMasteryInfoPopupEvent.PlayerProfile:
					// Player Profile
					transition.SetPath(false, Presentation.StatesGuid, "PlayerProfileState");
					break;
				case ColorMasteryInfoPopupEvent.SOITutorial:
					// The loading screen and the account's series and plane are set before the
					// transition is returned, so the account is already updated when the flow
					// moves three levels up and into StoryModeState.
					ApplicationContextProxy.ShowLoadingScreen(true);
					IAccountService accountService = ApplicationContextProxy.ServiceLocator.Get<IAccountService>();
					accountService.SetCurrentSeries(25);
					accountService.SetCurrentPlane(Constants.kTrainingSOIPlaneId);
					transition.SetPath(false, Presentation.StatesGuid, "..", "..", "..", "MainMenuState", "StoryModeState");
					break;
				}
			}
			// Gates are cleared on every pass, whether or not one fired, so an event that was
			// handled is not read again on the next pass.
			cmEventGates.ResetGates();
			if (transition.IsSet)
			{
				yield return status.SetReturn(transition);
			}
			yield return status.SetRestart();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Exit()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();
			ColorMasteryInfoPopupContext context = _contextRepo.GetContext<ColorMasteryInfoPopupContext>();
			// Root is destroyed at once rather than at frame end, before the scene unload starts.
			Object.DestroyImmediate(context.Root);
			Scene scene = SceneManager.GetSceneByName("scene_UI_ColorMasteryPlatinumInfoPopup");
			// The unload is skipped when the scene is not present or not loaded.
			if (scene.IsValid() && scene.isLoaded)
			{
				yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync("scene_UI_ColorMasteryPlatinumInfoPopup"));
			}
			yield return status.SetBreak();
		}
	}
}
