/*
 * Runs the deck editing screen as a presentation state. Preload loads its scene additively.
 * Resolve waits for the scene's DeckEditContext, takes its controller and sets it up.
 * CheckTransition turns events raised on the dispatcher into popups, reloads or a return to the
 * parent state. Exit runs the deck's exit callback, unloads the scene and restores the top bar.
 * _controller and _showTopBar are written in Resolve and read by CheckTransition and Exit, so the
 * flow must resolve before either of them uses the deck.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.Localization;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using UnityEngine;

public class DeckEditState : PresentationStateImplementation
{
	/// <summary>
	/// CheckTransition casts a raw gate id straight to this enum, so reordering or inserting
	/// members changes which case each raised gate reaches.
	/// </summary>
	public enum DeckEditEvents
	{
		Close,
		StartEdit,
		DeckInvalid,
		CancelEdit,
		Reload,
		ConfirmSelection,
		BreakDeckSource,
		InvalidDeckName,
		ConfirmAutoFill
	}

	private const string StateName = "DeckEdit";
	private const string SceneName = "scene_UI_DeckEdit";

	[SerializeField]
	private PresentationStateContextRepo _contextRepo = null;

	[SerializeField]
	private DeckEditEventDispatcher _eventDispatcher = null;

	[SerializeField]
	private PresentationHostComponent _genericPopupPrensentation = null;

	/// <summary>
	/// Created once in Awake and kept for the component's life; CheckTransition takes and clears
	/// the first raised gate on each pass.
	/// </summary>
	private EventGates _eventGates;
	private DeckEditController _controller;
	/// <summary>
	/// True only when Resolve hid a top bar that was visible, so Exit shows it again only in that
	/// case.
	/// </summary>
	private bool _showTopBar;

	private void Awake()
	{
		_eventGates = new EventGates(_eventDispatcher);
	}

	public override IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();
			yield return status.SetWaitAsyncOperation(UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(SceneName, UnityEngine.SceneManagement.LoadSceneMode.Additive));
			// Reset after the scene has loaded so any event raised before this visit is not
			// handled as if it came from this screen.
			_eventGates.ResetGates();
			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();
			IEnumerator<DeckEditContext> context = _contextRepo.WaitContext<DeckEditContext>();
			yield return status.SetWait(context);
			// If the wait ends without a context, setup is skipped and the state still breaks,
			// leaving _controller as it was.
			if (context.Current != null)
			{
				_controller = context.Current.DeckEditController;
				if (Presentation.ActiveTarget.TryGetData("Parameters", out DeckEditStateParameters param))
				{
					MainMenuContext mainMenuContext = _contextRepo.HasContext<MainMenuContext>() ? _contextRepo.GetContext<MainMenuContext>() : null;
					// The top bar is hidden only for popup opens with a main menu present; every
					// other path stores false so Exit leaves the bar alone.
					if (param.OpenAsPopup && mainMenuContext != null)
					{
						_showTopBar = mainMenuContext.TopBarVisible;
						mainMenuContext.HideTopBarWithTween();
					}
					else
					{
						_showTopBar = false;
					}
					// The setup coroutine runs on the shared CoroutineHelper singleton rather than
					// on this component.
					status.SetWaitCoroutine(SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(_controller.Setup(param)));
				}
				// The context is enabled even when no "Parameters" data was attached, in which
				// case the controller is not set up.
				context.Current.enabled = true;
			}
			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		RelativeTarget to = new RelativeTarget();
		while (true)
		{
			yield return status.SetReady();
			// -1 means no gate was raised; any other id is returned and the gates are cleared in
			// the same call.
			int gateId = _eventGates.GetFirstGateIdAndReset();
			if (gateId != -1)
			{
				DeckEditEvents deckEditEvents = (DeckEditEvents)gateId;
				switch (deckEditEvents)
				{
				case DeckEditEvents.Close:
					// ".." points at the parent state; the return itself happens after the switch,
					// once to.IsSet is checked.
					to.SetPath(false, Presentation.StatesGuid, new string[] { ".." });
					_eventDispatcher.DeckEditClosed.Invoke();
					break;
				case DeckEditEvents.DeckInvalid:
				{
					// Validity is computed from the controller's collection cards for the current
					// deck and the deck's planeswalker, then mapped to a text key.
					PRIDEREN.Controller.DeckManager.DeckValidity eValidity = PRIDEREN.Controller.DeckManager.GetDeckValidity(_controller.GetCollectionCards(_controller.Parameters.Deck, true), _controller.Parameters.Deck.GetPlaneswalker());
					// TranslateDeckValidity returns null for any validity it does not list, and
					// that null is what reaches Localization.GetString.
					string sTextKey = TranslateDeckValidity(eValidity);
					IEnumerator<Target> pDeckInvalidPopup = RunSubPresentation.Create(_genericPopupPrensentation).AddParameter("Layout", "ErrorRetry").AddParameter("Title", Localization.GetString("General_DeckInvalidPopup_Header")).AddParameter("Desc", Localization.GetString(sTextKey)).AddParameter("Button0", Localization.GetString("General_Done"))
						.Run(new string[] { "GenericPopupState" });
					yield return status.SetWait(pDeckInvalidPopup);
					break;
				}
				case DeckEditEvents.InvalidDeckName:
				{
					IEnumerator<Target> pInvalidDeckNamePopup = RunSubPresentation.Create(_genericPopupPrensentation).AddParameter("Layout", "ErrorRetry").AddParameter("Title", Localization.GetString("General_Deck_Invalid_Title")).AddParameter("Desc", Localization.GetString("General_Deck_Invalid_Text")).AddParameter("Button0", Localization.GetString("General_Done"))
						.Run(new string[] { "GenericPopupState" });
					yield return status.SetWait(pInvalidDeckNamePopup);
					break;
				}
				case DeckEditEvents.CancelEdit:
				{
					IEnumerator<Target> pCancelEditPopup = RunSubPresentation.Create(_genericPopupPrensentation).AddParameter("Layout", "ConfirmSmallPopup").AddParameter("Title", Localization.GetString("General_DeckCancelPopup_Title")).AddParameter("Desc", Localization.GetString("General_DeckCancelPopup_Text")).AddParameter("Button0", Localization.GetString("General_CancelButton"))
						.AddParameter("Button1", Localization.GetString("General_ConfirmButton"))
						.Run(new string[] { "GenericPopupState" });
					yield return status.SetWait(pCancelEditPopup);
					// Button0 carries the cancel label, so it reports false; any other result,
					// Button1 included, reports true.
					if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button0.ToString())
					{
						_eventDispatcher.DeckEditCancelEvent.Invoke(false);
					}
					else
					{
						_eventDispatcher.DeckEditCancelEvent.Invoke(true);
					}
					break;
				}
				case DeckEditEvents.Reload:
				{
					// The parameters can come from the ConfirmSelection case, which stores
					// array[1] and then triggers Reload.
					DeckEditStateParameters parameters = _eventDispatcher.ParameterObject as DeckEditStateParameters;
					status.SetWaitCoroutine(SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(_controller.Setup(parameters)));
					break;
				}
				case DeckEditEvents.ConfirmSelection:
				{
					// Expects an array of at least two parameter sets: index 0 is kept when the
					// popup returns Button0, and index 1 is kept and reloaded when it returns
					// Button1.
					DeckEditStateParameters[] array = _eventDispatcher.ParameterObject as DeckEditStateParameters[];
					if (array == null)
					{
						throw new System.NullReferenceException();
					}
					yield return status.SetWaitFrame(1);
					IEnumerator<Target> pConfirmSelectionPopup = RunSubPresentation.Create(_genericPopupPrensentation).AddParameter("Layout", "ConfirmPopup").AddParameter("Title", Localization.GetString("General_DeckSelect_Invalid_Title")).AddParameter("Desc", Localization.GetString("General_DeckSelect_Invalid_Text"))
						.AddParameter("Button0", Localization.GetString("General_CancelButton"))
						.AddParameter("Button1", Localization.GetString("General_ConfirmButton"))
						.AddParameter("Image", "Invalid")
						.Run(new string[] { "GenericPopupState" });
					yield return status.SetWait(pConfirmSelectionPopup);
					if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button0.ToString())
					{
						// Choosing Button0 only stores the first set and does not trigger a
						// reload.
						_eventDispatcher.ParameterObject = array[0];
					}
					else if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString())
					{
						_eventDispatcher.ParameterObject = array[1];
						_eventDispatcher.TriggerEvent(DeckEditEvents.Reload);
					}
					break;
				}
				case DeckEditEvents.BreakDeckSource:
				{
					// The callback runs only when the popup returns Button1, the confirm button;
					// any other result leaves it unused.
					System.Action actionCallback = _eventDispatcher.ParameterObject as System.Action;
					IEnumerator<Target> pBreakSourcePopup = RunSubPresentation.Create(_genericPopupPrensentation).AddParameter("Layout", "ConfirmPopup").AddParameter("Title", Localization.GetString("General_DeckEdit_BreakSource_Title")).AddParameter("Desc", Localization.GetString("General_DeckEdit_BreakSource_Text"))
						.AddParameter("Button0", Localization.GetString("General_CancelButton"))
						.AddParameter("Button1", Localization.GetString("General_ConfirmButton"))
						.AddParameter("Image", "Chandra")
						.Run(new string[] { "GenericPopupState" });
					yield return status.SetWait(pBreakSourcePopup);
					if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString())
					{
						actionCallback();
					}
					break;
				}
				case DeckEditEvents.ConfirmAutoFill:
				{
					IEnumerator<Target> pConfirmAutoFillPopup = RunSubPresentation.Create(_genericPopupPrensentation).AddParameter("Layout", "ConfirmSmallPopup").AddParameter("Title", Localization.GetString("AutoFill_Alert_Title")).AddParameter("Desc", Localization.GetString("AutoFill_Alert_Text"))
						.AddParameter("Button0", Localization.GetString("General_CancelButton"))
						.AddParameter("Button1", Localization.GetString("General_ConfirmButton"))
						.Run(new string[] { "GenericPopupState" });
					yield return status.SetWait(pConfirmAutoFillPopup);
					// The chosen option is read from the popup enumerator's final target rather
					// than from ActiveTargetName; anything but Button0 clears and refills the
					// deck.
					string sOption = pConfirmAutoFillPopup.Current.Name;
					if (sOption != GenericPopupEvents.Button0.ToString())
					{
						_controller.ClearAndAutoFillDeck();
					}
					break;
				}
				}
				// Only Close sets a target. It is replaced after returning so the next pass does
				// not return again.
				if (to.IsSet)
				{
					yield return status.SetReturn(to);
					to = new RelativeTarget();
				}
			}
			// Restarting makes the flow poll the gates again on the next pass.
			yield return status.SetRestart();
		}
	}

	/// <summary>
	/// Maps each listed deck validity to a localization key for the invalid-deck popup. Values not
	/// listed fall to the default and give null.
	/// </summary>
	private static string TranslateDeckValidity(PRIDEREN.Controller.DeckManager.DeckValidity eValidity)
	{
		switch (eValidity)
		{
		case PRIDEREN.Controller.DeckManager.DeckValidity.OverCards:
			return "General_DeckInvalidTooManyPopup_Text";
		case PRIDEREN.Controller.DeckManager.DeckValidity.UnderCards:
			return "General_DeckInvalidPopup_Text";
		case PRIDEREN.Controller.DeckManager.DeckValidity.OverCreatures:
			return "CreaturesOverLimit_Text";
		case PRIDEREN.Controller.DeckManager.DeckValidity.OverSpells:
			return "SpellsOverLimit_Text";
		case PRIDEREN.Controller.DeckManager.DeckValidity.InvalidColor:
			return "InvalidCardColor_Text";
		case PRIDEREN.Controller.DeckManager.DeckValidity.OverSupports:
			return "SupportsOverLimit_Text";
		default:
			return null;
		}
	}

	public override IEnumerator<FlowExecutionStatus> Exit()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();
			// The exit callback runs before the scene is unloaded. It is skipped when Resolve
			// never obtained a controller.
			if (_controller != null && _controller.Parameters.OnExit != null)
			{
				_controller.Parameters.OnExit();
			}
			UnityEngine.SceneManagement.Scene sceneByName = UnityEngine.SceneManagement.SceneManager.GetSceneByName(SceneName);
			// Checking IsValid and isLoaded keeps UnloadSceneAsync from being called for a scene
			// that is not present.
			if (sceneByName.IsValid() && sceneByName.isLoaded)
			{
				yield return status.SetWaitAsyncOperation(UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(SceneName));
			}
			MainMenuContext mainMenuContext = _contextRepo.HasContext<MainMenuContext>() ? _contextRepo.GetContext<MainMenuContext>() : null;
			// The top bar is shown again only if Resolve hid it while it was visible.
			if (mainMenuContext != null && _showTopBar)
			{
				mainMenuContext.ShowTopBarWithTween();
			}
			yield return status.SetBreak();
		}
	}
}
