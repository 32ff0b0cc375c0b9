using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Lorrorio.Core;
using Lorrorio.Unity;
using Lorrorio.Localization;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PresentationManager = Lorrorio.Unity.PresentationManager;
using Facebook.Unity;

using PRIDEREN.Service;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Controller;
using PRIDEREN.Model;

public class MainMenuState : PresentationStateImplementation
{
    const string SceneName = "scene_UI_MainMenu";

    [SerializeField]
    private PresentationStateContextRepo _contextRepo;
    [SerializeField]
    private MainMenuEventDispatcher _eventDispatcher;
    [SerializeField]
    private ProgressionEventDispatcher _progressionEventDispatcher;
    [SerializeField]
    private PresentationHostComponent _genericPopupPrensentation;
    [SerializeField]
    private PresentationHostComponent _confirmationPopupPresentation;
    [SerializeField]
    private PresentationHostComponent _genericBackendServiceRequestPresentation;
    [SerializeField]
    private PresentationHostComponent _facebookPopupLoginPresentation;

    private EventGates _eventGates;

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

            _eventGates.ResetGates();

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

            var mainMenuContext = _contextRepo.WaitContext<MainMenuContext>();
            yield return status.SetWait(mainMenuContext);

            mainMenuContext.Current.MainMenuViewGameObject.SetActive(true);

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();
        RelativeTarget relativeTarget = new RelativeTarget();
        string parentState;
        string newState;
        bool newStateHasTab;
        bool newStateHasTabNav;
        int gateId;

        DeckEditStateParameters paramsDeck;
        PreFightStateParameters paramsPrefight;
        GenericPopupParameters paramsGeneric;
        BoosterOpeningParameters paramsBoosterOpening;
        while (true)
        {
            yield return status.SetReady();

            relativeTarget.Reset();

            parentState = Presentation.GetCurrentStateName();
            newState = string.Empty;
            newStateHasTab = false;
            newStateHasTabNav = false;

            // Get the first requested state
            gateId = _eventGates.GetFirstGateIdAndReset();
            if (gateId != -1)
            {
                switch ((MainMenuEvents)gateId)
                {
                    case MainMenuEvents.ActivityLog:
                        ApplicationContextProxy.ShowLoadingScreen();
                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~ActivityLogState");
                        newState = "ActivityLogState";
                        break;

                    case MainMenuEvents.DeckBuilding:
                    case MainMenuEvents.DeckBuildingQuickLink:
                        if (Presentation.GetCurrentState().Name != "PlaneswalkerDeckState")
                        {
                            ApplicationContextProxy.ShowLoadingScreen();

                            DeckBuildingStateParameters paramsDeckBuilding = _eventDispatcher.Parameter as DeckBuildingStateParameters
                                                                    ?? new DeckBuildingStateParameters();

                            relativeTarget.SetPath(paramsDeckBuilding.HidePlaneswalkerTab, Presentation.StatesGuid, "~PlaneswalkerDeckState")
                                .AddData("Parameters", paramsDeckBuilding);

                            newState = "PlaneswalkerDeckState";
                            newStateHasTabNav = gateId == (int)MainMenuEvents.DeckBuildingQuickLink;
                        }
                        break;

                    case MainMenuEvents.StoryMode:
                        ApplicationContextProxy.ShowLoadingScreen();
                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~StoryModeState");
                        newState = "StoryModeState";
                        break;

                    case MainMenuEvents.JoinFromEventWidgets:
                        {
                            var mainMenuContext = _contextRepo.WaitContext<MainMenuContext>();

                            yield return status.SetWait(mainMenuContext);

                            GameEvent gameEvent = ApplicationContextProxy.UserProfile.AllEvents.Find(e => e.Id == mainMenuContext.Current.SelectedEventId);

                            if (gameEvent != null)
                            {
                                var database = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
                                var hasUnlockedEvents = ApplicationContextProxy.UserProfile.Tutorials.ViewedEventsUnlock ||
                                                        ApplicationContextProxy.UserProfile.Progression.GetPlane(database.GetConfigurationValue(GameConfigurations.EVENTS_UNLOCK_WITH_PLANE)).Unlocked;

                                if (hasUnlockedEvents)
                                {
                                    if (gameEvent.PayToJoin)
                                    {
                                        yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_confirmationPopupPresentation)
                                            .AddParameter("Title", Localization.GetString("General_JoinConfirmation_Title"))
                                            .AddParameter("Desc", Localization.GetString("General_JoinConfirmation_Text"))
                                            .AddParameter("Cost", gameEvent.Cost)
                                            .AddParameter("Currency", (CurrencyType)(gameEvent.CostCurrency == "eliteCurrency" ? CurrencyType.ELITE : gameEvent.CostCurrency == "hardCurrency" ? CurrencyType.HARD : CurrencyType.SOFT))
                                            .Run("ConfirmationPopupState"));

                                        if (_confirmationPopupPresentation.Presentation.ActiveTargetName != ConfirmationPopupEvents.Confirm.ToString())
                                        {
                                            mainMenuContext.Current.SelectedEventId = string.Empty;
                                            break;
                                        }
                                    }

                                    var requestFactory = ServiceRequestFactory.CreateFactory(() => EventService.JoinEvent(gameEvent.Id));

                                    var joinRequest = PresentationManager.RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                                        .AddParameter("RequestFactory", requestFactory)
                                        .AddParameter("Text", Localization.GetString("Service_Event_JoinEvent"))
                                        .AddParameter("AllowCancelOnError", true)
                                        .AddParameter("ShowWaitingPopup", true)
                                        .Run("GenericBackendServiceRequestState");

                                    yield return status.SetWait(joinRequest);

                                    if (joinRequest.Current.GetData<IServiceRequestStatus>("ServiceRequestStatus").State == ServiceRequestStatusState.Success)
                                    {
                                        if (gameEvent.PayToJoin)
                                        {
                                            switch (gameEvent.CostCurrency)
                                            {
                                                case "softCurrency":
                                                    {
                                                        SingletonBehaviour<MixpanelManager>.Instance.TrackPurchaseProduct(gameEvent.MixpanelTracker, gameEvent.Cost, 0, 0, 0, "PayToJoin");
                                                    }
                                                    break;
                                                case "hardCurrency":
                                                    {
                                                        SingletonBehaviour<MixpanelManager>.Instance.TrackPurchaseProduct(gameEvent.MixpanelTracker, 0, gameEvent.Cost, 0, 0, "PayToJoin");
                                                    }
                                                    break;
                                                case "eliteCurrency":
                                                    {
                                                        SingletonBehaviour<MixpanelManager>.Instance.TrackPurchaseProduct(gameEvent.MixpanelTracker, 0, 0, gameEvent.Cost, 0, "PayToJoin");
                                                    }
                                                    break;
                                                case "basicCurrency":
                                                    {
                                                        SingletonBehaviour<MixpanelManager>.Instance.TrackPurchaseProduct(gameEvent.MixpanelTracker, 0, 0, 0, gameEvent.Cost, "PayToJoin");
                                                    }
                                                    break;
                                            }
                                        }

                                        ApplicationContextProxy.ShowLoadingScreen();

                                        yield return status.SetWait(mainMenuContext);

                                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~EventState")
                                            .AddData("SelectedEvent", gameEvent.Id)
                                            .AddData("ForceOpenTier", true);
                                        newState = "EventState";
                                        newStateHasTab = gateId == (int)MainMenuEvents.QuickLinkEvents;
                                    }
                                }
                                else
                                {
                                    string tutoPlaneId = database.GetConfigurationValue<string>(GameConfigurations.TUTORIAL_STORY_PLANE_ID);
                                    Entity plane = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneDatabase>().GetPlane(tutoPlaneId);

                                    yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_genericPopupPrensentation)
                                        .AddParameter("Layout", "ConfirmSmallPopup")
                                        .AddParameter("Title", Localization.GetString("Menu_Locked_Title"))
                                        .AddParameter("Desc", string.Format(Localization.GetString("Menu_Locked_Text"), Localization.GetString(plane.Name)))
                                        .AddParameter("Button0", Localization.GetString("General_NotNowButton"))
                                        .AddParameter("Button1", Localization.GetString("Tuto_Btn_Story"))
                                        .Run("GenericPopupState"));

                                    if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString())
                                    {
                                        var accountService = ApplicationContextProxy.ServiceLocator.Get<IAccountService>();
                                        accountService.SetCurrentSeries(5);
                                        accountService.SetCurrentPlane(tutoPlaneId);

                                        ApplicationContextProxy.ShowLoadingScreen();

                                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~StoryModeState");
                                        newState = "StoryModeState";
                                    }
                                }
                            }

                            mainMenuContext.Current.SelectedEventId = string.Empty;
                        }

                        break;

                    case MainMenuEvents.Events:
                    case MainMenuEvents.EventWidgets:
                        {
                            var database = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
                            var hasUnlockedEvents = ApplicationContextProxy.UserProfile.Tutorials.ViewedEventsUnlock ||
                                                    ApplicationContextProxy.UserProfile.Progression.GetPlane(database.GetConfigurationValue(GameConfigurations.EVENTS_UNLOCK_WITH_PLANE)).Unlocked;

                            if (hasUnlockedEvents)
                            {
                                ApplicationContextProxy.ShowLoadingScreen();

                                var mainMenuContext = _contextRepo.WaitContext<MainMenuContext>();

                                yield return status.SetWait(mainMenuContext);

                                relativeTarget.SetPath(false, Presentation.StatesGuid, "~EventState")
                                    .AddData("SelectedEvent", mainMenuContext.Current.SelectedEventId)
                                    .AddData("ForceOpenTier", gateId == (int)MainMenuEvents.EventWidgets);

                                mainMenuContext.Current.SelectedEventId = string.Empty;
                                newState = "EventState";
                                newStateHasTab = gateId == (int)MainMenuEvents.QuickLinkEvents;
                                break;
                            }

                            var tutoPlaneId = database.GetConfigurationValue<string>(GameConfigurations.TUTORIAL_STORY_PLANE_ID);
                            var plane = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneDatabase>().GetPlane(tutoPlaneId);

                            yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_genericPopupPrensentation)
                                .AddParameter("Layout", "ConfirmSmallPopup")
                                .AddParameter("Title", Localization.GetString("Menu_Locked_Title"))
                                .AddParameter("Desc", string.Format(Localization.GetString("Menu_Locked_Text"), Localization.GetString(plane.Name)))
                                .AddParameter("Button0", Localization.GetString("General_NotNowButton"))
                                .AddParameter("Button1", Localization.GetString("Tuto_Btn_Story"))
                                .Run("GenericPopupState"));

                            if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString())
                            {
                                var accountService = ApplicationContextProxy.ServiceLocator.Get<IAccountService>();
                                accountService.SetCurrentSeries(5);
                                accountService.SetCurrentPlane(tutoPlaneId);

                                ApplicationContextProxy.ShowLoadingScreen();

                                relativeTarget.SetPath(false, Presentation.StatesGuid, "~StoryModeState");
                                newState = "StoryModeState";
                            }
                        }
                        break;

                    case MainMenuEvents.Inventory:
                        ApplicationContextProxy.ShowLoadingScreen();

                        paramsDeck = new DeckEditStateParameters();
                        paramsDeck.ViewCollection = true;
                        paramsDeck.OpenAsPopup = false;

                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~DeckEditState")
                            .AddData("Parameters", paramsDeck);
                        newState = "DeckEditState";
                        break;

                    case MainMenuEvents.UpgradeVault:
                    case MainMenuEvents.UpgradeVaultQuickLink:
                        ApplicationContextProxy.ShowLoadingScreen();

                        if (_eventDispatcher.Parameter != null)
                        {
                            relativeTarget.SetPath(false, Presentation.StatesGuid, "~UpgradeVaultState")
                                .AddData("CategoryId", _eventDispatcher.Parameter as string);

                        }
                        else
                        {
                            relativeTarget.SetPath(false, Presentation.StatesGuid, "~UpgradeVaultState");
                        }

                        newState = "UpgradeVaultState";
                        newStateHasTabNav = gateId == (int)MainMenuEvents.UpgradeVaultQuickLink;

                        break;

                    case MainMenuEvents.UpgradeVaultPlaneswalker:
                        ApplicationContextProxy.ShowLoadingScreen();
                        string walkerId = _eventDispatcher.Parameter as string;

                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~UpgradeVaultState")
                            .AddData("Tab", 1)
                            .AddData("PlaneswalkerId", walkerId);

                        break;

                    case MainMenuEvents.UpgradeVaultMember:
                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~UpgradeVaultState")
                            .AddData("Tab", 3);

                        break;

                    case MainMenuEvents.UpgradeVaultPromo:
                        ApplicationContextProxy.ShowLoadingScreen();

                        if (_eventDispatcher.Parameter != null)
                        {
                            relativeTarget.SetPath(false, Presentation.StatesGuid, "~UpgradeVaultState")
                                .AddData("PromoId", _eventDispatcher.Parameter as string)
                                .AddData("Tab", 2);

                        }
                        else
                        {
                            relativeTarget.SetPath(false, Presentation.StatesGuid, "~UpgradeVaultState")
                                .AddData("Tab", 2);
                        }

                        newState = "UpgradeVaultState";
                        newStateHasTabNav = gateId == (int)MainMenuEvents.UpgradeVaultQuickLink;

                        break;

                    case MainMenuEvents.Settings:
                        ApplicationContextProxy.ShowLoadingScreen();
                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~SettingsState");
                        newState = "SettingsState";
                        break;

                    case MainMenuEvents.Social:
                        ApplicationContextProxy.ShowLoadingScreen();
                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~SocialState");
                        newState = "SocialState";
                        break;

                    case MainMenuEvents.HardCurrencyStore:
                        SingletonBehaviour<MixpanelManager>.Instance.TrackOpenStoreIAP();
                        ApplicationContextProxy.ShowLoadingScreen();
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "StoreState");
                        newState = "StoreState";
                        break;

                    case MainMenuEvents.OutOfCurrency:
                        yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_genericPopupPrensentation)
                            .AddParameter("Layout", "ErrorRetry")
                            .AddParameter("Title", Localization.GetString("General_OutOfCurrencyPopup_Header"))
                            .AddParameter("Desc", Localization.GetString("General_OutOfCurrencyPopup_Text"))
                            .AddParameter("Button0", Localization.GetString("General_OkButton"))
                            .Run("GenericPopupState"));

                        break;

                    case MainMenuEvents.StartGame:
                        relativeTarget.SetPath(false, Presentation.StatesGuid, "..", "GameSceneState");
                        break;

                    case MainMenuEvents.QuickBattle:
                        ApplicationContextProxy.ShowLoadingScreen();
                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~StoryModeState")
                            .AddData("Tab", 1);
                        newState = "QuickBattleState";
                        break;

                    case MainMenuEvents.QuickBattleRewards:
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "QuickBattleRewardState");
                        break;

                    case MainMenuEvents.RateMePrompt:
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "RateMeState");
                        break;

                    case MainMenuEvents.FeedbackPrompt:
                        yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_genericPopupPrensentation)
                            .AddParameter("Layout", "RateMePopup")
                            .AddParameter("Title", Localization.GetString("General_FeedbackPopup_Header").ToUpper())
                            .AddParameter("Desc", Localization.GetString("General_FeedbackPopup_Text"))
                            .AddParameter("Button0", Localization.GetString("General_NoThanks"))
                            .AddParameter("Button1", Localization.GetString("General_YesButton"))
                            .Run("GenericPopupState"));

                        if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString())
                        {
                            _eventDispatcher.OnFeedbackResolution.Invoke();
                        }
                        break;

                    case MainMenuEvents.LowHealthPrompt:
                        yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_genericPopupPrensentation)
                            .AddParameter("Layout", "ConfirmPopup")
                            .AddParameter("Title", Localization.GetString("General_LowHealthPopup_Header").ToUpper())
                            .AddParameter("Desc", Localization.GetString("General_LowHealthPopup_Text"))
                            .AddParameter("Button0", Localization.GetString("General_LowHealth_Cancel").ToUpper())
                            .AddParameter("Button1", Localization.GetString("General_LowHealth_Confirm"))
                            .AddParameter("Image", "Chandra")
                            .Run("GenericPopupState"));

                        if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString())
                        {
                            relativeTarget.SetPath(false, Presentation.StatesGuid, "..", "GameSceneState");
                        }
                        else if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button0.ToString())
                        {
                            UnityEngine.Object.FindObjectOfType<EncounterController>().IsPlayClick = false;
                        }
                        break;

                    case MainMenuEvents.LowHealthPromptPvP:
                        yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_genericPopupPrensentation)
                            .AddParameter("Layout", "ConfirmPopup")
                            .AddParameter("Title", Localization.GetString("General_LowHealthPopup_Header").ToUpper())
                            .AddParameter("Desc", Localization.GetString("General_LowHealthPopup_Text"))
                            .AddParameter("Button0", Localization.GetString("General_LowHealth_Cancel").ToUpper())
                            .AddParameter("Button1", Localization.GetString("General_LowHealth_Confirm"))
                            .AddParameter("Image", "Chandra")
                            .Run("GenericPopupState"));

                        if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString())
                        {
                            relativeTarget.SetPath(false, Presentation.StatesGuid, "..", "GameSceneState");
                        }

                        break;

                    case MainMenuEvents.LowHealthPromptEvent:
                        yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_genericPopupPrensentation)
                            .AddParameter("Layout", "ConfirmPopup")
                            .AddParameter("Title", Localization.GetString("General_LowHealthPopup_Header").ToUpper())
                            .AddParameter("Desc", Localization.GetString("General_LowHealthPopup_Text"))
                            .AddParameter("Button0", Localization.GetString("General_LowHealth_Cancel").ToUpper())
                            .AddParameter("Button1", Localization.GetString("General_LowHealth_Confirm"))
                            .AddParameter("Image", "Chandra")
                            .Run("GenericPopupState"));

                        if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString())
                        {
                            UnityEngine.Object.FindObjectOfType<EventEncounterController>().StartEventGame();
                        }
                        else if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button0.ToString())
                        {
                            UnityEngine.Object.FindObjectOfType<EventEncounterController>().ActivateButton(true);
                        }

                        break;

                    case MainMenuEvents.Exit:
                        yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_genericPopupPrensentation)
                            .AddParameter("Layout", "ConfirmPopup")
                            .AddParameter("Title", Localization.GetString("ActivityLog_Quit_Title"))
                            .AddParameter("Desc", Localization.GetString("ActivityLog_Quit_Text"))
                            .AddParameter("Button0", Localization.GetString("General_NoButton"))
                            .AddParameter("Button1", Localization.GetString("General_YesButton"))
                            .AddParameter("Image", "Chandra")
                            .Run("GenericPopupState"));

                        if (_genericPopupPrensentation.Presentation.ActiveTargetName == GenericPopupEvents.Button1.ToString())
                        {
#if UNITY_ANDROID
                            using (AndroidJavaClass andJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                            {
                                AndroidJavaObject andCurrentActivity = andJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
                                andCurrentActivity.Call<bool>("moveTaskToBack", true);
                            }
#elif UNITY_IPHONE
							Application.Quit();
#endif
                        }
                        break;

                    case MainMenuEvents.RegeneratePlaneswalker:
                        Planeswalker planeswalker = _eventDispatcher.Parameter as Planeswalker;
                        if (ApplicationContextProxy.UserProfile.PotionsRemaining > 0 && planeswalker.CurrentHp != planeswalker.MaxHp)
                        {
                            string planeswalkerId = planeswalker.Id;
                            IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory(() => ProfileService.RegeneratePlaneswalker(planeswalkerId));

                            var regenerateRequest = PresentationManager.RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                            .AddParameter("RequestFactory", requestFactory)
                            .AddParameter("Text", Localization.GetString("Service_MainMenu_RegeneratePlaneswalker"))
                            .Run("GenericBackendServiceRequestState");

                            yield return status.SetWait(regenerateRequest);

                            if (regenerateRequest.Current.GetData<IServiceRequestStatus>("ServiceRequestStatus").State == ServiceRequestStatusState.Success)
                            {
                                SingletonBehaviour<MixpanelManager>.Instance.TrackRegeneratePlaneswalker(planeswalker.Name);
                                _progressionEventDispatcher.TriggerEvent(ProgressionEvents.HealthUpdated);
                            }
                        } 
                        else 
                        {
                            ApplicationContextProxy.ShowLoadingScreen();
                            relativeTarget.SetPath(true, Presentation.StatesGuid, "PotionPopupState");
                        }
                        break;

                    case MainMenuEvents.PreFight:
                        paramsPrefight = _eventDispatcher.Parameter as PreFightStateParameters;

                        relativeTarget.SetPath(true, Presentation.StatesGuid, "PreFightState")
                            .AddData("Parameters", paramsPrefight);
                        break;

                    case MainMenuEvents.PlayerProfilePopup:
                        ApplicationContextProxy.ApplicationEventDispatcher.ParameterObject = _eventDispatcher.Parameter;
                        ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.ShowPlayerProfile);
                        _eventDispatcher.Parameter = null;
                        break;

                    case MainMenuEvents.PlayerProfile:
                        string profileId = _eventDispatcher.Parameter as string;

                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~PlayerProfileState")
                            .AddData("Additive", false);

                        if (!string.IsNullOrEmpty(profileId))
                        {
                            relativeTarget.AddData("ProfileId", profileId);
                        }

                        newState = "PlayerProfileState";

                        break;

                    case MainMenuEvents.Guilds:
                    case MainMenuEvents.GuildsQuickLink:
                        ApplicationContextProxy.ShowLoadingScreen();
                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~GuildsState");
                        newState = "GuildsState";
                        newStateHasTabNav = gateId == (int)MainMenuEvents.GuildsQuickLink;
                        break;

                    case MainMenuEvents.GuildSearch:
                        ApplicationContextProxy.ShowLoadingScreen();
                        newState = "GuildsState";
                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~GuildsState")
                            .AddData("Tab", 2);
                        break;

                    case MainMenuEvents.QuickDeck:
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "QuickDeckState")
                            .AddData("Deck", _eventDispatcher.Parameter);
                        break;

                    case MainMenuEvents.DeckEdit:
                        paramsDeck = _eventDispatcher.Parameter as DeckEditStateParameters
                                            ?? new DeckEditStateParameters();
                        paramsDeck.OpenAsPopup = true;
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "DeckEditState")
                            .AddData("Parameters", paramsDeck);
                        break;

                    case MainMenuEvents.DisplayGenericPopup:
                        paramsGeneric = _eventDispatcher.Parameter as GenericPopupParameters;
                        if (paramsGeneric != null)
                        {
                            RunSubPresentation genericPopupStateRunner = PresentationManager.RunSubPresentation.Create(_genericPopupPrensentation)
                                .AddParameter("Layout", paramsGeneric.Layout)
                                .AddParameter("Title", Localization.GetString(paramsGeneric.Title))
                                .AddParameter("Desc", Localization.GetString(paramsGeneric.Desc))
                                .AddParameter("Button0", Localization.GetString(paramsGeneric.Button0));

                            if (!string.IsNullOrEmpty(paramsGeneric.Button1))
                            {
                                genericPopupStateRunner.AddParameter("Button1", Localization.GetString("General_ConfirmButton"));
                            }

                            if (paramsGeneric.CoreTask != null)
                            {
                                genericPopupStateRunner.AddParameter("CoreTask", paramsGeneric.CoreTask);
                            }

                            if (!string.IsNullOrEmpty(paramsGeneric.Image))
                            {
                                genericPopupStateRunner.AddParameter("Image", paramsGeneric.Image);
                            }

                            if (paramsGeneric.Timeout != null)
                            {
                                genericPopupStateRunner.AddParameter("Timeout", paramsGeneric.Timeout.Value);
                            }

                            if (paramsGeneric.GameEvent != null)
                            {
                                genericPopupStateRunner.AddParameter("GameEvent", paramsGeneric.GameEvent);
                            }

                            if (paramsGeneric.OnClose != null)
                            {
                                genericPopupStateRunner.AddParameter("OnClose", paramsGeneric.OnClose);
                            }

                            if (paramsGeneric.OnConfirm != null)
                            {
                                genericPopupStateRunner.AddParameter("OnConfirm", paramsGeneric.OnConfirm);
                            }

                            if (paramsGeneric.ExtraParameter != null)
                            {
                                genericPopupStateRunner.AddParameter("ExtraParameter", paramsGeneric.ExtraParameter);
                            }

                            yield return status.SetWait(genericPopupStateRunner.Run("GenericPopupState"));
                        }

                        break;

                    case MainMenuEvents.EventRewards:
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "EventRewardState")
                            .AddData("Parameters", _eventDispatcher.Parameter);
                        break;

                    case MainMenuEvents.Salvage:
                        relativeTarget.SetPath(false, Presentation.StatesGuid, "~SalvageState");
                        newState = "SalvageState";
                        break;

                    case MainMenuEvents.CollectionPreview:
                        paramsDeck = _eventDispatcher.Parameter as DeckEditStateParameters
                                            ?? new DeckEditStateParameters();
                        paramsDeck.OpenAsPopup = true;
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "DeckEditState")
                            .AddData("Parameters", paramsDeck);
                        break;

                    case MainMenuEvents.ShowFacebookLoginPopup:
                        yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_facebookPopupLoginPresentation)
                            .Run("FacebookPopupLoginState"));
                        break;

                    case MainMenuEvents.BoosterOpening:
                        paramsBoosterOpening = _eventDispatcher.Parameter as BoosterOpeningParameters
                                            ?? new BoosterOpeningParameters();

                        relativeTarget.SetPath(true, Presentation.StatesGuid, "BoosterOpeningState")
                            .AddData("Parameters", paramsBoosterOpening);
                        break;

                    case MainMenuEvents.UnlockEvents:
                        yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_genericPopupPrensentation)
                            .AddParameter("Layout", "InfoSmallPopup")
                            .AddParameter("Title", Localization.GetString("Menu_UnLocked_Title"))
                            .AddParameter("Desc", Localization.GetString("Menu_UnLocked_Text"))
                            .AddParameter("Button0", Localization.GetString("General_OkButton"))
                            .Run("GenericPopupState"));

                        ApplicationContextProxy.UserProfile.Tutorials.ViewedEventsUnlock = true;
                        ApplicationContextProxy.UserProfile.ModifiedTutorial = true;

                        yield return status.SetWait(ProfileService.SetTutorial());
                        break;

                    case MainMenuEvents.NoNewCards:
                        {
                            var product = _eventDispatcher.Parameter as Product;

                            string productName;

                            if (product == null)
                            {
                                productName = Localization.GetString("Shop_Product_Elite_Pack_2");
                            }
                            else
                            {
                                productName = Localization.GetString(product.ProductStoreData.NameLocKey);
                            }

                            yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_genericPopupPrensentation)
                            .AddParameter("Layout", "InfoSmallPopup")
                            .AddParameter("Title", productName)
                            .AddParameter("Desc", Localization.GetString("General_NoNewCards_Text"))
                            .AddParameter("Button0", Localization.GetString("General_OkButton"))
                            .Run("GenericPopupState"));
                        }
                        break;

                    case MainMenuEvents.InvalidDeck:
                        yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_genericPopupPrensentation)
                            .AddParameter("Layout", "InfoSmallPopup")
                            .AddParameter("Title", Localization.GetString("General_DeckInvalidPopup_Header"))
                            .AddParameter("Desc", Localization.GetString("General_Deck_Invalid_CardAlert"))
                            .AddParameter("Button0", Localization.GetString("General_OkButton"))
                            .Run("GenericPopupState"));

                        break;

                    case MainMenuEvents.ShowLoading:
                        yield return status.SetWait(PresentationManager.RunSubPresentation.Create(_genericPopupPrensentation)
                            .AddParameter("Layout", "WaitingPopup")
                            .AddParameter("CoreTask", CoreTask.Wrap(_eventDispatcher.Parameter as IEnumerator))
                            .AddParameter("Desc", Localization.GetString("General_Loading"))
                            .Run("GenericPopupState", "GenericPopupWaitingState"));
                        break;

                    case MainMenuEvents.OnAddedFavoriteDeck:
                        SingletonBehaviour<MixpanelManager>.Instance.TrackFavoriteDeckUpdated(true);
                        break;

                    case MainMenuEvents.OnRemovedFavoriteDeck:
                        SingletonBehaviour<MixpanelManager>.Instance.TrackFavoriteDeckUpdated(false);
                        break;

                    case MainMenuEvents.OnPlayerProfileVisited:
                        SingletonBehaviour<MixpanelManager>.Instance.TrackPlayerProfileVisited();
                        break;

                    // VIP
                    case MainMenuEvents.OpenSubscriptionPlanPopup:
                        newState = "SubscriptionPlanPopupState";

                        Vip vip = _eventDispatcher.Parameter as Vip;

                        if (vip == null)
                        {
                            vip = ApplicationContextProxy.UserProfile.Vip;
                        }

                        relativeTarget.SetPath(true, Presentation.StatesGuid, "SubscriptionPlanPopupState")
                            .AddData("Vip", vip);
                        break;

                    case MainMenuEvents.DisplaySubscriptionPlanInfo:
                        if (ApplicationContextProxy.UserProfile.Vip.IsActive())
                        {
                            _eventDispatcher.TriggerEvent(MainMenuEvents.OpenSubscriptionPlanPopup);
                        }
                        else
                        {
                            _eventDispatcher.TriggerEvent(MainMenuEvents.UpgradeVaultMember);
                        }
                        break;
                }
            }

            if (newState != string.Empty)
            {
                SingletonBehaviour<MixpanelManager>.Instance.TrackNavigateMenu(newState, parentState,
                    newStateHasTab ? MixpanelManager.NavigationMethod.TAB :
                        newStateHasTabNav ? MixpanelManager.NavigationMethod.TAB_NAV :
                            MixpanelManager.NavigationMethod.BUTTON);
            }

            if (relativeTarget.IsSet)
            {
                yield return status.SetReturn(relativeTarget);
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

            Resources.UnloadUnusedAssets();

            var context = _contextRepo.GetContext<MainMenuContext>();
            Object.DestroyImmediate(context.Root);

            Scene scene = SceneManager.GetSceneByName(SceneName);

            if (scene.IsValid() && scene.isLoaded)
            {
                yield return status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync(SceneName));
            }

            yield return status.SetBreak();
        }
    }
}
