/*
 * Runs a match by coordinating two phases through a shared flag. Resolve logs in, loads default
 * system data and asks the backend to start the encounter. Preload meanwhile waits frame by frame
 * until Resolve allows it, then loads scene_main and starts the game music. After a successful
 * start, Resolve waits for the GameContext, enables it and awaits its scene setup. CheckTransition
 * polls menu events from the dispatcher and maps each one to a return path, a popup or a backend
 * request. Exit unloads the scene and resets the art cache.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Lorrorio.Unity.PresentationManager;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.BuildTools;

using DarkTonic.MasterAudio;
using Lorrorio.Core;

using PRIDEREN;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Events;
using PRIDEREN.Context;
using PRIDEREN.Effects;
using UnityEngine.SceneManagement;

using Lorrorio.Localization;

public class GameSceneState : PresentationStateImplementation {
	private const string SceneName = "scene_main";

	[SerializeField]
	private PresentationStateContextRepo	_contextRepo;
	[SerializeField]
	private PresentationHostComponent		_loginPresentation;
	[SerializeField]
	private PresentationHostComponent 		_playerNamePresentation;
	[SerializeField]
	private PresentationHostComponent 		_loadProfilePresentation;
	[SerializeField]
	private PresentationHostComponent		_loadDefaultSystemPresentation;
	[SerializeField]
	private PresentationHostComponent		_genericBackendServiceRequestPresentation;
	[SerializeField]
	private PresentationHostComponent		_genericPopupPrensentation;
	[SerializeField]
	private GameMenuEventDispatcher 		_eventDispatcher;

	/// <summary>
	/// Built in Awake, before any phase runs. Resolve raises StoryMode on the same dispatcher these
	/// gates were built from.
	/// </summary>
	private EventGates _eventGates;

	/// <summary>
	/// Handshake between Resolve and Preload. Preload spins one frame at a time while this is
	/// false. Resolve resets it at the top of each pass, clears it again inside the request
	/// factory, and sets it only after the start request finishes with a success or a non-401
	/// failure.
	/// </summary>
	private bool m_bCanPreload = false;

	private void Awake()
	{
		_eventGates = new EventGates (_eventDispatcher);
	}

	public override IEnumerator<FlowExecutionStatus> Preload() {
		FlowExecutionStatus status = new FlowExecutionStatus();

		while (true) {
			yield return status.SetReady ();

			// While a PasswordContext exists, the pass restarts without loading anything. Preload
			// therefore cannot begin until the password prompt is gone.
			if (BuildInfo.RequirePassword) {
				bool isAskingPassword = FindObjectOfType<PasswordContext>() != null;
				if (isAskingPassword) {
					yield return status.SetRestart ();
					continue;
				}
			}

			Debug.Log("Preload GameSceneState");

			int iFrameCount = 0;

			// Counts the frames spent waiting for Resolve, for the log below. For example, a
			// request that completes after 90 frames logs frameCount: 90.
			while(m_bCanPreload == false) {
				++iFrameCount;
				yield return status.SetWaitFrame();
			}

			Debug.Log("[Preload GameSceneState] frameCount: " + iFrameCount);

			// Uses LoadSceneMode.Single, the default, which replaces the loaded scenes instead of
			// adding to them as the other states' loads do.
			yield return status.SetWaitAsyncOperation (SceneManager.LoadSceneAsync (SceneName));

			LoadingSceneController loadingView = FindObjectOfType<LoadingSceneController> ();
			if (loadingView != null) {
				Debug.Log("[Preload GameSceneState] destroying loading view");
				Destroy (loadingView.gameObject);
			}

			// Runs after the single-mode load, so assets held only by the replaced scenes can be
			// released.
			Resources.UnloadUnusedAssets ();

			MasterAudio.StartPlaylist (PRIDEREN.Constants.kMusicGame);

			yield return status.SetBreak ();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Resolve() {
		// Runs once, on the first advance of the iterator, because it sits outside the loop.
		BootLoadingController bootLoading = FindObjectOfType<BootLoadingController> ();
		if (bootLoading != null) {
			bootLoading.StopLoading ();
		}

		FlowExecutionStatus status = new FlowExecutionStatus();
		
		while (true) {
			m_bCanPreload = false;

			yield return status.SetReady ();

			Debug.Log("resolve GameSceneState");

			// Login must finish first, then default system data loads. Only after both does the
			// code read the encounter.
			yield return status.SetWait (RunSubPresentation.Create(_loginPresentation).Run ("LoginState"));

			yield return status.SetWait(RunSubPresentation.Create(_loadDefaultSystemPresentation)
				.Run("LoadDefaultSystemState"));

			Encounter encounter = ApplicationContextProxy.Encounter;
			Planeswalker planeswalker = encounter.SelectedPlaneswalker;

			ApplicationContextProxy.AbandonedGame = false;

			// Event encounters need the id of the chapter whose Nodes contain this encounter. Find
			// takes the first chapter that matches.
			if (encounter != null && encounter.IsPartOfAnEvent) {
				string chapterId = encounter.GameEvent.Chapters.Find(c => c.Nodes.Contains(encounter.Id)).Id;

				// The factory clears m_bCanPreload just before it builds the request, keeping
				// Preload blocked while the call is in flight. The opponent id is the match's
				// leaderboard account id, or an empty string when there is no match.
				IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory(
					() => {
						m_bCanPreload = false;
						return EventService.StartEventEncounter(
							planeswalker.Id,
							(encounter.Match != null) ? encounter.Match.LeaderboardEntry.AccountId.ToString() : string.Empty,
							encounter.Id,
							encounter.GameEvent.Id,
							chapterId,
							encounter.DoNotConsiderPlaneswalker);
					});

				var run = RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
					.AddParameter("RequestFactory", requestFactory)
					.AddParameter("Text", Localization.GetString("Service_Game_StartEventEncounter"))
					.AddParameter("AllowCancelOnError", true)
					.AddParameter("DestroyLoadingOnError", false)
					.AddParameter("DestroyLoadingOnErrorAsSuccess", true)
					.Run("GenericBackendServiceRequestState");

				yield return status.SetWait(run);
			}
			else {
				// Non-event encounters use the plain start call, with the same request-state
				// options as the event branch.
				IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory(
					() => GameService.StartEncounter(encounter));

				var run = RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
					.AddParameter("RequestFactory", requestFactory)
					.AddParameter("Text", Localization.GetString("Service_Game_StartEncounter"))
					.AddParameter("DestroyLoadingOnError", false)
					.AddParameter("AllowCancelOnError", true)
					.AddParameter("DestroyLoadingOnErrorAsSuccess", true)
					.Run("GenericBackendServiceRequestState");

				yield return status.SetWait(run);
			}

			// The outcome is read from the request presentation's active target after the run.
			// RegeneratePlaneswalker below reads it from the run's Current instead.
			IServiceRequestStatus serviceRequestStatus = _genericBackendServiceRequestPresentation.Presentation.ActiveTarget.GetData<IServiceRequestStatus>("ServiceRequestStatus");

			if (serviceRequestStatus.State == ServiceRequestStatusState.Success)
			{
				// Preload is released only for the duration of the context wait and scene setup,
				// then blocked again at the end.
				m_bCanPreload = true;
	
				Debug.Log("Start waiting for context");

				IEnumerator<GameContext> context = _contextRepo.WaitContext<GameContext> ();
				yield return status.SetWait (context);

				Debug.Log("Start waiting for setup");

				context.Current.enabled = true;

				yield return status.SetWait(context.Current.SetupScene());

				Debug.Log("done");

				m_bCanPreload = false;
			}
			else if (serviceRequestStatus.Error == null || serviceRequestStatus.Error.StatusCode != 401)
			{
				// Reached on failure when the error is missing or its status code is not 401. A
				// 401 matches neither branch, which leaves m_bCanPreload false. Here Preload is
				// released and the player is sent away: a full application restart if the Nissa
				// trials are not complete, otherwise a StoryMode event for CheckTransition.
				m_bCanPreload = true;

				if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials)
				{
					ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.OnRestart);
				}
				else
				{
					_eventDispatcher.TriggerEvent(GameMenuEvents.StoryMode);
				}
			}

			yield return status.SetBreak ();
		}
	}

	public override IEnumerator<FlowExecutionStatus> CheckTransition() {
		FlowExecutionStatus status = new FlowExecutionStatus();
		// Reused across passes and cleared with Reset each time, so IsSet below reflects only the
		// current pass.
		RelativeTarget target = new RelativeTarget ();
		while (true) {
			yield return status.SetReady ();
			// Holds the destination name for analytics. An empty string means nothing is tracked.
			string scene = string.Empty;

			target.Reset ();
			scene = string.Empty;

			int gateId = _eventGates.GetFirstGateIdAndReset ();

			if (gateId != -1) {
				GameMenuEvents evt = (GameMenuEvents)gateId;

				switch(evt) {
					// Event encounters return to StoryModeState tab 1 for quick battles, or to
					// EventState with the event id. Other encounters return to StoryModeState tab
					// 0. All three report StoryModeState.
					case GameMenuEvents.StoryMode: 
					{
						if(ApplicationContextProxy.Encounter.IsPartOfAnEvent)
						{
							if(ApplicationContextProxy.Encounter.GameEvent.IsQuickBattle())
							{
								target.SetPath(false, Presentation.StatesGuid, "..", "..", "~RootState", "MainMenuState", "StoryModeState").AddData("Tab", 1);
								scene = "StoryModeState";
							}
							else
							{
								target.SetPath(false, Presentation.StatesGuid, "..", "..", "~RootState", "MainMenuState", "EventState").AddData<string>("SelectedEvent", ApplicationContextProxy.Encounter.GameEvent.Id);
								scene = "StoryModeState";
							}
						}
						else
						{
							target.SetPath(false, Presentation.StatesGuid, "..", "..", "~RootState", "MainMenuState", "StoryModeState").AddData("Tab", 0);
							scene = "StoryModeState";
						}
						break;
					}
					case GameMenuEvents.UpgradeVault:
					{
						target.SetPath(false, Presentation.StatesGuid, "..", "..", "~RootState", "MainMenuState", "UpgradeVaultState");
						scene = "UpgradeVaultState";
						break;
					}
					case GameMenuEvents.Restart: {
						// Restart and Next both re-enter through the ~GameSceneState path. Only
						// Restart reports a scene for analytics.
						target.SetPath(false, Presentation.StatesGuid, "..", "~GameSceneState");
						scene = "StoryModeState";
						
						break;
					}
					case GameMenuEvents.Next: {
						target.SetPath(false, Presentation.StatesGuid, "..", "~GameSceneState");
						break;
					}
					case GameMenuEvents.ConfirmLowHealth:
					{
						yield return status.SetWait(
							RunSubPresentation.Create(_genericPopupPrensentation)
							.AddParameter("Layout", "ConfirmPopup")
							.AddParameter("Title", Localization.GetString("General_LowHealthPopup_Header").ToUpper())
							.AddParameter("Desc", Localization.GetString("General_LowHealthPopup_Text"))
							.AddParameter("Button0", Localization.GetString("General_LowHealth_Cancel").ToUpper())
							.AddParameter("Button1", Localization.GetString("General_LowHealth_Confirm"))
							.AddParameter("Image", "Chandra")
							.Run ("GenericPopupState"));

						// Only the confirm button (Button1) re-enters the game. Cancelling leaves
						// the target unset, so the loop simply restarts.
						if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString()) {					
							target.SetPath(false, Presentation.StatesGuid, "..", "~GameSceneState");
						}
						break;
					}
					case GameMenuEvents.ActivityLog: {
						target.SetPath(false, Presentation.StatesGuid, "..", "..", "~RootState", "MainMenuState", "ActivityLogState");
						break;
					}
					case GameMenuEvents.HardCurrencyStore: {
				
						SingletonBehaviour<MixpanelManager>.Instance.TrackOpenStoreIAP ();
	
						// The loading screen is shown before moving to StoreState. The potion
						// popup path below does the same.
						ApplicationContextProxy.ShowLoadingScreen(true);
						target.SetPath(true, Presentation.StatesGuid, "StoreState");
						scene = "StoreState";
						break;
					}
					case GameMenuEvents.OutOfCurrency: {

						yield return status.SetWait(
							RunSubPresentation.Create(_genericPopupPrensentation)
							.AddParameter("Layout", "ErrorRetry")
							.AddParameter("Title", Localization.GetString("General_OutOfCurrencyPopup_Header"))
							.AddParameter("Desc", Localization.GetString("General_OutOfCurrencyPopup_Text"))
							.AddParameter("Button0", Localization.GetString("General_OkButton"))
							.Run ("GenericPopupState"));
						break;
					}
					case GameMenuEvents.RegeneratePlaneswalker: {

						// The planeswalker comes from the dispatcher's ParameterObject.
						// Regeneration needs at least one potion and missing HP, so 0 potions or
						// 20/20 HP opens PotionPopupState instead.
						Planeswalker planeswalker = _eventDispatcher.ParameterObject as Planeswalker;

						if (ApplicationContextProxy.UserProfile.PotionsRemaining > 0 && planeswalker.CurrentHp != planeswalker.MaxHp) {

								IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory(
								() => ProfileService.RegeneratePlaneswalker(planeswalker.Id)
							);

							var run = RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
								.AddParameter("RequestFactory", requestFactory)
								.AddParameter("Text", Localization.GetString("Service_MainMenu_RegeneratePlaneswalker"))
								.Run("GenericBackendServiceRequestState");

							yield return status.SetWait(run);
							// Tracking happens only on success. Either outcome leaves the target
							// unset, so the state stays.
							var serviceReuestState = run.Current.GetData<IServiceRequestStatus>("ServiceRequestStatus");

							if(serviceReuestState.State == ServiceRequestStatusState.Success)
							{

								SingletonBehaviour<MixpanelManager>.Instance.TrackRegeneratePlaneswalker(planeswalker.Name);					
							}
						}
						else {

							ApplicationContextProxy.ShowLoadingScreen(true);

							// open potion management flow
							target.SetPath(true, Presentation.StatesGuid, "PotionPopupState");

						}
						break;
					}
					case GameMenuEvents.EventEndedPopup:
					{
						yield return status.SetWait(
							RunSubPresentation.Create(_genericPopupPrensentation)
							.AddParameter("Layout", "ErrorRetry")
							.AddParameter("Title", Localization.GetString("Coalition_Challenge_Event_Ended_Warning_Title"))
							.AddParameter("Desc", Localization.GetString("Coalition_Challenge_Event_Ended_Warning"))
							.AddParameter("Button0", Localization.GetString("General_OkButton"))
							.Run ("GenericPopupState"));
						
						break;
					}
				}
			}

			// Analytics are recorded only when a case named a destination scene.
			if(scene != string.Empty)
			{
				SingletonBehaviour<MixpanelManager>.Instance.TrackNavigateMenu(scene, "GameSceneState", MixpanelManager.NavigationMethod.QuickLink);
			}

			// A return is issued only when a case set a path. Otherwise the restart polls the
			// gates again.
			if (target.IsSet) {
				yield return status.SetReturn (target);
			}

			yield return status.SetRestart ();
		}
	}

	public override IEnumerator<FlowExecutionStatus> Exit() {
		FlowExecutionStatus status = new FlowExecutionStatus();


		while (true) {
			yield return status.SetReady ();

			EffectController.CanShowEffectHelpPopup = true;

			Scene scene = SceneManager.GetSceneByName(SceneName);
			if (scene.IsValid() && scene.isLoaded) {
				yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
			}

			// The art cache is cleared and reinitialized after the unload, so art loaded for the
			// match does not outlive the scene.
			ArtManager.ClearCache();
			ArtManager.Initialize();

			yield return status.SetBreak ();
		}
	}
}
