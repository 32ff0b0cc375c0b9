/*
 * Shows a player profile screen from an additive scene: the local user's own profile or, when a
 * different profile id is passed in, another player's profile fetched from the backend first.
 * Preload starts the scene load and Resolve reads the target's data, runs the search and sets up
 * the controller once the PlayerProfileContext is registered in _contextRepo. CheckTransition
 * makes the user choose a username before anything else and handles Close. Exit destroys the
 * context's root and unloads the scene.
 */
using Lorrorio.Localization;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Controller;
using PRIDEREN.Events;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerProfileState : PresentationStateImplementation
{
	const string SceneName = "scene_UI_PlayerProfile";

	[SerializeField] PresentationStateContextRepo _contextRepo;
	[SerializeField] PlayerProfileEventDispatcher _playerProfileEventDispatcher;
	[SerializeField] PresentationHostComponent _genericServiceRequestPresentation;
	[SerializeField] PresentationHostComponent _genericBackendServiceRequestPresentation;
	[SerializeField] PresentationHostComponent _playerNamePresentation;

	/// <summary>
	/// Keys of the data read from Presentation.ActiveTarget in Resolve: whether the screen was
	/// opened additively, and which profile to show.
	/// </summary>
	public const string ADDITIVE_PARAMETER_TITLE = "Additive";
	public const string PROFILE_ID_PARAMETER_TITLE = "ProfileId";

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			// The load is only started here, not awaited; Resolve waits through WaitContext for
			// the context the scene registers.
			SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive);

			yield return status.SetBreak();
		}
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			string sId;
			bool bAdditive;

			// An exception while reading the target's data gives the same defaults as missing
			// data: no id and not additive.
			try
			{
				if (!Presentation.ActiveTarget.TryGetData(PROFILE_ID_PARAMETER_TITLE, out sId))
				{
					sId = null;
				}
				if(!Presentation.ActiveTarget.TryGetData(ADDITIVE_PARAMETER_TITLE, out bAdditive))
				{
					bAdditive = false;
				}
			}
			catch
			{
				sId = null;
				bAdditive = false;
			}

			// Asking for the user's own id counts as no id, so the own profile is shown with no
			// backend search and with visiting off.
			if(sId == ApplicationContextProxy.UserProfile.ProfileId)
			{
				sId = null;
			}

			// Example: another player's id runs the search below and later sets visiting to true;
			// a null or empty id skips both.
			if (!string.IsNullOrEmpty(sId))
			{
				IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory(() =>
				{
					return ProfileService.SearchPlayerById(sId);
				});

				System.Collections.Generic.IEnumerator<Target> run =
					RunSubPresentation
					.Create(_genericBackendServiceRequestPresentation)
					.AddParameter("RequestFactory", requestFactory)
					.AddParameter("Text", Localization.GetString("Service_Profile_Retrieve"))
					.Run("GenericBackendServiceRequestState");
				yield return status.SetWait(run);
			}

			System.Collections.Generic.IEnumerator<PlayerProfileContext> context = _contextRepo.WaitContext<PlayerProfileContext>();
			yield return status.SetWait(context);

			PlayerProfileController pController = context.Current.GetComponent<PlayerProfileContext>().Controller;
			context.Current.enabled = true;

			pController.SetSelected();

			// The close button is shown only when the screen was opened additively.
			pController.SetCloseButtonActive(bAdditive);

			if(string.IsNullOrEmpty(sId))
			{
				pController.SetVisiting(false);
			}
			else
			{
				pController.SetVisiting(true);
			}

			pController.PopulateFields();

			yield return status.SetBreak();
		}
	}

	public override System.Collections.Generic.IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		RelativeTarget relativeTarget = new RelativeTarget();
		// Set when the name prompt ran, so that the fields are filled again once on the pass where
		// a username exists.
		bool bAskedPlayerName = false;

		EventGates eventGates = new EventGates(_playerProfileEventDispatcher);

		while (true)
		{
			yield return status.SetReady();
			relativeTarget.Reset();

			// A user without a username gets the PlayerNameState sub-presentation first;
			// afterwards the main menu is made interactable again if its context is present.
			if(string.IsNullOrEmpty(ApplicationContextProxy.UserProfile.Username))
			{
				yield return status.SetWait(
					RunSubPresentation
					.Create(_playerNamePresentation)
					.Run("PlayerNameState"));

				MainMenuContext mainMenuContext = _contextRepo.HasContext<MainMenuContext>() ? _contextRepo.GetContext<MainMenuContext>() : null;
				if(mainMenuContext != null)
				{
					mainMenuContext.SetMainMenuInteractable(true);
				}

				bAskedPlayerName = true;
			}

			// If there is still no username after the prompt, the flow returns to the sibling
			// ~ActivityLogState instead of staying on this screen.
			if(string.IsNullOrEmpty(ApplicationContextProxy.UserProfile.Username))
			{
				relativeTarget.SetPath(false, Presentation.StatesGuid, "..", "~ActivityLogState");
				yield return status.SetReturn(relativeTarget);
				yield return status.SetBreak();
			}
			else
			{
				if(bAskedPlayerName)
				{
					bAskedPlayerName = false;
					System.Collections.Generic.IEnumerator<PlayerProfileContext> context = _contextRepo.WaitContext<PlayerProfileContext>();
					yield return status.SetWait(context);

					PlayerProfileController pController = context.Current.GetComponent<PlayerProfileContext>().Controller;

					pController.PopulateFields();
				}

				int gateId = -1;
				if ((gateId = eventGates.FirstGateId()) != -1)
				{
					switch ((PlayerProfileEvents)gateId)
					{
						case PlayerProfileEvents.Close:
							PlayerProfileController pController = FindObjectOfType<PlayerProfileController>();

							// If the info panel is open, Close hides it and the screen stays; only
							// a Close while no infos are shown returns to the parent.
							if(pController.IsShowingInfos())
							{
								pController.HideInfos();
							}
							else
							{
								relativeTarget.SetPath(false, Presentation.StatesGuid, "..");
							}

							break;
					}

					if (relativeTarget.IsSet)
					{
						yield return status.SetReturn(relativeTarget);
					}
				}

				// Gates are cleared on each pass where a username exists, whether or not an event
				// was handled.
				eventGates.ResetGates();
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

			PlayerProfileContext context = _contextRepo.GetContext<PlayerProfileContext>();
			DestroyImmediate(context.Root);

			Scene scene = SceneManager.GetSceneByName(SceneName);
			if (scene.IsValid() && scene.isLoaded)
			{
				yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
			}

			yield return status.SetBreak();
		}
	}
}
