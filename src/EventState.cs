/*
 * Runs the event screen as a presentation flow state. Preload adds the event UI scene and starts
 * menu music. Resolve runs a chain of sub-presentations: version check, login and profile load,
 * then, when the profile is valid, default system, game-event init and guild. It then fills the
 * EventContext, ends finished joined events on the backend and passes the results to the reward
 * animation. CheckTransition loops: it asks for a player name when none is set, may show a rate
 * prompt, and acts on the first fired event gate by reloading the state or joining an event.
 * _context is assigned only in Resolve and is read by CheckTransition and Exit, which check it for
 * null.
 */
using System;
using Lorrorio.Core;
using Lorrorio.Localization;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;
using PRIDEREN.Controller;
using PRIDEREN.Events;
using PRIDEREN.Service;
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventState : PresentationStateImplementation
{

    /// <summary>
    /// Used both to load the scene additively in Preload and to find and unload it in Exit, so both
    /// steps refer to the same scene.
    /// </summary>
    private const string SceneName = "scene_UI_Event";
    #region Components

    /// <summary>
    /// Supplies the EventContext: Resolve waits on it, while GainFocus and LoseFocus fetch it
    /// directly instead of using _context.
    /// </summary>
    [SerializeField] private PresentationStateContextRepo _contextRepo;
    [SerializeField] private PresentationHostComponent _loginPresentation;
    [SerializeField] private PresentationHostComponent _loadProfilePresentation;
    [SerializeField] private PresentationHostComponent _loadDefaultSystemPresentation;
    [SerializeField] private PresentationHostComponent _genericBackendServiceRequestPresentation;
    [SerializeField] private PresentationHostComponent _confirmationPopupPresentation;
    [SerializeField] private PresentationHostComponent _initGameEventPresentation;
    [SerializeField] private PresentationHostComponent _playerGuildPresentation;
    /// <summary>
    /// Its events are captured by _eventGates, and CheckTransition reads them on each pass.
    /// </summary>
    [SerializeField] private GameEventEventDispatcher _eventDispatcher;
    [SerializeField] private PresentationHostComponent _versionCheckPresentation;
    [SerializeField] private PresentationHostComponent _playerNamePresentation;

    #endregion

    #region Event Gates

    /// <summary>
    /// Gate id -1 means no gate has fired; otherwise the id is cast to GameEventEvent in
    /// CheckTransition.
    /// </summary>
    private EventGates _eventGates;

    #endregion

    #region Private Methods

    protected void Awake()
    {
        // Built once per component from the serialized dispatcher, so gate state carries across
        // CheckTransition passes.
        _eventGates = new EventGates(_eventDispatcher);
    }

    #endregion

    #region IState

    public override IEnumerator<FlowExecutionStatus> Preload()
    {
        var status = new FlowExecutionStatus();
        // Each pass yields ready, waits for the scene load, starts music, then breaks; the endless
        // loop lets the flow drive the same enumerator again after a break.
        while (true)
        {
            yield return status.SetReady();
            // Additive mode keeps the scenes already loaded, and the music below starts only after
            // this operation completes.
            yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));
            DarkTonic.MasterAudio.MasterAudio.StartPlaylist(Constants.kMusicMenus);
            yield return status.SetBreak();
        }
    }

    /// <summary>
    /// Assigned only in Resolve when the profile is valid; until then it stays null, and
    /// CheckTransition and Exit skip their context steps.
    /// </summary>
    private EventContext _context;

    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            

            // Check for app version and show upgrade message
            yield return
                status.SetWait(
                    RunSubPresentation.Create(_versionCheckPresentation).Run("VersionCheckState"));

            // Automatically log in using saved credentials in user profile
            yield return status.SetWait(RunSubPresentation.Create(_loginPresentation).Run("LoginState"));
            // The profile must finish loading before ValidInfo is read below.
            yield return status.SetWait(RunSubPresentation.Create(_loadProfilePresentation).Run("LoadProfileState"));
            // With invalid profile info, every step below is skipped and _context is not assigned
            // in this pass.
            if (ApplicationContextProxy.UserProfile.ValidInfo)
            {
                yield return
                    status.SetWait(RunSubPresentation.Create(_loadDefaultSystemPresentation).Run("LoadDefaultSystemState"));

                yield return
                    status.SetWait(RunSubPresentation.Create(_initGameEventPresentation).Run("InitGameEventState"));
                yield return
                    status.SetWait(RunSubPresentation.Create(_playerGuildPresentation).Run("PlayerGuildState"));

                // Wait for user event context and initialize
                var context = _contextRepo.WaitContext<EventContext>();
                // Blocks until the repo provides an EventContext; context.Current is read only
                // after this wait.
                yield return status.SetWait(context);

                // Get active target for visited state data
                var selectedEvent = !Presentation.ActiveTarget.HasData("SelectedEvent")
                    ? string.Empty
                    : Presentation.ActiveTarget.GetData<string>("SelectedEvent");

                // Optional flag from the active target, copied into the context as ForceOpenTier.
                var forceTier = false;
                Presentation.ActiveTarget.TryGetData("ForceOpenTier", out forceTier);

                // Initialize event context
                _context = context.Current;
                // SelectedEvent is empty unless the target carried "SelectedEvent", which
                // CheckTransition adds for ReloadAndKeepCurrentEvent.
                _context.SelectedEvent = selectedEvent;
                _context.AllGameEventList = ApplicationContextProxy.UserProfile.AllEvents;
                _context.ForceOpenTier = forceTier;
                // Enabled only after the selected event, event list and tier flag have been
                // assigned.
                _context.enabled = true;


                // Collects only the responses of EndEvent requests that succeeded; it is handed to
                // the reward animation controller below.
                var endEventList = new List<ServiceResponseEndEvent>();
                // Looked up once before the loop and destroyed when an event that needs ending is
                // found.
                var loadingView = FindObjectOfType<LoadingSceneController>();

                // Becomes true once any successful response needs a reward-segment update; after
                // that, later responses are no longer checked.
                var bRequiresUpdateSegment = false;
                for (int i = 0; i < ApplicationContextProxy.UserProfile.JoinedEvents.Count; ++i)
                {
                    var gameEvent = ApplicationContextProxy.UserProfile.JoinedEvents[i];
                    // Null entries, quick battles, unfinished events and events whose reward is
                    // already claimed are skipped. Example: of three joined events, if only one is
                    // finished and unclaimed, exactly one EndEvent request is made.
                    if (gameEvent != null && !gameEvent.IsQuickBattle() && gameEvent.IsFinished() &&
                        !gameEvent.IsRewardClaimed)
                    {
                        if (loadingView != null)
                            Destroy(loadingView.gameObject);

                        // The lambda captures gameEvent, which is declared inside the loop body,
                        // so each factory ends its own event.
                        var request =
                            ServiceRequestFactory.CreateFactory(
                            () =>
                            {

                                return EventService.EndEvent(gameEvent.Id);
                            });

                        var run =
                            RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                                .AddParameter("RequestFactory", request)
                                .AddParameter("Text", Localization.GetString("GameEvent_EndEvent"))
                                .Run("GenericBackendServiceRequestState");
                        // Requests run one after another; the next joined event is not checked
                        // until this sub-presentation finishes.
                        yield return status.SetWait(run);

                        // A request that did not succeed adds nothing to endEventList and is not
                        // tracked.
                        var serviceRequestStatus = run.Current.GetData<ServiceRequestStatus>("ServiceRequestStatus");
                        if (serviceRequestStatus.State == ServiceRequestStatusState.Success)
                        {
                            var response = serviceRequestStatus.Payload as ServiceResponseEndEvent;
                            endEventList.Add(serviceRequestStatus.Payload as ServiceResponseEndEvent);

                            SingletonBehaviour<MixpanelManager>.Instance.TrackEventRanking(gameEvent);

                            if (!bRequiresUpdateSegment)
                            {
                                bRequiresUpdateSegment = GameUtility.IsRewardSegmentUpdateRequired(
                                    response.Context.ObjectiveRewardLogList);
                            }
                        }
                    }
                }

                // At most one profile-segment update runs, after all events are processed, and its
                // result is not inspected.
                if (bRequiresUpdateSegment)
                {
                    var request =
                        ServiceRequestFactory.CreateFactory(ProfileService.UpdateProfileSegment);
                    var run =
                        RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                            .AddParameter("RequestFactory", request)
                            .AddParameter("Text", Localization.GetString("GameEvent_EndEvent"))
                            .Run("GenericBackendServiceRequestState");
                    yield return status.SetWait(run);
                }

                // The reward controller receives the list even when it is empty.
                _context.EventRewardAnimationController.EndEventList = endEventList;
                var routine = _context.EventRewardAnimationController.ShowEndEventRewards();
                // The first step of the routine runs right away through MoveNext. The coroutine is
                // started only if that step did not finish it.
                if (routine.MoveNext())
                    StartCoroutine(routine);
            }

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        var status = new FlowExecutionStatus();
        // Reused across passes and reset at the top of each pass, so a target set in an earlier
        // pass is never returned again.
        var relativeTarget = new RelativeTarget();

        // Limits the name prompt to one showing until the check below finds the name still empty;
        // then it is cleared so the next pass prompts again.
        bool askedPlayerName = false;

        while (true)
        {
            yield return status.SetReady();
            relativeTarget.Reset();

            if (!askedPlayerName && String.IsNullOrEmpty(ApplicationContextProxy.UserProfile.Username))
            {
                askedPlayerName = true;
                yield return
                    status.SetWait(
                        RunSubPresentation.Create(_playerNamePresentation).Run("PlayerNameState"));
            }

            // If the name is still empty after the prompt, the flow returns to the sibling path
            // "~ActivityLogState" and breaks.
            if (String.IsNullOrEmpty(ApplicationContextProxy.UserProfile.Username))
            {
                askedPlayerName = false;
                relativeTarget.SetPath(false, Presentation.StatesGuid, "..", "~ActivityLogState");
                yield return status.SetReturn(relativeTarget);
                yield return status.SetBreak();
            }
            else
            {

                // Stays null if Resolve never set _context or the list controller is missing; the
                // rate prompt is then skipped and ReloadAndKeepCurrentEvent keeps an empty id.
                EventEncounterController eventController = null;
                if (_context != null && _context.EventListController != null)
                {
                    eventController = _context.EventListController.EventEncounterController;
                }



                // The rate prompt is considered only when rewards are not animating.
                if (eventController != null && !eventController.AnimatingRewards)
                {
                    var forceShowPrompt = false;

                    if (ApplicationContextProxy.UserProfile.ShouldShowRateMe(forceShowPrompt))
                    {
                        Debug.Log("SHOW RATE ME");
                        // One frame passes before the prompt event is triggered.
                        yield return status.SetWaitFrame();
                        ApplicationContextProxy.MainMenuEventDispatcher.TriggerEvent(MainMenuEvents.RateMePrompt);
                    }
                }

                // Check for event gates
                var gateId = _eventGates.GetFirstGateIdAndReset();
                // -1 means no gate fired in this pass, so only ResetGates below runs.
                if (gateId != -1)
                {
                    switch ((GameEventEvent) gateId)
                    {

                        case GameEventEvent.Reload:
                            // Reloads this state with no data, so Resolve sets SelectedEvent to an
                            // empty string.
                            relativeTarget.SetPath(false, Presentation.StatesGuid, "..", "~EventState");
                            break;
                        case GameEventEvent.ReloadAndKeepCurrentEvent:
                        {
                            var gameEventId = string.Empty;
                            if (eventController != null)
                            {
                                // Passed as "SelectedEvent" to the reloaded state, where Resolve
                                // reads it back into the context.
                                gameEventId = eventController.SelectedGameEvent.Id;
                            }

                            relativeTarget.SetPath(false, Presentation.StatesGuid, "..", "~EventState")
                                .AddData("SelectedEvent", gameEventId);
                        }
                            break;

                        case GameEventEvent.Join:
                    {
                        // Found in the loaded scenes rather than through _context; without it or
                        // without EventToJoin, nothing happens.
                        var eventListController =
                            FindObjectOfType<EventListController>();
                            if (eventListController != null && eventListController.EventToJoin != null)
                            {
                                // Pay-to-join events ask for confirmation first. The currency maps
                                // "eliteCurrency" to Elite, "hardCurrency" to Hard and any other
                                // string to Soft, so "basicCurrency" shows as Soft.
                                if (eventListController.EventToJoin.PayToJoin)
                                {
                                    var confirmRun = RunSubPresentation.Create(_confirmationPopupPresentation)
                                           .AddParameter("Title", Localization.GetString("General_JoinConfirmation_Title"))
                                           .AddParameter("Desc", Localization.GetString("General_JoinConfirmation_Text"))
                                           .AddParameter("Cost", eventListController.EventToJoin.Cost)
                                           .AddParameter("Currency", eventListController.EventToJoin.CostCurrency == "eliteCurrency" ? CurrencyType.Elite : eventListController.EventToJoin.CostCurrency == "hardCurrency" ? CurrencyType.Hard : CurrencyType.Soft)
                                           .Run("ConfirmationPopupState");

                                    yield return status.SetWait(confirmRun);
                                    // Any result other than Confirm leaves the switch, so no join
                                    // request is made and EventToJoin is not cleared.
                                    if (_confirmationPopupPresentation.Presentation.ActiveTargetName !=
                                        ConfirmationPopupEvents.Confirm.ToString())
                                        break;
                                }

                                // The lambda reads EventToJoin only when the factory invokes it,
                                // and the field is cleared only after the join run ends.
                                var factory =
                                    ServiceRequestFactory.CreateFactory(
                                        () => EventService.JoinEvent(eventListController.EventToJoin.Id));

                                var joinRun =
                                    RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                                        .AddParameter("RequestFactory", factory)
                                        .AddParameter("Text", Localization.GetString("Service_Event_JoinEvent"))
                                        .AddParameter("AllowCancelOnError", true)
                                        .AddParameter("ShowWaitingPopup", true)
                                        .Run("GenericBackendServiceRequestState");

                                yield return status.SetWait(joinRun);

                                // Read as IServiceRequestStatus from run.Current once the join run
                                // has finished.
                                var serviceRequestStatusEvent =
                                    joinRun.Current.GetData<IServiceRequestStatus>("ServiceRequestStatus");

                                if (serviceRequestStatusEvent.State == ServiceRequestStatusState.Success)
                                {
                                    if (eventListController.EventToJoin.PayToJoin)
                                    {
                                        // The currency string decides which argument slot gets
                                        // Cost; an unmatched string tracks nothing.
                                        switch (eventListController.EventToJoin.CostCurrency)
                                        {
                                            case "softCurrency":
                                                SingletonBehaviour<MixpanelManager>.Instance.TrackPurchaseProduct(
                                                    eventListController.EventToJoin.MixpanelTracker,
                                                    eventListController.EventToJoin.Cost, 0, 0, 0, "PayToJoin");
                                                break;
                                            case "hardCurrency":
                                                SingletonBehaviour<MixpanelManager>.Instance.TrackPurchaseProduct(
                                                    eventListController.EventToJoin.MixpanelTracker, 0,
                                                    eventListController.EventToJoin.Cost, 0, 0, "PayToJoin");
                                                break;
                                            case "eliteCurrency":
                                                SingletonBehaviour<MixpanelManager>.Instance.TrackPurchaseProduct(
                                                    eventListController.EventToJoin.MixpanelTracker, 0, 0,
                                                    eventListController.EventToJoin.Cost, 0, "PayToJoin");
                                                break;
                                            case "basicCurrency":
                                                SingletonBehaviour<MixpanelManager>.Instance.TrackPurchaseProduct(
                                                    eventListController.EventToJoin.MixpanelTracker, 0, 0, 0,
                                                    eventListController.EventToJoin.Cost, "PayToJoin");
                                                break;
                                        }

                                    }
                                    // The list reload runs as a coroutine while the joined event
                                    // is shown at once; its tier opens only if it has tier
                                    // objectives.
                                    StartCoroutine(eventListController.LoadEventList(ApplicationContextProxy.UserProfile.AllEvents));
                                    eventListController.ShowEvent(eventListController.EventToJoin, false);

                                    var hasTierObjectives = eventListController.EventToJoin.HasTierObjectives();
                                    if (hasTierObjectives)
                                    {
                                        eventListController.OpenTier(eventListController.EventToJoin);
                                    }

                               
                                }

                                // Cleared after every confirmed join attempt, whether it succeeded
                                // or not.
                                eventListController.EventToJoin = null;
                            }
                        }
                            break;
                    }

                    // Only the two reload cases set a target; after a join the flow stays in this
                    // state.
                    if (relativeTarget.IsSet)
                        yield return status.SetReturn(relativeTarget);
                }

                // Runs on every pass where a name exists, whether or not a gate fired.
                _eventGates.ResetGates();
            }

            // Each pass ends with a restart, so the checks above run again on the next pass.
            yield return status.SetRestart();
        }
    }

    public override IEnumerator<FlowExecutionStatus> GainFocus()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            // Called on every entry, just before the break.
            _contextRepo.GetContext<EventContext>().OnFocusChanged(true);
            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> LoseFocus()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            _contextRepo.GetContext<EventContext>().OnFocusChanged(false);
            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();

            // Destroys the context root immediately instead of at the end of the frame.
            if (_context != null)
                DestroyImmediate(_context.Root);

            // The scene is unloaded only if it is valid and loaded, so Exit does not fail when
            // Preload never loaded it.
            var scene = SceneManager.GetSceneByName(SceneName);
            if (scene.IsValid() && scene.isLoaded)
            {
                status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
            }

            // The art cache is cleared first and then set up again.
            ArtManager.ClearCache();
            ArtManager.Initialize();
            yield return status.SetBreak();
        }
    }

    #endregion

}
