/*
 * Acts as the base state: Resolve performs one-time setup of performance settings and
 * localization, initializes LeanTween, loads the base scene and waits for the current preload.
 * CheckTransition polls on every restart. It maps application events to states pushed from the top
 * of the stack. When no event sets a target, it falls back to pending product transactions and
 * then to pending backend requests.
 */
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RootState : PresentationStateImplementation
{
    private const string SceneName = "scene_base";
    [SerializeField] private PresentationStateContextRepo _contextRepo = null;
    [SerializeField] private ApplicationEventDispatcher _eventDispatcher = null;

    /// <summary>
    /// Guards the one-time setup, so later passes of Resolve skip straight to loading the base
    /// scene.
    /// </summary>
    private bool _localizationInitialized = false;

    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            
            if (!_localizationInitialized)
            {
                // The performance settings service is optional and is waited on only when it is
                // registered.
                var pSettingsService = ApplicationContextProxy.ServiceLocator.Get<PerformanceSettingsService>();
                if (pSettingsService != null)
                {
                    yield return status.SetWait(pSettingsService.InitializeSettings());
                }

                yield return status.SetWait(ApplicationContextProxy.ServiceLocator.Get<InitializeLocalizationService>()
                    .InitializeLocalization(true, false));
                _localizationInitialized = true;
            }

            LeanTween.init();
            // LoadSceneAsync without a mode uses LoadSceneMode.Single, which replaces the scenes
            // loaded at that point.
            yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName));
            yield return status.SetWait(Presentation.WaitCurrentPreload());
            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        var status = new FlowExecutionStatus();
        var relativeTarget = new RelativeTarget();
        var eventGates = new EventGates(_eventDispatcher);

        while (true)
        {
            yield return status.SetReady();

            relativeTarget.Reset();

            // Only the first raised gate is handled in a pass. All gates are cleared after the
            // switch.
            var gateId = -1;
            if ((gateId = eventGates.FirstGateId()) != -1)
            {
                switch ((ApplicationEvents)gateId)
                {
                    case ApplicationEvents.OnClaimReward:
                    {
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "RewardState");
                        break;
                    }
                    case  ApplicationEvents.OnClaimRewardNoBackground: {
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "RewardState")
                                  .AddData("NoBackground", true);
                        break;
                    }
                    case ApplicationEvents.OnLevelUp:
                    {
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "LevelUpState");
                        break;
                    }
                    case ApplicationEvents.OnRestart:
                    {
                        // Resolved from the bottom of the stack rather than the top, unlike the
                        // other event targets.
                        relativeTarget.SetPath(false, Presentation.StatesGuid, "..", "~RootState", "BootSequenceState");
                        break;
                    }
                    case ApplicationEvents.OnShowTierUp:
                    {
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "TierUpState");
                        break;
                    }
                    case ApplicationEvents.ShowCardFullscreen:
                    {
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "CardFullscreenState")
                                  .AddData("parameters", _eventDispatcher.ParameterObject);
                        break;
                    }
                    case ApplicationEvents.ShowProductShowcase:
                    {
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "ShowcasePopupState")
                                  .AddData("parameters", _eventDispatcher.ParameterObject);
                        break;
                    }
                    case ApplicationEvents.ShowProductDropChance:
                    {
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "DropChancePopupState")
                                  .AddData("parameters", _eventDispatcher.ParameterObject);
                        break;
                    }
                    case ApplicationEvents.ShowPlayerProgression:
                    {
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "PlayerProgressionState")
                                  .AddData("parameters", _eventDispatcher.ParameterObject);
                        break;
                    }
                    case ApplicationEvents.ShowPlayerProfile:
                    {
                        var sName = "PlayerProfileState";
                        // If the profile state is already current, it is popped first. The check
                        // restarts, becomes ready again, and then pushes a fresh profile state
                        // with the new ProfileId.
                        if (Presentation.GetCurrentState().Name == sName)
                        {
                            relativeTarget.SetPath(true, Presentation.StatesGuid, "..");
                            yield return status.SetReturn(relativeTarget);
                            yield return status.SetRestart();
                            yield return status.SetReady();
                            relativeTarget.Reset();
                        }

                        relativeTarget.SetPath(true, Presentation.StatesGuid, "PlayerProfileState")
                                  .AddData("ProfileId", _eventDispatcher.ParameterObject)
                                  .AddData("Additive", true);
                        break;
                    }
                    case ApplicationEvents.OpenSelectYourAvatar:
                    {
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "SelectYourAvatarState");
                        break;
                    }
                    case ApplicationEvents.OpenSelectYourTitle:
                    {
                        relativeTarget.SetPath(true, Presentation.StatesGuid, "SelectYourTitleState");
                        break;
                    }
                }
            }

            // Clearing every gate here drops events the switch does not handle and any gates
            // raised after the first.
            eventGates.ResetGates();

            // Priority order: an event target comes first, then product transactions, then backend
            // requests. Only one target is returned per pass.
            if (!relativeTarget.IsSet && ApplicationContextProxy.ProductTransactionRepo.HasPendingProductTransation())
            {
                relativeTarget.SetPath(true, Presentation.StatesGuid, "ProcessProductTransactionState");
            }

            if (!relativeTarget.IsSet && ApplicationContextProxy.BackendServiceRequestRepo.HasPendingBackendServiceRequest())
            {
                relativeTarget.SetPath(true, Presentation.StatesGuid, "ProcessBackendServiceRequestState");
            }

            if (relativeTarget.IsSet)
            {
                yield return status.SetReturn(relativeTarget);
            }

            // Restarting makes the check poll again. Pending transactions and requests are picked
            // up once no event takes precedence.
            yield return status.SetRestart();
        }
    }
}
