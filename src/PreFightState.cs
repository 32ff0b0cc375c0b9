/*
 * Runs the pre-fight screen, where a planeswalker and a deck are chosen, from an additive scene.
 * Resolve reads optional PreFightStateParameters, keeps their encounter and sets up the
 * PreFightController. CheckTransition turns dispatcher events into returns to the parent or into
 * popups on _genericPopupPrensentation. CheckTransition writes _validate, and Exit reads it to
 * commit or cancel the selection, then clears it. GainFocus and LoseFocus pass focus changes on to
 * the context.
 */
using Lorrorio.Localization;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreFightState : PresentationStateImplementation
{
	const string SceneName = "scene_UI_Prefight";
		
	[SerializeField] PresentationStateContextRepo _contextRepo;
	[SerializeField] PreFightEventDispatcher _eventDispatcher;

	/// <summary>
	/// Hosts every popup in this state; after a popup finishes, its ActiveTargetName names the
	/// button that closed it.
	/// </summary>
	[SerializeField] PresentationHostComponent _genericPopupPrensentation;

	/// <summary>
	/// True only after a Validate event; in Exit it decides whether the controller's selection is
	/// committed or cancelled.
	/// </summary>
	private bool _validate;
	private EventGates _eventGates;

	/// <summary>
	/// Encounter from the last Parameters that had one; Exit writes the chosen planeswalker and
	/// deck into it.
	/// </summary>
	private PRIDEREN.Model.Encounter _encounter;

	private void Awake()
	{
		_eventGates = new EventGates(_eventDispatcher);
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));

			_eventGates.ResetGates();
			
			yield return status.SetBreak();
		}
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			System.Collections.Generic.IEnumerator<PreFightContext> context = _contextRepo.WaitContext<PreFightContext>();
			yield return status.SetWait(context);

			//set params and init if any
			PreFightStateParameters parameters;
			// With no Parameters data, _encounter keeps its previous value and Setup is still
			// called with whatever TryGetData put in parameters.
			if (Presentation.ActiveTarget.TryGetData("Parameters", out parameters))
			{
				_encounter = parameters.Encounter;
			}

			context.Current.enabled = true;

			// Setup runs one frame after the context is enabled.
			yield return status.SetWaitFrame();

			context.Current.PreFightController.Setup(parameters);
			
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

			// Only the first gate's id is used on each pass, and the gates are cleared before any
			// popup is shown.
			int gateId = _eventGates.FirstGateId();
			_eventGates.ResetGates();
			if (gateId != -1)
			{
				switch ((PreFightEvents)gateId)
				{
					// Close clears _validate, so closing cancels the current selection on exit.
					case PreFightEvents.Close:
						{
							relativeTarget.SetPath(false, Presentation.StatesGuid, "..");
							_validate = false;
						}
						break;

					case PreFightEvents.Validate:
						{
							relativeTarget.SetPath(false, Presentation.StatesGuid, "..");
							_validate = true;
						}
						break;

					// The dispatcher's ParameterObject holds two callbacks: index 0 runs when the
					// overwrite is confirmed with Button1, and index 1 runs when it is cancelled
					// with Button0.
					case PreFightEvents.OverwriteDeck:
						{
							yield return status.SetWait(
								RunSubPresentation
								.Create(_genericPopupPrensentation)
								.AddParameter("Layout", "ConfirmSmallPopup")
								.AddParameter("Title", Localization.GetString("General_DeckSelect_Overwrite_Header"))
								.AddParameter("Desc", Localization.GetString("General_DeckSelect_Overwrite_Text"))
								.AddParameter("Button0", Localization.GetString("General_CancelButton"))
								.AddParameter("Button1", Localization.GetString("General_ConfirmButton"))
								.Run("GenericPopupState"));

							if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString())
							{
								System.Action[] callbacks = _eventDispatcher.ParameterObject as System.Action[];
								callbacks[0].Invoke();
							}
							else if(_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button0.ToString())
							{
								System.Action[] callbacks = _eventDispatcher.ParameterObject as System.Action[];
								callbacks[1].Invoke();
							}
						}

						break;

					// ParameterObject is the locked Planeswalker. A planeswalker sold in the store
					// gets a confirm popup; any other gets only an error popup.
					case PreFightEvents.PlaneswalkerLocked:
						PRIDEREN.Model.Planeswalker planeswalker = _eventDispatcher.ParameterObject as PRIDEREN.Model.Planeswalker;

						if (planeswalker.IsAvailableInStore)
						{
							yield return status.SetWait(
							RunSubPresentation
							.Create(_genericPopupPrensentation)
							.AddParameter("Layout", "ConfirmPopup")
							.AddParameter("Title", Localization.GetString("General_Planeswalker_InStore_Header"))
							.AddParameter("Desc", Localization.GetString("General_Planeswalker_InStore_Text"))
							.AddParameter("Button0", Localization.GetString("General_CancelButton"))
							.AddParameter("Button1", Localization.GetString("General_ConfirmButton"))
							.AddParameter("Image", "Chandra")
							.Run("GenericPopupState"));

							if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString())
							{
								// Confirming raises UpgradeVaultPlaneswalker on the main menu
								// dispatcher and yields SetBreak instead of a return.
								ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.UpgradeVaultPlaneswalker);
								yield return status.SetBreak();
							}
						}
						else
						{
							//just display alert popup and return to deck/planeswalker selection
							yield return status.SetWait(
							RunSubPresentation
							.Create(_genericPopupPrensentation)
							.AddParameter("Layout", "ErrorRetry")
							.AddParameter("Title", Localization.GetString("General_Planeswalker_Unowned_Header"))
							.AddParameter("Desc", Localization.GetString("General_Planeswalker_Unowned_Text"))
							.AddParameter("Button0", Localization.GetString("General_CancelButton"))
							.Run("GenericPopupState"));
						}

						break;
					case PreFightEvents.DeckMissingCards:

						yield return status.SetWait(
							RunSubPresentation
							.Create(_genericPopupPrensentation)
							.AddParameter("Layout", "ConfirmPopup")
							.AddParameter("Title", Localization.GetString("General_ThemedDeck_Incomplete_Header"))
							.AddParameter("Desc", Localization.GetString("General_ThemedDeck_Incomplete_Text"))
							.AddParameter("Button0", Localization.GetString("General_CancelButton"))
							.AddParameter("Button1", Localization.GetString("Play_Story_Vault"))
							.AddParameter("Image", "Chandra")
							.Run("GenericPopupState"));

						// A themed deck with missing cards works the same way: Button1 raises
						// UpgradeVaultQuickLink and then breaks.
						if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString())
						{
							ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.UpgradeVaultQuickLink);
							yield return status.SetBreak();
						}
						break;
					// Any other event clears both the pending validation and the target, so
					// nothing is returned.
					default:
						{
							_validate = false;
							relativeTarget.Reset();
						}
						break;
				}

				if (relativeTarget.IsSet)
				{
					yield return status.SetReturn(relativeTarget);
					// This loop does not reset the target at its top, so the target is cleared
					// here after the return.
					relativeTarget.Reset();
				}
			}

			yield return status.SetRestart();
		}
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> GainFocus()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			// Unlike the other phases, the focus change runs at once, with no SetReady yielded
			// first.
			_contextRepo.GetContext<PreFightContext>().OnFocusChanged(true);

			yield return status.SetBreak();
		}
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> LoseFocus()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			_contextRepo.GetContext<PreFightContext>().OnFocusChanged(false);

			yield return status.SetBreak();
		}
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Exit()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();
			
			// If validated, the selected planeswalker and deck are sent through the dispatcher's
			// events and stored on the encounter when there is one; if not, the controller's
			// selection is cancelled.
			if (_validate)
			{
				PRIDEREN.Controller.PreFightController controller = _contextRepo.GetContext<PreFightContext>().PreFightController;

				_eventDispatcher.OnSelectPlaneswalkerEvent.Invoke(controller.SelectedPlaneswalker);
				_eventDispatcher.OnSelectDeckEvent.Invoke(controller.SelectedDeck);

				if(_encounter != null)
				{
					_encounter.SelectedPlaneswalker = controller.SelectedPlaneswalker;
					_encounter.SelectedDeck = controller.SelectedDeck;
				}
			}
			else
			{
				_contextRepo.GetContext<PreFightContext>().PreFightController.CancelSelection();
			}
			_validate = false;

			Scene scene = SceneManager.GetSceneByName(SceneName);
			if (scene.IsValid() && scene.isLoaded)
			{
				yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
			}

			yield return status.SetBreak();
		}
	}
}
