/*
 * Runs the activity log screen: it loads its UI scene additively, makes sure login and default
 * systems are loaded, then turns widget events from the log into navigation. Preload loads the
 * scene and hides the loading screen. Resolve runs the login and default-system sub-presentations
 * in order, waits for the scene's context to be registered, and enables it. CheckTransition polls
 * the event dispatcher through gates, maps the first fired event to a target state, popup or
 * sub-presentation, and restarts. Focus changes go to the controller held in the context. Exit
 * releases the context's reference count and unloads the scene.
 */
using PRIDEREN.Controller;
using PRIDEREN.Events;
using PRIDEREN.Service;
using Lorrorio.Core;
using Lorrorio.Localization;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ActivityLogState : PresentationStateImplementation
{
  /// <summary>
  /// Used both to load the scene in Preload and to find and unload it in Exit, so the two must stay
  /// the same.
  /// </summary>
  private const string SceneName = "scene_UI_ActivityLog";

  /// <summary>
  /// Source of the ActivityLogContext. GainFocus, LoseFocus and Exit fetch it without waiting, so
  /// they depend on it already being registered.
  /// </summary>
  [SerializeField] PresentationStateContextRepo _contextRepo;

  /// <summary>
  /// Raises the log's widget events and carries ParameterObject, which the story mode case passes
  /// on as the encounter to focus.
  /// </summary>
  [SerializeField] ActivityLogEventDispatcher _eventDispatcher;

  [SerializeField] PresentationHostComponent _loginPresentation;

  [SerializeField] PresentationHostComponent _loadDefaultSystemPresentation;

  [SerializeField] PresentationHostComponent _claimEventRewardPresentation;

  [SerializeField] PresentationHostComponent _genericPopupPrensentation;

  public override IEnumerator<FlowExecutionStatus> Preload()
  {
    FlowExecutionStatus status = new FlowExecutionStatus();
    while (true)
    {
      yield return status.SetReady();
      // Additive loading keeps the scenes already loaded. The loading screen is hidden only after
      // this scene has finished loading.
      yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));
      ApplicationContextProxy.ShowLoadingScreen(false);
      yield return status.SetBreak();
    }
  }

  public override IEnumerator<FlowExecutionStatus> Resolve()
  {
    FlowExecutionStatus status = new FlowExecutionStatus();
    while (true)
    {
      yield return status.SetReady();

      // Each SetWait blocks until its sub-presentation ends, so login finishes before default
      // systems load, and both finish before the context is awaited.
      yield return status.SetWait(RunSubPresentation.Create(_loginPresentation).Run("LoginState"));

      yield return status.SetWait(RunSubPresentation.Create(_loadDefaultSystemPresentation).Run("LoadDefaultSystemState"));

      // WaitContext yields until the context is present in the repo, and Current then holds it.
      IEnumerator<ActivityLogContext> context = _contextRepo.WaitContext<ActivityLogContext>();
      yield return status.SetWait(context);

      // The context component is switched on only now, after both sub-presentations have finished.
      context.Current.enabled = true;

      // Both lookups tolerate a missing object. The boot loading screen is stopped, and main menu
      // notifications are refreshed, only if those objects exist.
      BootLoadingController bootLoading = FindObjectOfType<BootLoadingController>();
      if (bootLoading != null)
        bootLoading.StopLoading();

      var mainMenu = FindObjectOfType<UGUIMainMenuView>();
      if (mainMenu != null)
        mainMenu.UpdateNotifications();

      yield return status.SetBreak();
    }
  }

  public override IEnumerator<FlowExecutionStatus> CheckTransition()
  {
    FlowExecutionStatus status = new FlowExecutionStatus();
    RelativeTarget targetState = new RelativeTarget();
    // Gates are built once per CheckTransition run and reset after each pass, so one fired event
    // is acted on per pass.
    EventGates gates = new EventGates(_eventDispatcher);
    while (true)
    {
      yield return status.SetReady();

      // Clearing the target on each pass keeps a path set by an earlier event from being returned
      // again.
      targetState.Reset();

      string destinationState = string.Empty;

      int gateId = -1;
      // -1 means no gate has fired. The pass then only resets the gates and restarts.
      if ((gateId = gates.FirstGateId()) != -1)
      {
        switch ((ActivityLogEvents)gateId)
        {
          case ActivityLogEvents.StoryMode :
            {
              ApplicationContextProxy.ShowLoadingScreen(true);
              // The path climbs two levels and goes down into MainMenuState's StoryModeState,
              // carrying the dispatcher's ParameterObject as FocusEncounterId.
              targetState.SetPath(false, Presentation.StatesGuid, "..", "..", "MainMenuState", "StoryModeState")
                         .AddData<object>("FocusEncounterId", _eventDispatcher.ParameterObject);
              destinationState = "StoryModeState";
            }
            break;
        case ActivityLogEvents.UpgradeVaultFeatured:
          {
            ApplicationContextProxy.ShowLoadingScreen(true);            
            // The three upgrade vault events differ only in the Tab data: featured opens tab 2,
            // booster tab 0 and planeswalker tab 1.
            targetState.SetPath(false, Presentation.StatesGuid, "..", "..", "MainMenuState", "UpgradeVaultState")
                       .AddData<int>("Tab", 2);
            destinationState = "UpgradeVaultState";
          }
          break;
        case ActivityLogEvents.UpgradeVaultBooster:
          {
            ApplicationContextProxy.ShowLoadingScreen(true);
            targetState.SetPath(false, Presentation.StatesGuid, "..", "..", "MainMenuState", "UpgradeVaultState")
                  .AddData<int>("Tab", 0);
            destinationState = "UpgradeVaultState";
          }
          break;
        case ActivityLogEvents.UpgradeVaultPlaneswalker:
          {
            ApplicationContextProxy.ShowLoadingScreen(true);
            targetState.SetPath(false, Presentation.StatesGuid, "..", "..", "MainMenuState", "UpgradeVaultState")
                  .AddData<int>("Tab", 1);
            destinationState = "UpgradeVaultState";
          }
          break;
        case ActivityLogEvents.DeckBuilding:
          {
            ApplicationContextProxy.ShowLoadingScreen(true);
            targetState.SetPath(false, Presentation.StatesGuid, "..", "..", "MainMenuState", "PlaneswalkerDeckState");
            destinationState = "PlaneswalkerDeckState";
          }
          break;
        case ActivityLogEvents.QuickBattle:
          {
            ApplicationContextProxy.ShowLoadingScreen(true);
            // Quick battle opens the same StoryModeState as story mode, but with Tab 1 instead of
            // a focused encounter.
            targetState.SetPath(false, Presentation.StatesGuid, "..", "..", "MainMenuState", "StoryModeState")
                  .AddData<int>("Tab", 1);
            destinationState = "StoryModeState";
          }
          break;
        case ActivityLogEvents.ClaimEventReward:
          {
              // Claiming runs as a sub-presentation without leaving this state. The log refresh
              // afterwards is a coroutine started on this component and is not awaited.
              yield return status.SetWait(RunSubPresentation.Create(_claimEventRewardPresentation).Run("ClaimEventRewardState"));
              ActivityLogController controller = FindObjectOfType<ActivityLogController>();
              StartCoroutine(controller.RefreshActivityLog());
          } break;
        case ActivityLogEvents.ClaimEventV2Reward:
          {
            ApplicationContextProxy.ShowLoadingScreen(true);
            targetState.SetPath(false, Presentation.StatesGuid, "..", "..", "MainMenuState", "EventState");
            destinationState = "EventState";
          }
          break;
        case ActivityLogEvents.DailyRewardInfo:
          {
            // The rules popup is shown in place. targetState stays unset, so no transition
            // follows.
            IEnumerator<Target> dailyInfo =
              RunSubPresentation.Create(_genericPopupPrensentation)
                .AddParameter("Layout", "InfoPopup")
                .AddParameter("Title",  Localization.GetString("ActivityLog_DailyReward_RulesTitle").ToUpper())
                .AddParameter("Desc",   Localization.GetString("ActivityLog_DailyReward_RulesDescription"))
                .Run("GenericPopupState");
            yield return status.SetWait(dailyInfo);
          }
          break;
        case ActivityLogEvents.ColorMasteryInfoPopup:
          {
            // Popup states use true as the first argument and no ".." steps, unlike the menu
            // cases, and they show no loading screen.
            targetState.SetPath(true, Presentation.StatesGuid, "ColorMasteryInfoPopupState");
          }
          break;
        case ActivityLogEvents.ColorMasteryPlatinumInfoPopup:
          {
            targetState.SetPath(true, Presentation.StatesGuid, "ColorMasteryPlatinumInfoPopupState");
          }
          break;
      }

      // Only cases that leave for another menu state set destinationState, so popups and in-place
      // sub-presentations are not tracked as navigation.
      if (destinationState != string.Empty)
      {
        MixpanelManager.Instance.TrackNavigateMenu(destinationState, "ActivityLogState", MixpanelManager.NavigationMethod.Widget);
      }

      // IsSet stays false after ClaimEventReward and DailyRewardInfo, which finish inside this
      // state.
      if (targetState.IsSet)
        yield return status.SetReturn(targetState);
      }

      gates.ResetGates();
  
      // Restarting sends the loop back to SetReady to wait for the next event.
      yield return status.SetRestart();
    }
  }

  public override IEnumerator<FlowExecutionStatus> GainFocus()
  {
    FlowExecutionStatus status = new FlowExecutionStatus();
    while (true)
    {
      ActivityLogContext context = _contextRepo.GetContext<ActivityLogContext>();
      // Tells the controller the state gained focus. LoseFocus sends false for the reverse.
      context.ActivityLogController.OnStateFocusChanged(true);         
      yield return status.SetBreak();
    }
  }

  public override IEnumerator<FlowExecutionStatus> LoseFocus()
  {
    FlowExecutionStatus status = new FlowExecutionStatus();
    while (true)
    {
      ActivityLogContext context = _contextRepo.GetContext<ActivityLogContext>();
      context.ActivityLogController.OnStateFocusChanged(false);
      yield return status.SetBreak();
    }
  }

  public override IEnumerator<FlowExecutionStatus> Exit()
  {
    FlowExecutionStatus status = new FlowExecutionStatus();
    while (true)
    {
      yield return status.SetReady();

      ActivityLogContext context = _contextRepo.GetContext<ActivityLogContext>();
      // Drops one count from the context's root reference counter before the scene is unloaded.
      context.RootRefCounter.DecreaseCount();

      Scene scene = SceneManager.GetSceneByName(SceneName);
      // The scene is unloaded only when it is valid and loaded, so Exit still completes when the
      // scene was never loaded or is already gone.
      if (scene.IsValid() && scene.isLoaded)
      {
        status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
      }

      yield return status.SetBreak();
    }
  }
}
