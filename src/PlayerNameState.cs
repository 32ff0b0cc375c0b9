/*
 * Lets the player choose a username. Preload loads the name scene additively. Resolve records
 * whether the main menu top bar was visible, disables main menu interaction and waits for the name
 * context. CheckTransition stops the boot loading screen and then loops over dispatcher events.
 * Continue checks the input locally, then sends it to the profile service through a
 * service-request sub-presentation, and either stores the name and returns, or shows an
 * invalid-name popup and waits for another event. Exit destroys the context, unloads the scene and
 * re-enables main menu interaction depending on _showTopBar.
 */
using UnityEngine;
using Lorrorio.Core;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Opencoding.Console;
using System.Linq;
using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.Service;
using PRIDEREN.Controller;

public class PlayerNameState : PresentationStateImplementation {
    private const string SceneName = "scene_UI_PlayerName";

    [SerializeField]
    private PresentationStateContextRepo _contextRepo;

    [SerializeField]
    private PlayerNameEventDispatcher _eventDispatcher;

    [SerializeField]
    private PresentationHostComponent _genericPopupPresentation;

    [SerializeField]
    private PresentationHostComponent _genericBackendServiceRequestPresentation;

    /// <summary>
    /// Resolve sets this from the main menu's TopBarVisible, or to false when there is no main menu
    /// context, and Exit reads it.
    /// </summary>
    private bool _showTopBar;

    public override IEnumerator<FlowExecutionStatus> Preload ()
    {
        var _status = new FlowExecutionStatus();
        while (true)
        {
            yield return _status.SetReady ();

            yield return _status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));

            yield return _status.SetBreak ();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Resolve ()
    {
        var _status = new FlowExecutionStatus();
        var newTarget = new RelativeTarget();

        while (true)
        {
            yield return _status.SetReady ();

            newTarget.Reset();

            MainMenuContext mainMenuContext = _contextRepo.HasContext<MainMenuContext>() ? _contextRepo.GetContext<MainMenuContext>() : null;

            if (mainMenuContext != null)
            {
                _showTopBar = mainMenuContext.TopBarVisible;
                // The main menu stays non-interactive while the name screen is shown.
                mainMenuContext.SetMainMenuInteractable(false);
            }
            else
            {
                _showTopBar = false;
            }

            var context = _contextRepo.WaitContext<PlayerNameContext>();
            yield return _status.SetWait(context);

            yield return _status.SetBreak ();
        }
    }

    /// <summary>
    /// Returns true only for 5 to 20 characters that are all letters or digits by
    /// char.IsLetterOrDigit. For example, "Ab12" fails on length, "Player_01" fails on the
    /// underscore and "Player01" passes. Non-ASCII letters count as letters, so "Öl12345" passes.
    /// </summary>
    public bool IsUsernameValid(string username)
    {
        if (string.IsNullOrEmpty(username))
        {
            return false;
        }

        // Check length
        if (username.Length < 5 || username.Length > 20)
        {
            return false;
        }

        // Check accepted chars (Alphanum only)
        if (username.Any(c => !char.IsLetterOrDigit(c)))
        {
            return false;
        }

        return true;
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition ()
    {
        // The boot loading screen is stopped once, when CheckTransition starts and before the
        // event loop.
        BootLoadingController bootLoading = FindObjectOfType<BootLoadingController>();
        if (bootLoading != null)
        {
            bootLoading.StopLoading();
        }

        var _status = new FlowExecutionStatus();
        var eventGates = new EventGates(_eventDispatcher);

        while (true)
        {
            yield return _status.SetReady ();

            // Reading the gate also resets the gates, so each event is handled once without a
            // separate ResetGates call.
            int gateId = eventGates.GetFirstGateIdAndReset();
            if (gateId != -1)
            {
                RelativeTarget newTarget = new RelativeTarget();
                switch ((PlayerNameEvent)gateId)
                {
                    case PlayerNameEvent.GoToActivityLog:
                    {
                        newTarget.SetPath(false, Presentation.StatesGuid, "..");
                        // After returning to the parent, the break ends this coroutine.
                        yield return _status.SetReturn(newTarget);
                        yield return _status.SetBreak ();
                        break;
                    }
                    case PlayerNameEvent.Continue:
                    {
                        PlayerNameContext context = _contextRepo.GetContext<PlayerNameContext>();
                        // The name is read once and captured by the request closure below, so the
                        // request sends the same value that was validated here.
                        string name = context.GetUsernameInput();

                        if (IsUsernameValid(name))
                        {
                            // The factory wraps the call in a closure over name, so the
                            // sub-presentation builds the request instead of this method.
                            IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory(() =>  ProfileService.SetPlayerName(name));
                            // Status code 406 is passed under "TreatErrorAsSuccess".
                            var run = RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                                .AddParameter("RequestFactory", requestFactory)
                                .AddParameter("Text", Lorrorio.Localization.Localization.GetString("Service_Profile_SetUsername"))
                                .AddParameter("AllowCancelOnError", true)
                                .AddParameter("TreatErrorAsSuccess", 406)
                                .Run (new string[] {"GenericBackendServiceRequestState"});

                            yield return _status.SetWait(run);

                            ServiceRequestStatus serviceRequestStatus = run.Current.GetData<ServiceRequestStatus>("ServiceRequestStatus");
                            // On success, the name is stored on the profile and sent to analytics
                            // before the flow returns to the parent.
                            if (serviceRequestStatus.State == ServiceRequestStatusState.Success)
                            {
                                ApplicationContextProxy.UserProfile.Username = name;
                                SingletonBehaviour<MixpanelManager>.Instance.SetUserName(name);

                                newTarget.SetPath(false, Presentation.StatesGuid, "..");
                                yield return _status.SetReturn(newTarget);

                                yield return _status.SetBreak ();
                            }
                            else if (serviceRequestStatus.Error != null && serviceRequestStatus.Error.StatusCode == 406)
                            {
                                // A 406 error shows the blacklist text. Any other failure shows
                                // nothing here, and the loop waits for another Continue.
                                var invalidPopup = RunSubPresentation.Create(_genericPopupPresentation)
                                    .AddParameter ("Layout", "ErrorRetry")
                                    .AddParameter("Title", Localization.GetString("Username_Invalid_Title"))
                                    .AddParameter("Desc", Localization.GetString("Username_Invalid_Text_blacklist"))
                                    .AddParameter ("Button0", Localization.GetString("Username_Invalid_Confirm"))
                                    .Run (new string[] {"GenericPopupState"});

                                yield return _status.SetWait(invalidPopup);
                            }
                        }
                        else
                        {
                            // A name that fails the local check gets the general invalid-name
                            // popup without any backend call.
                            var invalidPopup = RunSubPresentation.Create(_genericPopupPresentation)
                                .AddParameter ("Layout", "ErrorRetry")
                                .AddParameter("Title", Localization.GetString("Username_Invalid_Title"))
                                .AddParameter("Desc", Localization.GetString("Username_Invalid_Text"))
                                .AddParameter ("Button0", Localization.GetString("Username_Invalid_Confirm"))
                                .Run (new string[] {"GenericPopupState"});

                            yield return _status.SetWait(invalidPopup);
                        }

                        break;
                    }
                    default:
                    {
                        break;
                    }
                }
            }

            // Every pass that does not return ends here, including after a popup, so the player
            // can edit the name and press Continue again.
            yield return _status.SetRestart ();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit ()
    {
        var _status = new FlowExecutionStatus();
        while (true)
        {
            yield return _status.SetReady ();

            PlayerNameContext context = _contextRepo.GetContext<PlayerNameContext>();
            // The context's root is destroyed before its scene is unloaded.
            DestroyImmediate(context.Root);

            Scene scene = SceneManager.GetSceneByName(PlayerNameState.SceneName);
            if (scene.IsValid() && scene.isLoaded)
            {
                yield return _status.SetWaitAsyncOperation(SceneManager.UnloadSceneAsync (PlayerNameState.SceneName));
            }

            MainMenuContext mainMenuContext = _contextRepo.HasContext<MainMenuContext>() ? _contextRepo.GetContext<MainMenuContext>() : null;
            // Interaction is re-enabled only when a main menu context exists and _showTopBar was
            // true when Resolve ran.
            if (mainMenuContext != null && _showTopBar)
            {
                mainMenuContext.SetMainMenuInteractable(true);
            }

            yield return _status.SetBreak ();
        }
    }
}
