/*
 * Signs the player in with Facebook, then either migrates the current account or logs into the
 * backend. Resolve first runs a Facebook login request. On success it calls LoginService.Migrate
 * if the presentation has a "Migrate" parameter, and LoginService.LoginFacebook otherwise. The
 * results update the UserProfile login flags, and most paths fire ApplicationEvents.OnRestart; a
 * user cancel only logs out of Facebook. CheckTransition returns to the parent path "..", and Exit
 * does nothing but yield ready and break.
 */
using Facebook.Unity;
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
using UnityEngine;

public class FacebookLoginState : PresentationStateImplementation
{
    #region Components

    /// <summary>
    /// Used for the Facebook login and the backend Facebook login. Migrate goes through the backend
    /// host, and the 409 conflict prompt through the popup host.
    /// </summary>
    [SerializeField]
    private PresentationHostComponent _genericServiceRequestPresentation;
    [SerializeField]
    private PresentationHostComponent _genericBackendServiceRequestPresentation;
    [SerializeField]
    private PresentationHostComponent _genericPopupPresentation;

    #endregion

    #region IState

    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            var requestFactory =
                ServiceRequestFactory.CreateFactory(
                    () => FacebookService.LoginFacebook(false));
            var run =
                RunSubPresentation.Create(_genericServiceRequestPresentation)
                    .AddParameter("RequestFactory", requestFactory)
                    .AddParameter("Text", Localization.GetString("Service_Facebook_Login"))
                    .AddParameter("AllowCancelOnError", true)
                    .Run("GenericServiceRequestState");
            yield return status.SetWait(run);

            // Read from the host's active target once the run has finished.
            var serviceRequestStatus =
                _genericServiceRequestPresentation.Presentation.ActiveTarget.GetData<IServiceRequestStatus>(
                    "ServiceRequestStatus");
            if (serviceRequestStatus.State == ServiceRequestStatusState.Success)
            {
                // The "Migrate" parameter chooses account migration over a plain Facebook backend
                // login.
                if (Presentation.HasParameter("Migrate"))
                {
                    requestFactory =
                       ServiceRequestFactory.CreateFactory(LoginService.Migrate);
                    run =
                        RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                            .AddParameter("RequestFactory", requestFactory)
                            .AddParameter("Text", Localization.GetString("Service_Migrate"))
                            .AddParameter("TreatErrorAsSuccess", 409)
                            .Run("GenericBackendServiceRequestState");
                    yield return status.SetWait(run);

                    var migrateStatus =
                        run.Current.GetData<ServiceRequestStatus>("ServiceRequestStatus");
                    // A 409 error leads to a No/Yes popup. Other errors and cancels fall to the
                    // last else, which reverts to a guest.
                    if (migrateStatus.State == ServiceRequestStatusState.Error && migrateStatus.Error.StatusCode == 409)
                    {
                        var confirmationPopup = RunSubPresentation.Create(_genericPopupPresentation)
                            .AddParameter("Layout", "ErrorRetryCancel")
                            .AddParameter("Title", Localization.GetString("Basic_Popup_Warning_Title"))
                            .AddParameter("Desc", Localization.GetString("Service_Migrate_FBAcountAlreadyExists"))
                            .AddParameter("Button0", Localization.GetString("General_NoButton"))
                            .AddParameter("Button1", Localization.GetString("General_YesButton"))
                            .Run("GenericPopupState");
                        yield return status.SetWait(confirmationPopup);

                        // Yes (Button1) logs into the existing Facebook account and restarts only
                        // if that login succeeds.
                        if (confirmationPopup.Current.Name == GenericPopupEvents.Button1.ToString())
                        {
                            requestFactory =
                                ServiceRequestFactory.CreateFactory(LoginService.LoginFacebook);
                            run =
                                RunSubPresentation.Create(_genericServiceRequestPresentation)
                                    .AddParameter("RequestFactory", requestFactory)
                                    .AddParameter("Text", Localization.GetString("Service_Login_LoginFacebook"))
                                    .AddParameter("AllowCancelOnError", true)
                                    .Run("GenericServiceRequestState");
                            yield return status.SetWait(run);

                            serviceRequestStatus =
                                    _genericServiceRequestPresentation.Presentation.ActiveTarget.GetData<IServiceRequestStatus>(
                                        "ServiceRequestStatus");
                            if (serviceRequestStatus.State == ServiceRequestStatusState.Success)
                            {
                                // The saved encounter-unlock key is cleared before the profile is
                                // switched and the app restarts.
                                if (PlayerPrefs.HasKey("LastEncounterUnlock"))
                                {
                                    PlayerPrefs.DeleteKey("LastEncounterUnlock");
                                }
                                ApplicationContextProxy.UserProfile.ValidInfo = true;
                                ApplicationContextProxy.UserProfile.FacebookAutoLogin = true;
                                ApplicationContextProxy.UserProfile.GuestAutoLogin = false;
                                ApplicationContextProxy.UserProfile.Save();
                                ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(
                                    ApplicationEvents.OnRestart);
                            }
                            else
                            {
                                // A failed login invalidates the login info, with no Facebook
                                // logout and no restart.
                                ApplicationContextProxy.UserProfile.InvalidateLoginInfo();
                            }
                        }

                        // No (Button0) drops the Facebook info and keeps playing as a guest with
                        // the current profile id and token, without a restart. Any other popup
                        // result runs neither branch.
                        if (confirmationPopup.Current.Name == GenericPopupEvents.Button0.ToString())
                        {
                            ApplicationContextProxy.UserProfile.ResetFbInfo();
							ApplicationContextProxy.UserProfile.InitAsGuestUser(ApplicationContextProxy.UserProfile.ProfileId, ApplicationContextProxy.UserProfile.Token);
                            ApplicationContextProxy.UserProfile.InitTutorials();
                        }
                    }
                    else if (migrateStatus.State == ServiceRequestStatusState.Success)
                    {
                        // Migration succeeded: Facebook auto-login replaces guest auto-login, the
                        // profile is saved, and the app restarts. ValidInfo is not changed here.
                        ApplicationContextProxy.UserProfile.FacebookAutoLogin = true;
                        ApplicationContextProxy.UserProfile.GuestAutoLogin = false;
                        ApplicationContextProxy.UserProfile.Save();
                        ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(
                            ApplicationEvents.OnRestart);
                    }
                    else
                    {
                        // Reverts to a guest with the current profile id and token, reinitializes
                        // tutorials, then restarts.
                        ApplicationContextProxy.UserProfile.ResetFbInfo();
						ApplicationContextProxy.UserProfile.InitAsGuestUser(ApplicationContextProxy.UserProfile.ProfileId, ApplicationContextProxy.UserProfile.Token);
                        ApplicationContextProxy.UserProfile.InitTutorials();
                        ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.OnRestart);
                    }
                }
                else
                {
                    // Without "Migrate", the Facebook session is used for a plain backend login.
                    requestFactory =
                        ServiceRequestFactory.CreateFactory(
                            LoginService.LoginFacebook);
                    run =
                        RunSubPresentation.Create(_genericServiceRequestPresentation)
                            .AddParameter("RequestFactory", requestFactory)
                            .AddParameter("Text", Localization.GetString("Service_Login_LoginFacebook"))
                            .AddParameter("AllowCancelOnError", true)
                            .Run("GenericServiceRequestState");
                    yield return status.SetWait(run);

                    serviceRequestStatus =
                        _genericServiceRequestPresentation.Presentation.ActiveTarget.GetData<IServiceRequestStatus>(
                            "ServiceRequestStatus");
                    if (serviceRequestStatus.State == ServiceRequestStatusState.Success)
                    {

                        // Success marks the profile valid and switches to Facebook auto-login;
                        // there is no restart on this path.
                        ApplicationContextProxy.UserProfile.ValidInfo = true;
                        ApplicationContextProxy.UserProfile.FacebookAutoLogin = true;
                        ApplicationContextProxy.UserProfile.GuestAutoLogin = false;
                        ApplicationContextProxy.UserProfile.Save();
                    }
                    else
                    {
                        // The failure is tracked as a failed Facebook login, then the session is
                        // logged out, the login info is invalidated and the app restarts.
                        SingletonBehaviour<MixpanelManager>.Instance.TrackLogin("Facebook", false);
                        FB.LogOut();
                        ApplicationContextProxy.UserProfile.InvalidateLoginInfo();
                        ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(
                            ApplicationEvents.OnRestart);
                    }
                }
            }
            else if (serviceRequestStatus.State == ServiceRequestStatusState.UserCanceled)
            {
                // A user cancel only logs out of Facebook; the profile is left as it was and the
                // app does not restart.
                FB.LogOut();
            }
            else
            {
                // Any other state of the Facebook request logs out, invalidates the login info and
                // restarts.
                FB.LogOut();
                ApplicationContextProxy.UserProfile.InvalidateLoginInfo();
                ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.OnRestart);
            }
            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            var relativeTarget = new RelativeTarget();
            // Sets the parent path ".." with no data, so every pass returns there.
            relativeTarget.SetPath(false, Presentation.StatesGuid, "..");
            yield return status.SetReturn(relativeTarget);
            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit()
    {
        var status = new FlowExecutionStatus();
        while (true)
        {
            yield return status.SetReady();
            yield return status.SetBreak();
        }
    }

    #endregion

}
