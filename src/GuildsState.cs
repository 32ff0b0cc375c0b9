/*
 * Shows the guilds screen. It loads the screen's scene additively, then runs the login and
 * profile-loading sub-presentations, and sets up the view only when the profile ends up valid.
 * Preload disables main menu interaction for players without a username. CheckTransition then asks
 * those players for a name and turns interaction back on. Banned players get a popup first. The
 * shared context repo carries MainMenuContext and GuildsContext between these steps, and Exit
 * tears down the guild root and the scene.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;
using PRIDEREN.Events;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GuildsState : PresentationStateImplementation
{
	const string SceneName = "scene_UI_Guilds";

	[SerializeField]
	private PresentationStateContextRepo _contextRepo;
	[SerializeField]
	private PresentationHostComponent   _loginPresentation;
	[SerializeField]
	private PresentationHostComponent   _loadProfilePresentation;
	[SerializeField]
	private PresentationHostComponent   _loadDefaultSystemPresentation;
	[SerializeField]
	private PresentationHostComponent   _initGameEventPresentation;
	[SerializeField]
	private PresentationHostComponent   _playerGuildPresentation;
	[SerializeField]
	private PresentationHostComponent   _playerNamePresentation;
	[SerializeField]
	private PresentationHostComponent   _genericPopupPresentation;

	public override IEnumerator<FlowExecutionStatus> Preload()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			if (string.IsNullOrEmpty(ApplicationContextProxy.UserProfile.Username))
			{
				// The main menu context may not be registered, so it is looked up only after
				// HasContext confirms it, and skipped otherwise.
				MainMenuContext mainMenuContext = _contextRepo.HasContext<MainMenuContext>() ? _contextRepo.GetContext<MainMenuContext>() : null;
				if (mainMenuContext != null)
				{
					mainMenuContext.SetMainMenuInteractable(false);
				}
			}

			// Loaded additively so the existing scenes stay up; Exit unloads this same scene by
			// name.
			yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));
			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
		FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			// Login and profile loading always run, in this order, each waited on until it
			// finishes.
			yield return status.SetWait(RunSubPresentation.Create(_loginPresentation).Run("LoginState"));
			yield return status.SetWait(RunSubPresentation.Create(_loadProfilePresentation).Run("LoadProfileState"));

			// If login or profile loading leaves ValidInfo false, all setup is skipped and the
			// state breaks without showing the screen.
			if (ApplicationContextProxy.UserProfile.ValidInfo)
			{
				yield return status.SetWait(RunSubPresentation.Create(_loadDefaultSystemPresentation).Run("LoadDefaultSystemState"));
				yield return status.SetWait(RunSubPresentation.Create(_initGameEventPresentation).Run("InitGameEventState"));

				yield return status.SetWait(RunSubPresentation.Create(_playerGuildPresentation).Run("PlayerGuildState"));
				// Waits until a GuildsContext is registered in the repo; its Current value is only
				// used after the wait completes.
				IEnumerator<GuildsContext> guildContext = _contextRepo.WaitContext<GuildsContext>();
				yield return status.SetWait(guildContext);

				// Missing "Tab" data defaults to 0; a target carrying Tab = 2 sets StartingTab to
				// 2.
				int tabIndex = Presentation.ActiveTarget.HasData("Tab") ? Presentation.ActiveTarget.GetData<int>("Tab") : 0;

				guildContext.Current.enabled = true;
				// StartingTab is assigned before the view is activated and the controller is
				// initialized.
				guildContext.Current.StartingTab = tabIndex;

				//Show screen
				guildContext.Current.GuildsViewGameObject.SetActive(true);
				guildContext.Current.Controller.Initialize();
			}

			yield return status.SetBreak();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus	status = new FlowExecutionStatus();
		// A single target is created outside the loop and reused for every return below.
		RelativeTarget		relativeTarget = new RelativeTarget();
		while (true)
		{
			yield return status.SetReady();


            // Banned players always end up at "~ActivityLogState"; Button0 first opens support,
            // and any other choice goes straight there.
            if(ApplicationContextProxy.UserProfile.IsCheater) 
            {
                IEnumerator<Target> confirmationPopup = RunSubPresentation.Create(_genericPopupPresentation)
                                                             .AddParameter("Layout", "ErrorRetryCancel")
                                                             .AddParameter("Title", Lorrorio.Localization.Localization.GetString("General_Banned_Title"))
                                                             .AddParameter("Desc", Lorrorio.Localization.Localization.GetString("General_Banned_Text"))
                                                             .AddParameter("Button0", Lorrorio.Localization.Localization.GetString("Settings_SupportButton"))
                                                             .AddParameter("Button1", Lorrorio.Localization.Localization.GetString("Tuto_Button_GotIt"))
                                                             .Run("GenericPopupState");
                yield return status.SetWait(confirmationPopup);

                if (confirmationPopup.Current.Name == GenericPopupEvents.Button0.ToString())
                {
                    var isHelphshiftEnabled = Lorrorio.Core.SingletonBehaviour<HelpshiftkManager>.Instance.IsHelpshiftEnabled();

                    // In the editor, or when Helpshift is disabled, the configured support site
                    // URL is opened instead.
                    if( !Application.isEditor && isHelphshiftEnabled)
                    {
                        Lorrorio.Core.SingletonBehaviour<HelpshiftkManager>.Instance.OpenHelpCenter();
                    }
                    else
                    {
                        string site = GameUtility.GetConfigurationValueString (Constants.kHelpshiftSiteKey);
                        Application.OpenURL(site);
                    }
                }

                relativeTarget.SetPath(false, Presentation.StatesGuid, "~ActivityLogState");
                yield return status.SetReturn(relativeTarget);
                yield return status.SetBreak();
            }
	
			// Nameless players get the name prompt, and the main menu is made interactable again
			// afterwards, whether or not a name was entered.
			if (string.IsNullOrEmpty(ApplicationContextProxy.UserProfile.Username))
			{
				yield return status.SetWait(RunSubPresentation.Create(_playerNamePresentation).Run("PlayerNameState"));
				MainMenuContext mainMenuContext = _contextRepo.HasContext<MainMenuContext>() ? _contextRepo.GetContext<MainMenuContext>() : null;
				if (mainMenuContext != null)
				{
					mainMenuContext.SetMainMenuInteractable(true);
				}
			}

			// Checked again after the prompt; a still-empty name sends the flow back to the parent
			// state.
			if(string.IsNullOrEmpty(ApplicationContextProxy.UserProfile.Username))
			{
				relativeTarget.SetPath(false, Presentation.StatesGuid, "..");
				yield return status.SetReturn(relativeTarget);
				yield return status.SetBreak();
			}

			// Reached only for a player with a username who is not flagged as a cheater.
			yield return status.SetRestart();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Exit()
	{
		FlowExecutionStatus	status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			GuildsContext guildContext = _contextRepo.GetContext<GuildsContext>();

			// The guild root is destroyed immediately, before the scene unload is awaited.
			DestroyImmediate(guildContext.Root);

			Scene scene = SceneManager.GetSceneByName(SceneName);
			// The unload is only requested while the scene is still valid and loaded.
			if (scene.IsValid() && scene.isLoaded)
			{
				yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
			}

			// A player leaving without a username triggers the ActivityLog event on the main menu
			// dispatcher.
			if (string.IsNullOrEmpty(ApplicationContextProxy.UserProfile.Username))
			{
				ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.ActivityLog);
			}

			yield return status.SetBreak();
		}
	}
}
