/*
 * Drives the post-battle result screen. Start snapshots each color's mastery tier index, the
 * selected planeswalker and the close gate. Update then re-derives the heal and restart buttons
 * every frame from hit points, login state, tutorial state and event rules. The
 * DoCompleteEncounter coroutine runs the end-of-battle sequence: it updates session and tutorial
 * state, works out completed objectives, and queues backend requests that it polls frame by frame.
 * It then plays the reward, mastered-card, progression and tier-up displays in turn before
 * enabling the buttons. The flags _isFlowCompleted and m_bCanCloseResult hold back the Escape key
 * and the menu button until that sequence ends, and the coroutine relies on the values Start
 * captured.
 */
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Events;
using PRIDEREN.Mission;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using PRIDEREN.View;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// MonoBehaviour whose fields live for one result screen and are shared by Update, the button
    /// handlers and the completion coroutine.
    /// </summary>
    public class ResultController : MonoBehaviour
    {
        #region Members

        [SerializeField] private ResultView _resultView;
        /// <summary>
        /// Handed to GameUtility.CheckDuplicates as the last step of DoCompleteEncounter.
        /// </summary>
        [SerializeField] private UGUIConvertDuplicatesView m_pDuplicatesView;

        /// <summary>
        /// Encounter result payload from the end-encounter request; it stays null until
        /// DoCompleteEncounter reads a response, and OnMenuButtonClicked takes NextEncounter from
        /// it.
        /// </summary>
        private EncounterResult _result;
        /// <summary>
        /// Becomes true only near the end of DoCompleteEncounter; until then Update ignores the
        /// Escape key.
        /// </summary>
        private bool _isFlowCompleted;

        /// <summary>
        /// End-encounter requests treat this error code as success through TreatErrorAsSuccess, and
        /// the failure branch of the flow skips its restart and story-mode fallback for it.
        /// </summary>
        private const int kEndEcounterClientTimeOutErrorCode = 409;

        // Low health prompt settings
        private bool _shownLowHealthPrompt;

        // Mastery tier settings
        private int _redTierIndexAtEncounterStart;
        /// <summary>
        /// Along with the red snapshot, these five tier indexes are read in Start, before any
        /// rewards land, and compared with the indexes after the encounter to decide which tier-up
        /// displays to play.
        /// </summary>
        private int _blueTierIndexAtEncounterStart;
        private int _greenTierIndexAtEncounterStart;
        private int _blackTierIndexAtEncounterStart;
        private int _whiteTierIndexAtEncounterStart;

        /// <summary>
        /// Gate for OnMenuButtonClicked. It starts as the encounter's SkipResultScreen value and
        /// turns true when the completion flow ends. After each menu action it is reloaded from
        /// whichever encounter is then current.
        /// </summary>
        private bool m_bCanCloseResult;

        /// <summary>
        /// Planeswalker selected for the encounter, captured in Start; Update polls its hit points
        /// each frame and both restart checks read its predicted hit points.
        /// </summary>
        private Planeswalker _planeswalker;

        #endregion

        #region Properties

        /// <summary>
        /// Every navigation in this class fires through this dispatcher, so it has to be assigned
        /// before a button is clicked or the completion flow reaches a TriggerEvent call.
        /// </summary>
        public GameMenuEventDispatcher GameMenuEventDispatcher { get; set; }
        public bool EncounterCompleted { get; set; }

        public ResultView ResultView
        {
            get
            {
                return _resultView;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Wires the menu, restart and shop buttons and takes the snapshots the completion flow
        /// compares against. The tier indexes must be read here, before rewards are granted, for a
        /// tier rise to be detectable later.
        /// </summary>
        private void Start()
        {
            _isFlowCompleted = false;
            EncounterCompleted = false;

            _resultView.MenuButton.onClick.AddListener(OnMenuButtonClicked);
            _resultView.RestartButton.onClick.AddListener(OnRestartButtonClicked);
            _resultView.ShopButton.onClick.AddListener(OnShopButtonClicked);

            _redTierIndexAtEncounterStart = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Red);
            _blueTierIndexAtEncounterStart = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Blue);
            _greenTierIndexAtEncounterStart = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Green);
            _blackTierIndexAtEncounterStart = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Black);
            _whiteTierIndexAtEncounterStart = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.White);

            _planeswalker = ApplicationContextProxy.Encounter.SelectedPlaneswalker;
            // When the encounter skips the result screen the menu button works at once; otherwise
            // it stays blocked until DoCompleteEncounter finishes.
            m_bCanCloseResult = ApplicationContextProxy.Encounter.SkipResultScreen;
        }

        /// <summary>
        /// Runs every frame. Later blocks can override button states set by earlier ones in the
        /// same frame, so the order of the checks decides the final visibility.
        /// </summary>
        private void Update()
        {
            // Escape acts only after the completion flow has finished, and not while a tutorial
            // popup is showing.
            if (Input.GetKeyDown(KeyCode.Escape) && _isFlowCompleted)
            {
                bool isShowingPopup = TutorialController.Instance != null && TutorialController.Instance.IsShowingPopup;
                if (!isShowingPopup)
                {
                    OnMenuButtonClicked();
                }
            }

            if (ApplicationContextProxy.UserProfile.IsLoggedIn())
            {
                // The heal button is toggled only when its state differs from the hit points. For
                // example, 80 of 100 shows it and 100 of 100 hides it; a value above the maximum
                // leaves it as it is.
                if (_planeswalker.CurrentHp < _planeswalker.MaxHp
                    && !_resultView.HealButton.gameObject.activeSelf)
                {
                    _resultView.HealButton.gameObject.SetActive(true);
                }
                else if (_planeswalker.CurrentHp == _planeswalker.MaxHp
                    && _resultView.HealButton.gameObject.activeSelf)
                {
                    _resultView.HealButton.gameObject.SetActive(false);
                }

                // Outside tutorials, or in a tutorial once the menu FTUE is done, restart is
                // offered only while predicted hit points after regeneration are nonzero.
                if (ApplicationContextProxy.Encounter == null ||
                    !ApplicationContextProxy.Encounter.IsTutorial ||
                    (ApplicationContextProxy.Encounter.IsTutorial && ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE))
                {
                    if (ApplicationContextProxy.Encounter.IsTutorial && ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE)
                    {
                        _resultView.HealButton.gameObject.SetActive(false);
                    }

                    // Regeneration is recalculated before PredictedCurrentHp is read on the next
                    // line.
                    _planeswalker.CalculateHpRegenerated();
                    _resultView.RestartButton.gameObject.SetActive(_planeswalker.PredictedCurrentHp != 0);
                }

                // Event encounters whose event disallows restarting hide the restart button,
                // overriding the hit-point rule above; tutorial encounters are exempt from this
                // rule.
                if (ApplicationContextProxy.Encounter != null && ApplicationContextProxy.Encounter.IsPartOfAnEvent && !ApplicationContextProxy.Encounter.GameEvent.AllowRestartBattle && !ApplicationContextProxy.Encounter.IsTutorial)
                {
                    _resultView.RestartButton.gameObject.SetActive(false);
                }

                // Encounters flagged DoNotConsiderPlaneswalker hide the heal button whatever the
                // hit points, and this check runs last among the logged-in rules.
                if (ApplicationContextProxy.Encounter != null && ApplicationContextProxy.Encounter.Data.DoNotConsiderPlaneswalker)
                {
                    _resultView.HealButton.gameObject.SetActive(false);
                }
            }
            else if (_resultView.HealButton.gameObject.activeSelf)
            {
                // When not logged in, a visible heal button is swapped for the restart button
                // outside tutorials, or in a tutorial once the trials tutorial is complete.
                if (ApplicationContextProxy.Encounter == null ||
                    !ApplicationContextProxy.Encounter.IsTutorial ||
                    (ApplicationContextProxy.Encounter.IsTutorial && ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials))
                {
                    _resultView.HealButton.gameObject.SetActive(false);
                    _resultView.RestartButton.gameObject.SetActive(true);
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Leaves the result screen, but does nothing while m_bCanCloseResult is false. Outside
        /// tutorials, or after the menu FTUE, it opens story mode. Otherwise it moves to the next
        /// encounter from _result if there is one, or else opens the activity log one frame later.
        /// </summary>
        public void OnMenuButtonClicked()
        {
            if (!m_bCanCloseResult)
            {
                if (ApplicationContextProxy.UserProfile.LogDebug)
                {
                    Debug.Log("[ResultController] Waiting for animations to finish");
                }

                return;
            }

            // True for any non-tutorial encounter, and for a tutorial encounter once the menu
            // tutorial is completed.
            bool completedMenuAndLastTutorial = !ApplicationContextProxy.Encounter.IsTutorial || (ApplicationContextProxy.Encounter.IsTutorial && ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE);

            if (completedMenuAndLastTutorial)
            {
                GameMenuEventDispatcher.TriggerEvent(GameMenuEvents.StoryMode);
            }else if (_result != null && _result.NextEncounter != null)
            {
                // The current encounter is replaced before the Next event fires, so that event's
                // handlers see the new encounter.
                ApplicationContextProxy.Encounter = _result.NextEncounter;
                GameMenuEventDispatcher.TriggerEvent(GameMenuEvents.Next);
            }else
            {
                // Activity-log navigation is deferred through GoToActivityLog rather than fired
                // directly.
                StartCoroutine(GoToActivityLog());
            }

            // Reads SkipResultScreen from the encounter now current, which is the next encounter
            // when one was just assigned above.
            m_bCanCloseResult = ApplicationContextProxy.Encounter.SkipResultScreen;
        }

        /// <summary>
        /// Waits a single frame before firing the activity log event.
        /// </summary>
        IEnumerator GoToActivityLog()
        {
            yield return null;
            GameMenuEventDispatcher.TriggerEvent(GameMenuEvents.ActivityLog);
        }

        /// <summary>
        /// Outside tutorials, the first restart with predicted hit points under half the maximum
        /// asks for confirmation instead of restarting. The prompt flag is never cleared here, so a
        /// second click restarts. Example: MaxHp 25 gives (int)(0.5f * 25) = 12, so 11 prompts and
        /// 12 restarts directly.
        /// </summary>
        public void OnRestartButtonClicked()
        {
            _planeswalker.CalculateHpRegenerated();

            if (!ApplicationContextProxy.Encounter.IsTutorial &&
                !_shownLowHealthPrompt && 
                _planeswalker.PredictedCurrentHp < (int)(0.5f * _planeswalker.MaxHp))
            {
                _shownLowHealthPrompt = true;
                GameMenuEventDispatcher.TriggerEvent(GameMenuEvents.ConfirmLowHealth);
            }
            else
            {
                GameMenuEventDispatcher.TriggerEvent(GameMenuEvents.Restart);
            }
        }

        public void OnShopButtonClicked()
        {
            GameMenuEventDispatcher.TriggerEvent(GameMenuEvents.UpgradeVault);
        }

        /// <summary>
        /// Opens the hard-currency store; Start adds no listener for it, so callers wire it up
        /// themselves.
        /// </summary>
        public void OnCurencyStoreButtonClicked()
        {
            GameMenuEventDispatcher.TriggerEvent(GameMenuEvents.HardCurrencyStore);
        }

        #endregion

        #region Encounter Completing Flow

        /// <summary>
        /// Coroutine run when a battle ends, where win is from the player's side. It yields while
        /// backend requests are pending and while each display plays, so the buttons stay disabled
        /// until every step is done. Some failure paths fire the application restart event and end
        /// the coroutine early.
        /// </summary>
        public IEnumerator DoCompleteEncounter(PlayerController playerController, PlayerController opponentController, bool win)
        {
            m_bCanCloseResult                       = ApplicationContextProxy.Encounter.SkipResultScreen;

            // With no current encounter, the first encounter of the first plane in the profile's
            // progression becomes the current one.
            if (ApplicationContextProxy.Encounter == null)
            {
                ApplicationContextProxy.Encounter   = ApplicationContextProxy.UserProfile.Progression.GetPlanes()[0].GetEncounters()[0];
            }

            Planeswalker playerWalker = _planeswalker;

            if (!ApplicationContextProxy.Encounter.Data.DoNotConsiderPlaneswalker)
            {
                // Only encounters that count the planeswalker reset its damage-taken timestamp.
                playerWalker.ResetDamageTakenTimestamp();
            }

            // Non-tutorial branch: it grows the session win streak on a win and resets it to 0 on
            // a loss. It also records whether this fight was won, moves the account's current
            // series or plane, and reports the planeswalker achievement.
            if (!ApplicationContextProxy.Encounter.IsTutorial)
            {
                if (win)
                {
                    ApplicationContextProxy.UserProfile.WinStreakThisSession++;
                }
                else
                {
                    ApplicationContextProxy.UserProfile.WinStreakThisSession = 0;
                }

                ApplicationContextProxy.UserProfile.HasWinAFightThisSession = win;

                // Encounters that unlock planes move the account to this plane's series and clear
                // the current plane; without unlocks, a forced redirect only clears the plane.
                if (ApplicationContextProxy.Encounter.Data.PlaneUnlocks != null && ApplicationContextProxy.Encounter.Data.PlaneUnlocks.Count > 0)
                {
                    ApplicationContextProxy.ServiceLocator.Get<IAccountService>().SetCurrentSeries((int)ApplicationContextProxy.Encounter.Plane.PlaneSeries);
                    ApplicationContextProxy.ServiceLocator.Get<IAccountService>().SetCurrentPlane(string.Empty);
                }
                else if (ApplicationContextProxy.Encounter.Data.ForceRedirectToPlaneSelection)
                {
                    ApplicationContextProxy.ServiceLocator.Get<IAccountService>().SetCurrentPlane(string.Empty);
                }

                if (!ApplicationContextProxy.Encounter.Data.DoNotConsiderPlaneswalker)
                {
                    string achievementId = GameServicesManager.Instance.GetPlaneswalkerAchievementId(playerWalker.StaticId);
                    // Reports progress 100 on the achievement id looked up for the player's
                    // planeswalker.
                    GameServicesManager.Instance.AchievementProgess(achievementId, 100);
                }

                ApplicationContextProxy.IsVictorious = win;
            }else
            {
                // Tutorial branch. Before the trials tutorial is done, the planeswalker gains life
                // by int.MaxValue. The shop is hidden, and a win also hides restart. A loss counts
                // a tutorial failure and, before the trials tutorial is done, hides the menu
                // button as well.
                if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials)
                {
                    playerWalker.GainLife(int.MaxValue);
                }

                _resultView.ShopButton.gameObject.SetActive(false);

                if (win)
                {
                    _resultView.RestartButton.gameObject.SetActive(false);
                }
                else
                {
                    ApplicationContextProxy.UserProfile.Tutorials.TutorialFailureCount++;

                    if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials)
                    {
                        _resultView.MenuButton.gameObject.SetActive(false);
                    }
                }
            }

            // Stays empty on a loss, so the end-encounter request then reports no completed
            // objectives.
            List<EncounterObjective> completedObjectives = new List<EncounterObjective>();

            BackendServiceRequestRepo repo = ApplicationContextProxy.BackendServiceRequestRepo;

            // Captured before GetCompleteObjectives rewrites PlaneswalkerColors, so
            // CreateObjectives later receives the colors as they were before this battle.
            string previousEncounterColors = ApplicationContextProxy.Encounter.PlaneswalkerColors;
            if (win)
            {
                // A win in an encounter that completes tutorials marks them locally, then saves
                // the tutorial state to the backend and waits for it; that request cannot be
                // cancelled on error.
                if (ApplicationContextProxy.Encounter.Data.TutorialCompletes != null && ApplicationContextProxy.Encounter.Data.TutorialCompletes.Count > 0)
                {
                    TutorialController.Instance.CompleteTutorials(ApplicationContextProxy.Encounter.Data.TutorialCompletes, true);


                    IServiceRequestFactory factoryCompleteTut   = ServiceRequestFactory.CreateFactory(ProfileService.SetTutorial);
                    int requestIdTutorial                       = repo.QueueBackendServiceRequest(Localization.GetString("Service_Profile_SetTutorial"), factoryCompleteTut, new BackendServiceRequestSettings(true, false) { AllowCancelOnError = false, ShowWaitingPopup = true });

                    // Polls once per frame until the repo reports the request finished; this loop
                    // has no timeout of its own.
                    while (!repo.IsBackendServiceRequestCompleted(requestIdTutorial))
                    {
                        yield return null;
                    }

                    if (repo.IsBackendServiceRequestSuccessful(requestIdTutorial))
                    {
                        ApplicationContextProxy.ServiceLocator.Get<IAccountService>().SetCurrentSeries((int)ApplicationContextProxy.Encounter.Plane.PlaneSeries);
                        ApplicationContextProxy.ServiceLocator.Get<IAccountService>().SetCurrentPlane(string.Empty);
                    }
                    else
                    {
                        int iError = repo.GetBackendServiceRequestErrorCode(requestIdTutorial);
                        // On error code 401 the local tutorial completion is reverted, the profile
                        // is flagged invalid and the restart event fires. The coroutine stops
                        // before anything is shown; any other error falls through and the flow
                        // continues.
                        if (iError == 401)
                        {
                            TutorialController.Instance.CompleteTutorials(ApplicationContextProxy.Encounter.Data.TutorialCompletes, false);

                            ApplicationContextProxy.UserProfile.ValidInfo = false;

                            ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.OnRestart);

                            playerWalker.AlternateFormActive = false;

                            yield break;
                        }
                    }
                }

                // Evaluates and completes the encounter objectives; as side effects this raises
                // the encounter's CompletedCount and rewrites its PlaneswalkerColors.
                completedObjectives = GetCompleteObjectives(playerController, ApplicationContextProxy.Encounter);

                foreach (EncounterObjective objective in completedObjectives)
                {
                    string encounterResult = string.Empty;
                    // Only WinWithPWColors objectives are tracked with the result text
                    // "Completed"; every other type sends an empty string.
                    switch (objective.ObjectiveType)
                    {
                        case ObjectiveType.WinWithPWColors:
                            encounterResult = "Completed";
                            break;
                        default:
                            encounterResult = string.Empty;
                            break;
                    }

                    MixpanelManager.Instance.TrackCompleteObjective(ApplicationContextProxy.Encounter, objective, encounterResult);

                }
                // Quick-battle events add their own objectives, checked locally by
                // GetEventObjective and sent with the encounter's completed ones.
                if (ApplicationContextProxy.Encounter.GameEvent != null && ApplicationContextProxy.Encounter.GameEvent.IsQuickBattle())
                {
                    completedObjectives.AddRange(GetEventObjective(ApplicationContextProxy.Encounter.GameEvent));
                }
            }
            else
            {
                // On a loss the account's current plane is set to this encounter's plane, when it
                // has one.
                if (ApplicationContextProxy.Encounter.Plane != null)
                {
                    ApplicationContextProxy.ServiceLocator.Get<IAccountService>().SetCurrentPlane(ApplicationContextProxy.Encounter.Plane.Id);
                }
            }

            // The view is shown unless the encounter skips the result screen, and its buttons stay
            // disabled until the end of the flow.
            _resultView.Show(!ApplicationContextProxy.Encounter.SkipResultScreen, playerController);
            _resultView.SetButtonsEnabled(false);
            _resultView.OnProfileUpdate();
            _resultView.UpdatePotionCount();



            int iEndEncounterRequestId;
            // Event encounters send the player's combat-log stats, filled with the win flag and
            // round count, to the event service. Other encounters send the encounter, planeswalker
            // and completed objectives. Both requests may be cancelled on error and treat
            // kEndEcounterClientTimeOutErrorCode as success.
            if (ApplicationContextProxy.Encounter != null && ApplicationContextProxy.Encounter.IsPartOfAnEvent )
            {
                GameStats playerGameStat        = CombatLog.Instance.CurrentGameStatByPlayer[playerController.Player];
                playerGameStat.Win              = win;
                playerGameStat.XRound           = CombatLog.Instance.RoundsCount;

                // The lambda reads ApplicationContextProxy.Encounter when it is invoked, not when
                // the factory is created.
                IServiceRequestFactory factory  = ServiceRequestFactory.CreateFactory(() => EventService.EndEventEncounter(playerGameStat, ApplicationContextProxy.Encounter.DoNotConsiderPlaneswalker));
                iEndEncounterRequestId          = repo.QueueBackendServiceRequest(Localization.GetString("Service_Game_EndEventEncounter"), factory, new BackendServiceRequestSettings(true, false) { AllowCancelOnError = true, ShowWaitingPopup = true, TreatErrorAsSuccess = kEndEcounterClientTimeOutErrorCode });
            }
            else
            {
                IServiceRequestFactory factory  = ServiceRequestFactory.CreateFactory(() => GameService.EndEncounter(ApplicationContextProxy.Encounter, _planeswalker, completedObjectives, win));
                iEndEncounterRequestId          = repo.QueueBackendServiceRequest(Localization.GetString("Service_Game_EndEncounter"), factory, new BackendServiceRequestSettings(true, false) { AllowCancelOnError = true, ShowWaitingPopup = true, TreatErrorAsSuccess = kEndEcounterClientTimeOutErrorCode });
            }

            // Like the tutorial save above, this waits frame by frame until the end-encounter
            // request completes.
            while (!repo.IsBackendServiceRequestCompleted(iEndEncounterRequestId))
            {
                yield return null;
            }

            // On success, the reward logs from the end-battle payload decide whether a profile
            // segment update is needed. If one is, that request is queued and awaited, and its
            // outcome is not checked.
            if (repo.IsBackendServiceRequestSuccessful(iEndEncounterRequestId))
            {
                List<ObjectiveRewardLog> lRewards = null;
                if (lRewards == null)
                {
                    ServiceResponseEndBattle endBattleResponse = repo.GetBackendServiceRequestPayload<ServiceResponseEndBattle>(iEndEncounterRequestId);
                    if (endBattleResponse != null)
                    {
                        lRewards = endBattleResponse.Context.ObjectiveRewardLogList;
                    }
                }

                if (lRewards != null)
                {
                    bool bRequireUpdateSegment = GameUtility.IsRewardSegmentUpdateRequired(lRewards);
                    if (bRequireUpdateSegment)
                    {
                        IServiceRequestFactory factorySegment   = ServiceRequestFactory.CreateFactory(ProfileService.UpdateProfileSegment);
                        int iSegmentRequestId                   = repo.QueueBackendServiceRequest(Localization.GetString("Service_Game_EndEncounter"), factorySegment, new BackendServiceRequestSettings(true, false) { AllowCancelOnError = true, ShowWaitingPopup = true });

                        while (!repo.IsBackendServiceRequestCompleted(iSegmentRequestId))
                        {
                            yield return null;
                        }
                    }
                }
            }
            else
            {
                // For any failure other than that error code: before the trials tutorial is done,
                // the restart event fires and the coroutine ends. Otherwise story mode opens and
                // the coroutine keeps yielding every frame, never reaching the result displays.
                if (repo.GetBackendServiceRequestErrorCode(iEndEncounterRequestId) != kEndEcounterClientTimeOutErrorCode)
                {
                    if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials)
                    {
                        #region open tutorial save fix

                        // If we are on the NotSaved tutorial state, it may mean that an old save will then override the other one.
                        // The best way to handle this is by restarting the game and using NotSaved as the flag to know which tutorial
                        // is about to start.
                        ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.OnRestart);

                        #endregion

                        playerWalker.AlternateFormActive = false;

                        yield break;
                    }

                    GameMenuEventDispatcher.TriggerEvent(GameMenuEvents.StoryMode);

                    while (true)
                    {
                        yield return null;
                    }
                }
            }
            // Reached after a success, or after a failure carrying
            // kEndEcounterClientTimeOutErrorCode, which the request settings count as success.
            SingletonBehaviour<LocalNotificationManager>.Instance.RecalculateEventsTimer();

            // The same request's payload is read as two types; either may be null, and later steps
            // fall back from one to the other.
            ServiceResponseEndBattle backendResult  = repo.GetBackendServiceRequestPayload<ServiceResponseEndBattle>(iEndEncounterRequestId);
            _result                                 = repo.GetBackendServiceRequestPayload<EncounterResult>(iEndEncounterRequestId);

            // If the guild points had already reached the event's maximum, show the event ended popup
            if (backendResult != null && backendResult.Context.ExtendedUserEvent.TotalGuildScore > 0 )
            {
                // Sums GuildEventScore amounts over every reward log of every objective, for
                // example entries of 30 and 20 give 50.
                int guildPointsGained = 0;
                foreach (ObjectiveRewardLog o in backendResult.Context.ObjectiveRewardLogList)
                {
                    foreach (RewardLog rewardLog in o.RewardLogList)
                    {
                        if (rewardLog.RewardType == RewardType.GuildEventScore)
                        {
                            guildPointsGained += rewardLog.Amount;
                        }
                    }
                }

                // Backend sends the updated score, so the earned guild score is subtracted to get the previous one
                if (backendResult.Context.ExtendedUserEvent.TotalGuildScore - guildPointsGained >= ApplicationContextProxy.Encounter.GameEvent.MaxGuildPoint)
                {
                    // The previous total is the new total minus the points gained. Example: new
                    // total 1050, gained 50 and maximum 1000 give a previous total of 1000, which
                    // is at the maximum, so the event-ended popup fires.
                    GameMenuEventDispatcher.TriggerEvent(GameMenuEvents.EventEndedPopup);
                }
            }


            // The view lists the encounter's objectives, plus the event's for quick-battle events,
            // and uses completedObjectives to mark which were met.
            List<EncounterObjective> allObjective = ApplicationContextProxy.Encounter.GetObjectives();
            if (ApplicationContextProxy.Encounter.GameEvent != null && ApplicationContextProxy.Encounter.GameEvent.IsQuickBattle())
            {
                allObjective.AddRange(ApplicationContextProxy.Encounter.GameEvent.Objectives);
            }

            _resultView.CreateObjectives(allObjective, completedObjectives, previousEncounterColors);

            // Analytics record of the battle, including both sides' planeswalkers and decks, the
            // round count, and the player's extra swaps, mana gained and fetched cards from the
            // combat log.
            MixpanelManager.Instance.TrackEndGame(
                 win ? MixpanelManager.BattleResult.Won : MixpanelManager.BattleResult.Lost,
                 playerController.Player.Planeswalker,
                 playerController.Player.BaseDeck,
                 opponentController.Player.Planeswalker,
                 opponentController.Player.BaseDeck,
                 CombatLog.Instance.RoundsCount,
                 _result,
                 CombatLog.Instance.CurrentGameStatByPlayer[playerController.Player].ExtraSwap,
                 CombatLog.Instance.CurrentGameStatByPlayer[playerController.Player].ManaGain,
                 ApplicationContextProxy.Encounter,
                 CombatLog.Instance.CurrentGameStatByPlayer[playerController.Player].FetchedCards
             );


            // The reward animation plays on a win, or on a loss whose payload still carries reward
            // logs.
            if (win || (backendResult != null && backendResult.Context.ObjectiveRewardLogList != null && backendResult.Context.ObjectiveRewardLogList.Count > 0))
            {
                yield return StartCoroutine(_resultView.DoAnimateResult(backendResult != null ? backendResult.Context.ObjectiveRewardLogList : null));
            }

            // Rewards configured for a loss play after that, only on a loss.
            if (!win && ApplicationContextProxy.Encounter.RewardsOnLost.Count > 0)
            {
                yield return StartCoroutine(_resultView.DoGainRewardOnLost(ApplicationContextProxy.Encounter.RewardsOnLost));
            }

            yield return StartCoroutine(TutorialController.Instance.OnObjectivesRewardsCompletedTutorialEvent());

            // Check if player has mastered cards
            List<int> masteredCardsIds                  = new List<int>();
            // Mastered card ids come from _result, but a non-empty list in the end-battle payload
            // takes precedence; with neither the list stays empty.
            if (_result != null 
                && _result.MasteredCardIds != null 
                && _result.MasteredCardIds.Count > 0)
            {
                masteredCardsIds                        = _result.MasteredCardIds;
            }
                
            if (backendResult != null 
            && backendResult.MasteredCardIds != null
            && backendResult.MasteredCardIds.Count > 0)
            {
                masteredCardsIds                        = backendResult.MasteredCardIds;
            }

            PlayerProgressParameters pPlayerProgressParameters          = null;
            // Progression data comes from _result if present, else it is built from the payload's
            // XP changes and inventory. With neither, the progression panel is skipped.
            if (_result != null && _result.PlayerProgressParameters != null)
            {
                pPlayerProgressParameters                               = _result.PlayerProgressParameters;
            }
            else if (backendResult != null)
            {
                pPlayerProgressParameters                               = GameService.CreatePlayerProgressParameters(backendResult.XpChanges, backendResult.Context.Inventory);
            }

            if (pPlayerProgressParameters != null)
            {
                // The parameters are placed on the dispatcher before the event fires, for its
                // handler to read, and the flow then waits for the panel to close.
                ApplicationContextProxy.ApplicationEventDispatcher.ParameterObject = pPlayerProgressParameters;
                ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.ShowPlayerProgression);

                // Wait until the panel is closed
                yield return new WaitForPlayerProgress();
            }

            bool bShowMasterCards = false;
            // The ui_show_mastered_cards configuration value, read with true as its second
            // argument, switches the mastered-card display.
            bShowMasterCards = GameUtility.GetConfigurationValueBool("ui_show_mastered_cards", true);

            if (bShowMasterCards 
                && masteredCardsIds.Count > 0)
            {
                List<CollectionCard> newlyMasteredCards                 = new List<CollectionCard>();
                List<CollectionCard> playerCards                        = ApplicationContextProxy.UserProfile.Collection.OwnedCards;
                foreach(CollectionCard card in playerCards)
                {
                    // CollectionId is stored as a string and parsed to match the numeric ids;
                    // int.Parse throws for a value that is not an integer.
                    int iCollectionId                                   = int.Parse(card.CollectionId);
                    if (masteredCardsIds.Contains(iCollectionId))
                    {
                        newlyMasteredCards.Add(card);
                    }
                }

                yield return StartCoroutine(_resultView.DoShowMasteredCard(newlyMasteredCards));
            }

            // Show tier up for any colors
            int redTierAtEncounterEnd = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Red);
            // Each color's tier index at the end is compared with its snapshot from Start. A rise
            // sets TierUpController's static color and the starting index, then waits for the
            // tier-up display. Colors run red, blue, green, black, white, so several tier-ups play
            // one after another.
            if (redTierAtEncounterEnd > _redTierIndexAtEncounterStart)
            {
                TierUpController.TierColor = ManaColor.Red;
                TierUpController.TierIndex = _redTierIndexAtEncounterStart;

                yield return StartCoroutine(_resultView.DoShowTierUp());
            }

            // The same check for blue; because TierUpController's fields are static, each display
            // must finish before the next color overwrites them.
            int blueTierAtEncounterEnd = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Blue);
            if (blueTierAtEncounterEnd > _blueTierIndexAtEncounterStart)
            {
                TierUpController.TierColor = ManaColor.Blue;
                TierUpController.TierIndex = _blueTierIndexAtEncounterStart;

                yield return StartCoroutine(_resultView.DoShowTierUp());
            }

            int greenTierAtEncounterEnd = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Green);
            if (greenTierAtEncounterEnd > _greenTierIndexAtEncounterStart)
            {
                TierUpController.TierColor = ManaColor.Green;
                TierUpController.TierIndex = _greenTierIndexAtEncounterStart;

                yield return StartCoroutine(_resultView.DoShowTierUp());
            }

            int blackTierAtEncounterEnd = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.Black);
            if (blackTierAtEncounterEnd > _blackTierIndexAtEncounterStart)
            {
                TierUpController.TierColor = ManaColor.Black;
                TierUpController.TierIndex = _blackTierIndexAtEncounterStart;

                yield return StartCoroutine(_resultView.DoShowTierUp());
            }

            int whiteTierAtEncounterEnd = ApplicationContextProxy.UserProfile.GetColorMasteryTierIndex(ManaColor.White);
            if (whiteTierAtEncounterEnd > _whiteTierIndexAtEncounterStart)
            {
                TierUpController.TierColor = ManaColor.White;
                TierUpController.TierIndex = _whiteTierIndexAtEncounterStart;

                yield return StartCoroutine(_resultView.DoShowTierUp());
            }

            // The flow is complete: buttons are enabled, Escape is handled in Update and the menu
            // button is unblocked.
            _resultView.SetButtonsEnabled(true);
            _isFlowCompleted = true;

            EffectController.CanShowEffectHelpPopup = true;

            m_bCanCloseResult                       = true;
            // Encounters that skip the result screen leave at once: a win goes through the menu
            // action, a loss through restart, which may still show the low-health prompt.
            if (ApplicationContextProxy.Encounter.SkipResultScreen)
            {
                if (win)
                {
                    OnMenuButtonClicked();
                }
                else
                {
                    OnRestartButtonClicked();
                }
            }

            // The alternate form is cleared here, as on the restart exits earlier in the flow.
            playerWalker.AlternateFormActive            = false;

            // We need to check duplicate cards and show a popup for the player to convert those
            GameUtility.CheckDuplicates(m_pDuplicatesView);

            // The scene's EventSystem is deactivated and reactivated after all the displays;
            // nothing happens if none is found.
            EventSystem pEventSystem = FindObjectOfType<EventSystem>();
            if (pEventSystem != null)
            {
                pEventSystem.gameObject.SetActive(false);
                pEventSystem.gameObject.SetActive(true);
            }
        }

        #endregion

        #region Objective Completion

        /// <summary>
        /// Checks each unlocked objective against the mission runner. An objective counts when
        /// every non-null condition passes, and a condition whose type the runner lacks counts as
        /// failed. An objective with no non-null conditions counts as complete. Each condition's
        /// outcome is written to the player's GameStats.Progress under its id, replacing an earlier
        /// value. With no mission runner an empty list is returned, though CompletedCount and the
        /// colors are still updated.
        /// </summary>
        private List<EncounterObjective> GetCompleteObjectives(PlayerController playerController, Encounter encounter)
        {
            List<EncounterObjective> objectives             = encounter.GetObjectives();
            var results                                     = new List<EncounterObjective>();

            encounter.CompletedCount                       += 1;

            MixpanelManager.Instance.TrackColorChallengeWithColor(encounter.PlaneswalkerColors, playerController.Player.Mana.Colors);
            // The merge combines the old colors with the player's mana colors, and the analytics
            // call before it sees the unmerged value.
            encounter.PlaneswalkerColors                    = ManaUtilities.ManaColorsToString(encounter.PlaneswalkerColors, playerController.Player.Mana.Colors);

            MissionRunner         pMissionRunner            = ApplicationContextProxy.Missions;
            if (pMissionRunner != null)
            {
                foreach (EncounterObjective objective in objectives)
                {
                    if (objective.IsUnlocked())
                    {
                        bool missionComplete            = true;
                        GameStats playerGameStat        = CombatLog.Instance.CurrentGameStatByPlayer[playerController.Player];

                        for (int iconditionIndex = 0; iconditionIndex < objective.Conditions.Count; iconditionIndex++)
                        {
                            ObjectiveCondition condition    = objective.Conditions[iconditionIndex];

                            if (condition != null)
                            {
                                bool objectiveComplete      = false;

                                if (pMissionRunner.HasObjective(condition.ObjectiveType))
                                {
                                    objectiveComplete       = pMissionRunner.IsComplete(playerGameStat, playerController, encounter, condition);
                                }

                                if (playerGameStat.Progress == null)
                                {
                                    playerGameStat.Progress = new Dictionary<string, bool>();
                                }

                                // adding goal to playerGameStat
                                if (!playerGameStat.Progress.ContainsKey(condition.Id))
                                {
                                    playerGameStat.Progress.Add(condition.Id, objectiveComplete);
                                }
                                else
                                {
                                    playerGameStat.Progress[condition.Id]   = objectiveComplete;
                                }

                                missionComplete            &= objectiveComplete;
                            }
                        }
                         
                        if (missionComplete) 
                        {
                            results.Add(objective);
                            // Repeated records whether the objective was already completed before
                            // this call to Complete.
                            objective.Repeated                              = objective.Completed;
                            objective.Complete();
                        }
                    }
                }
            }

            return results;
        }

        //Same functionality as guild, but we dont want to save info in the backend
        private IEnumerable<EncounterObjective> GetEventObjective(GameEvent gameEvent)
        {
            // success is never changed, so in the modulo branch it leaves missionComplete as it
            // was.
            bool success                    = true;
            var results                     = new List<EncounterObjective>();

                        foreach (EncounterObjective objective in gameEvent.Objectives)
                        {
                            bool missionComplete = true;
                            for (int i = 0; i < objective.Conditions.Count; i++)
                            {
                                ObjectiveCondition condition = objective.Conditions[i];
                                ObjectiveType  type = condition.ObjectiveType;
                                switch (type)
                                {
                                    case ObjectiveType.WinXGame:
                                        // Repeatable exact-count objectives fire on every
                                        // multiple: with Value 3 they complete on the 3rd, 6th and
                                        // 9th wins, since (Win + 1) % 3 == 0.
                                        if (condition.Value.ComparisonType == ComparisonType.Equal && !string.IsNullOrEmpty(objective.RepeatableRewardRef))
                                        {
                                            if ((gameEvent.Win + 1) % condition.Value.Value == 0)
                                                missionComplete &= success;
                                            else
                                                missionComplete = false;
                                        }
                                        else
                                        {
                                            // Other WinXGame conditions apply the condition's own
                                            // comparison to Win + 1.
                                            missionComplete &= condition.Value.Check(gameEvent.Win + 1);
                                        }
                                        break;

                                    default:
                                        Debug.LogError("Unknown objective type : " + condition.ObjectiveType.ToString());
                                        missionComplete = false;
                                        break;
                                }
                            }
                            // points mission complete
                            if (missionComplete)
                            {
                                // Repeated is true when the event already lists this objective
                                // among its completed ones.
                                objective.Repeated = gameEvent.CompletedObjectives.Contains(objective);
                                objective.Complete();
                                results.Add(objective);
                            }
                        }

            return results;
        }
        #endregion
    }
}
