/*
 * Maps the Android back key to the right close or back action for whatever screen is showing. Each
 * frame it checks Escape, and a tutorial popup swallows the key. An open generic popup is handled
 * first, through its back button or its first button event; otherwise the game chat gets the first
 * chance. If chat does not take the key, the current presentation state name picks a case. A case
 * usually closes an open main menu first, then a filter or sub-view, and finally hands the
 * screen's component to ProcessBackButton. That helper presses the BackInputButton registered
 * under the component's root transform and, unless told not to, falls back to sending the player
 * to the activity log.
 */
using Lorrorio.Core;
using Lorrorio.UI;
using PRIDEREN.Events;
using PRIDEREN.Service;
using PRIDEREN.View;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.Controller
{
    public class AndroidInputController : MonoBehaviour
    {
        /// <summary>
        /// Dispatcher used both for the ActivityLog fallback and for MainMenuEvents.Exit from the
        /// activity log screen.
        /// </summary>
        [SerializeField] private MainMenuEventDispatcher _eventDispatcher;
        /// <summary>
        /// Cached chat transform, filled lazily by GetGameChatContext once a GameChatContext
        /// exists.
        /// </summary>
        private Transform m_tGameChatContext = null;
        [SerializeField] private GenericStateEventDispatcher _genericEventDispatcher;
        [SerializeField] private GenericStateEventDispatcher _leaderboardEventDispatcher;
        [SerializeField] private GenericPopupEventDispatcher _popupEventDisptacher;
        [SerializeField] private ProgressionEventDispatcher _progressionEventDispatcher;
        [SerializeField] private RewardEventDispatcher _rewardEventDispatcher;
        [SerializeField] private LoginMenuEventDispatcher _loginEventDispatcher;

        void Update()
        {
            ProcessBackInput();
        }

        private void ProcessBackInput()
        {
            // GetKeyDown is true only on the frame the key goes down, so each press is handled
            // once.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // While a tutorial popup is shown the key is ignored entirely; it is not passed to
                // popups or chat.
                if (TutorialController.IsShowingTutorialPopup)
                {
                    return;
                }


                string currentPopupState = ApplicationContextProxy.GenericPopupPresentation.Presentation.GetCurrentStateName();
                // An empty popup state name means no generic popup is open, so the key goes to
                // chat or the current screen; otherwise the popup branch at the end handles it.
                if (string.IsNullOrEmpty(currentPopupState))
                {
                    bool bDone = false;

                    //first check for chat
                    if (GetGameChatContext() != null)
                    {
                        // Chat takes the key only if a BackInputButton under the chat root is
                        // found interactable and clicked.
                        bDone = BackInputButton.ExecuteButtonBack(GetGameChatContext());
                    }

                    if (!bDone)
                    {
                        // Read only after chat declined the key; the main presentation's state
                        // name decides the screen-specific handling.
                        string currentState = ApplicationContextProxy.PresentationHostComponent.Presentation.GetCurrentStateName();

                        // May be null. The cases below check it before calling IsMainMenuOpen
                        // on it.
                        UGUIMainMenuView mainMenu = FindObjectOfType<UGUIMainMenuView>();

                        Debug.Log("currentScreen = " + currentState);
                        // Cases match presentation state names as plain strings; a state with no
                        // case only logs.
                        switch (currentState)
                        {
                            case "StoryModeState":
                                PlaneswalkerSelectionController psc = FindObjectOfType<PlaneswalkerSelectionController>();
                                PlaneSelectionController planeSelectionController = FindObjectOfType<PlaneSelectionController>();
                                // While the menu FTUE is unfinished but CompletedNissaTrials is
                                // set, the key does nothing on this screen. The same guard appears
                                // on the upgrade vault, inventory, settings and activity log
                                // screens.
                                if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE &&
                                     ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials) {
                                    // disabling the android back button while in these tuto because these tuto does not belong to the ativity hub flow
                                }
                                else if (mainMenu != null && mainMenu.IsMainMenuOpen())
                                {
                                    mainMenu.CloseMainMenu();
                                }
                                else if (psc != null && psc.PlaneswalkerSelectionView.isActiveAndEnabled)
                                {
                                    psc.PlaneswalkerSelectionView.HidePlaneswalkerList();
                                }
                                else if (!string.IsNullOrEmpty(ApplicationContextProxy.ServiceLocator.Get<IAccountService>().GetCurrentPlane()))
                                {
                                    // Reached only when a current plane is set, and this branch
                                    // needs a PlaneSelectionController in the scene.
                                    planeSelectionController.OnExitClick();
                                }
                                else
                                {
                                    // With no plane set, back runs through the planeswalker
                                    // selection root and falls back to the activity log.
                                    ProcessBackButton(psc);
                                }
                                break;

                            case "PlaneswalkerDeckState":
                                if (mainMenu != null && mainMenu.IsMainMenuOpen())
                                {
                                    mainMenu.CloseMainMenu();
                                }
                                else
                                {
                                    PlaneswalkerDeckContext pdc = FindObjectOfType<PlaneswalkerDeckContext>();

                                    bDone = false;
                                    // An open filter panel takes the key: its toggle is switched
                                    // off if it is on, and the key counts as handled even if the
                                    // toggle was already off.
                                    if (pdc != null)
                                    {
                                        PwDeckFilterController filterController = pdc.PlaneswalkerDeckController.FilterController;
                                        Toggle showFilterToggle = filterController.View.ShowFiltersToggle;
                                        if (showFilterToggle != null && filterController.IsOpened)
                                        {
                                            if (showFilterToggle.isOn)
                                            {
                                                showFilterToggle.isOn = false;
                                            }
                                            bDone = true;
                                        }
                                    }

                                    if (!bDone)
                                    {
                                        // With no open filter, back goes to the deck context's
                                        // root button or to the activity log fallback.
                                        ProcessBackButton(pdc);
                                    }
                                }
                                break;

                            case "UpgradeVaultState":
                                // bc is used without a null check, so this state needs a
                                // BoosterController in the scene; the key is ignored while a box
                                // is opening.
                                BoosterController bc = FindObjectOfType<BoosterController>();
                                if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE &&
                                    ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials) {
                                    // disabling the android back button while in these tuto because these tuto does not belong to the ativity hub flow
                                }
                                else if (mainMenu != null && mainMenu.IsMainMenuOpen())
                                {
                                    mainMenu.CloseMainMenu();
                                }
                                else
                                {
                                    if (bc.IsOpeningBox == false)
                                    {
                                        ProcessBackButton(bc);
                                    } else {
                                        // wait for open to finish!
                                    }
                                }
                                break;

                            case "InventoryState":                                
                            case "SettingsState":
                                if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE &&
                                    ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials) {
                                    // disabling the android back button while in these tuto because these tuto does not belong to the ativity hub flow
                                }
                                else if (mainMenu != null && mainMenu.IsMainMenuOpen())
                                {
                                    mainMenu.CloseMainMenu();
                                }
                                else
                                {
                                    // Inventory and settings do no back button lookup and always
                                    // return to the activity log.
                                    _eventDispatcher.TriggerEvent(MainMenuEvents.ActivityLog);
                                }
                                break;

                            case "StoreState":
                            case "StarterPackState":
                            case "PotionPopupState":
                            case "QuickBattleRewardState": 
                                // These four states share the generic dispatcher's Close event;
                                // the leaderboard sends the same event through its own dispatcher.
                                _genericEventDispatcher.TriggerEvent(GenericStateEvents.Close);
                                break;

                            case "LeaderboardState":
                                _leaderboardEventDispatcher.TriggerEvent(GenericStateEvents.Close);
                                break;

                            case "LevelUpState":
                                _progressionEventDispatcher.TriggerEvent(ProgressionEvents.UserFinishedView);
                                break;

                            case "RewardState":
                                _rewardEventDispatcher.TriggerEvent(RewardEvent.Next);
                                break;

                            case "ActivityLogState":
                                if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedMenuTutorialFTUE &&
                                    ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials) {
                                    // disabling the android back button while in these tuto because these tuto does not belong to the ativity hub flow
                                }
                                else if (mainMenu != null && mainMenu.IsMainMenuOpen())
                                {
                                    mainMenu.CloseMainMenu();
                                }
                                else
                                {
                                    ActivityLogContext alc = FindObjectOfType<ActivityLogContext>();
                                    // The activity log fallback is turned off here. When no back
                                    // button on the context's root handles the key, Exit is sent
                                    // instead.
                                    if (!ProcessBackButton(alc, true))
                                    {
                                        _eventDispatcher.TriggerEvent(MainMenuEvents.Exit);
                                    }
                                }
                                break;

                            case "BootSequenceState":
                                // On the boot screen the key goes straight to the login Exit
                                // event.
                                _loginEventDispatcher.TriggerEvent(LoginMenuEvents.Exit);
                                break;

                            // Salvage, social, profile, guild, event, pre-fight, booster opening,
                            // progression and subscription screens use the plain path: their
                            // root's back button first, then the activity log.
                            case "SalvageState":
                                SalvageController salvageContext = FindObjectOfType<SalvageController>();
                                ProcessBackButton(salvageContext);
                                break;

                            case "DeckEditState":
                                DeckEditContext decBuildingContext = FindObjectOfType<DeckEditContext>();
                                DeckBuildingFilterController deckBuildingFilterController = FindObjectOfType<DeckBuildingFilterController>();
                                // An open deck-building filter is hidden first; only when it is
                                // closed does the key reach the deck edit root.
                                if (deckBuildingFilterController != null && deckBuildingFilterController.IsOpened)
                                {
                                    deckBuildingFilterController.HideFilter();
                                }
                                else
                                {
                                    ProcessBackButton(decBuildingContext);
                                }
                                break;

                            case "SocialState":
                                SocialController socialContext = FindObjectOfType<SocialController>();
                                ProcessBackButton(socialContext);
                                break;

                            case "PlayerProfileState":
                                PlayerProfileContext playerProfile = FindObjectOfType<PlayerProfileContext>();
                                ProcessBackButton(playerProfile);
                                break;

                            case "CardFullscreenState":
                                CardFullscreenController cfc = FindObjectOfType<CardFullscreenController>();
                                // With the hub fallback off, a failed button lookup returns false,
                                // which lets the controller close itself through OnClose.
                                if (ProcessBackButton(cfc, true))
                                {
                                    // nothing to do the param just specify if we go to hub
                                    // by default it will always go backto hub
                                }
                                else if (cfc != null)
                                {
                                    cfc.OnClose();
                                }
                                break;

                            case "EventRewardState":
                                // Tries the tier popup root first, then the event reward view
                                // root, each without the hub fallback; if neither has a usable
                                // back button, the key does nothing.
                                bool bSuccess = false;
                                if (!bSuccess)
                                {
                                    AllTierPopupView tierPopup = FindObjectOfType<AllTierPopupView>();
                                    if (tierPopup != null)
                                    {
                                        bSuccess = ProcessBackButton(tierPopup.transform, true);
                                    }
                                }

                                if (!bSuccess)
                                {
                                    EventRewardView eventRewardView = FindObjectOfType<EventRewardView>();
                                    if (eventRewardView != null)
                                    {
                                        bSuccess = ProcessBackButton(eventRewardView.transform, true);
                                    }
                                }

                                break;

                            case "ProcessProductTransactionState":
                                ConfirmationPopupContext popupContext = FindObjectOfType<ConfirmationPopupContext>();
                                // With the hub fallback off, an unhandled key leaves the
                                // transaction confirmation in place.
                                ProcessBackButton(popupContext, true);
                                break;

                            case "GuildsState":
                                GuildTopView guildTopView = FindObjectOfType<GuildTopView>();
                                ProcessBackButton(guildTopView);
                                break;

                            case "EventState":
                                EventContext eventContext = FindObjectOfType<EventContext>();
                                ProcessBackButton(eventContext);
                                break;

                            case "PreFightState":
                                PreFightContext preFight = FindObjectOfType<PreFightContext>();
                                ProcessBackButton(preFight);
                                break;

                            case "ShowcasePopupState":
                                ShowcasePopupContext showcasePopupContext = FindObjectOfType<ShowcasePopupContext>();
                                if (showcasePopupContext != null)
                                {
                                    // These two popup states close their view directly rather than
                                    // through a back button.
                                    showcasePopupContext.PopupView.ClosePopup();
                                }
                                break;

                            case "DropChancePopupState":
                                DropChancePopupContext dropChancePopupContext = FindObjectOfType<DropChancePopupContext>();
                                if (dropChancePopupContext != null)
                                {
                                    dropChancePopupContext.PopupView.ClosePopup();
                                }
                                break;

                            case "BoosterOpeningState":
                                BoosterOpeningContext boosterOpeningContext = FindObjectOfType<BoosterOpeningContext>();
                                ProcessBackButton(boosterOpeningContext);
                                break;

                            case "PlayerProgressionState":
                                PlayerProgressController playerProgressController = FindObjectOfType<PlayerProgressController>();
                                ProcessBackButton(playerProgressController);
                                break;
                            case "SubscriptionPlanPopupState":
                                UGUISubscriptionPlanPopupView subscriptionPlanPopupView = FindObjectOfType<UGUISubscriptionPlanPopupView>();
                                ProcessBackButton(subscriptionPlanPopupView);
                                break;

                            default:
                                Debug.Log(string.Format("Back for {0} is not implemented!", currentState));
                                break;
                        }
                    }
                }
                else
                {
                    string layuot = ApplicationContextProxy.GenericPopupPresentation.Presentation.GetParameter<string>("Layout");
                    // Popups with the WaitingPopup or AcceptAgreement layout ignore the key; any
                    // other layout tries its back button first.
                    if (layuot != "WaitingPopup" && layuot != "AcceptAgreement")
                    {
                        GenericPopupContext popupContext = FindObjectOfType<GenericPopupContext>();
                        if (!ProcessBackButton(popupContext, true))
                        {
                            // Button0 is the popup's fallback action when its root has no usable
                            // back button.
                            _popupEventDisptacher.TriggerEvent(GenericPopupEvents.Button0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Caches the chat transform after the first successful lookup. While no chat exists it
        /// searches the scene on every call, and ProcessBackInput calls it twice per press.
        /// </summary>
        private Transform GetGameChatContext()
        {
            if (m_tGameChatContext == null)
            {
                GameChatContext context = FindObjectOfType<GameChatContext>();
                if (context != null)
                {
                    m_tGameChatContext = context.transform;
                }
            }
            return m_tGameChatContext;
        }

        /// <summary>
        /// A null component becomes a null transform, which skips the button lookup and goes
        /// straight to the fallback decision.
        /// </summary>
        private bool ProcessBackButton(MonoBehaviour pComponent, bool bIgnoreActitityHub = false)
        {
            Transform transformParent = null;
            if (pComponent != null)
            {
                transformParent = pComponent.transform;
            }

            return ProcessBackButton(transformParent, bIgnoreActitityHub);
        }

        /// <summary>
        /// Works on the root of tParent, matching BackInputButton's per-root registry. It returns
        /// true when a button was clicked or the activity log event was sent, and false only when
        /// no button handled the key and bIgnoreActitityHub is true. For example,
        /// ProcessBackButton(cfc, true) with no interactable back button returns false, which is
        /// what lets CardFullscreenState call OnClose.
        /// </summary>
        private bool ProcessBackButton(Transform tParent, bool bIgnoreActitityHub = false)
        {
            bool bDone = false;
            if (!bDone && tParent != null)
            {
                tParent = tParent.root;
                if (BackInputButton.ExecuteButtonBack(tParent))
                {
                    bDone = true;
                }
            }

            if (!bDone && !bIgnoreActitityHub)
            {
                bDone = true;
                _eventDispatcher.TriggerEvent(MainMenuEvents.ActivityLog);
            }

            return bDone;
        }
    }
}
