/*
 * Logs the player in through the Facebook SDK and hands the resulting access token to the user
 * profile. LoginFacebook initializes the SDK when needed, starts LoginProcess, and polls the
 * static login status. That status is filled in by LoginProcess or by the OnFacebookLoggedIn
 * callback. LogoutFacebook clears both the SDK session and the stored Facebook info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using Magic.Backend;
using UnityEngine;

namespace PRIDEREN.Service
{
    public static class FacebookService
    {
        /// <summary>
        /// Shared between the coroutine and the SDK callbacks, and reset to Active at the start of
        /// each login.
        /// </summary>
        static ServiceRequestStatus _loginStatus;

        public static IEnumerator<IServiceRequestStatus> LoginFacebook(bool forceLogin = false)
        {
            _loginStatus = ServiceRequestStatus.Active;

            // FB.Init is asynchronous, so login starts from its callback; until then the loop
            // below keeps yielding Active.
            if (FB.IsInitialized == false)
            {
                FB.Init(() => 
                {
                    if (FB.IsInitialized)
                    {
                        LoginProcess();
                    }
                    else
                    {
                        Debug.Log("Failed to Initialize the Facebook SDK");
                    }
                }, null, null);
            }
            else
            {
                LoginProcess();
            }

            while (_loginStatus.IsActive == true)
            {
                yield return _loginStatus;
            }

            // Any outcome other than Success, including a user cancel, is replaced by the generic
            // Login_Facebook_Error key, so the specific reason is not passed on.
            if (_loginStatus.State != ServiceRequestStatusState.Success)
            {
                yield return ServiceRequestStatus.CreateError("Login_Facebook_Error");
                yield break;
            }

            yield return _loginStatus;
        }

        private static void LoginProcess()
        {
            FB.ActivateApp();
            if (!FB.IsLoggedIn)
            {
                // Logging in to the FB SDK will also eventually handle our own login system InitAsFacebookUser()
                FB.LogInWithReadPermissions(new List<string> { "public_profile", "email", "user_friends" },//basic, email and now friends access
                    OnFacebookLoggedIn);
            }
            else
            {
                // When already logged in, the current token is used directly and no new login
                // request is made; without a token, the stored login info is invalidated and an
                // error is set.
                AccessToken token = AccessToken.CurrentAccessToken;
                if (ApplicationContextProxy.UserProfile != null)
                {
                    if (token != null)
                    {
                        ApplicationContextProxy.UserProfile.InitAsFacebookUser(token.TokenString, token.ExpirationTime, token.UserId);
                        _loginStatus = ServiceRequestStatus.Success;
                    }
                    else
                    {
                        ApplicationContextProxy.UserProfile.InvalidateLoginInfo();
                        _loginStatus = ServiceRequestStatus.CreateError("Facebook Login Error.");
                    }
                }
            }
        }

        private static void OnFacebookLoggedIn(ILoginResult result)
        {
            // Error takes precedence over cancel. Success is set first and downgraded to an error
            // when the result has no access token.
            if (!String.IsNullOrEmpty(result.Error))
            {
                _loginStatus = ServiceRequestStatus.CreateError(result.Error);
            }
            else if (result.Cancelled)
            {
                _loginStatus = ServiceRequestStatus.CreateUserCanceled();
            }
            else
            {
                _loginStatus = ServiceRequestStatus.Success;
                if (ApplicationContextProxy.UserProfile != null)
                {
                    if (result.AccessToken != null)
                    {
                        ApplicationContextProxy.UserProfile.InitAsFacebookUser(result.AccessToken.TokenString, result.AccessToken.ExpirationTime, result.AccessToken.UserId);
                    }
                    else
                    {
                        ApplicationContextProxy.UserProfile.InvalidateLoginInfo();
                        _loginStatus = ServiceRequestStatus.CreateError("Facebook token is null");
                    }
                }
            }
        }
        
        public static IEnumerator<IServiceRequestStatus> LogoutFacebook()
        {
            FB.LogOut();
            // Clears the profile's Facebook info and persists the reset right away; this always
            // reports Success.
            ApplicationContextProxy.UserProfile.ResetFbInfo();
            ApplicationContextProxy.UserProfile.PersistReset();
            yield return ServiceRequestStatus.Success;
        }
    }
}
