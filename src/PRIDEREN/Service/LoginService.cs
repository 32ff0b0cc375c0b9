/*
 * Wraps backend calls for credential creation, guest and Facebook login, account migration and
 * token refresh as coroutines that yield service status. Each creates a server promise and
 * registers fulfilled and failed callbacks that replace a captured local status. It yields that
 * status on every step while it stays Active, then yields the final status once more. The
 * successful login paths write the account id, token and identifier into the shared user profile.
 * They then push profile, inventory and tutorial data through ProfileService, rebuild the models
 * and send launch and login analytics events.
 */
using System.Collections.Generic;
using Lorrorio.Unity.AssetBundleManager.Promises;
using Magic.Backend;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Service
{
    public static class LoginService
    {
        /// <summary>
        /// Asks the backend to generate credentials, passing an empty string. On success the status
        /// carries the response payload.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> RequestGuestId()
        {
            // Prepare for failure
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            // Create a promise and add callbacks
            Backend.ServerPromise<ServiceResponseGenerateCredential> promise = ApplicationContextProxy.Backend.GenerateCredentials(string.Empty);
            // The lambda assigns the captured status, so the wait loop below sees the change on
            // its next step.
            promise.AddFulfilled((ServiceResponseGenerateCredential payload) =>
            {
                status = ServiceRequestStatus.CreateSuccess(payload);
            });
            promise.AddFailed((ServiceRequestError reason) =>
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });

            // Wait for promise to complete
            while (status.IsActive)
            {
                // Yields only while the status is Active. The loop ends only after one of the
                // callbacks has assigned a final status.
                yield return status;
            }
            // Yields the final status once, so the caller's last item is the success or the error.
            yield return status;
        }
        
        public static IEnumerator<IServiceRequestStatus> LoginGuest(string id, string password)
        {
            // Prepare for failure
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            // Create a promise and add callbacks
            Backend.ServerPromise<ServiceResponseInit> promise = ApplicationContextProxy.Backend.PlayerInitGuest(id, password);
            promise.AddFulfilled((ServiceResponseInit payload) =>
            {
                ServerAccount account = payload.Account;
                // A fulfilled promise with no account is still reported as an error, with the
                // logged message as its text.
                if (account == null)
                {
                    string sErr = "Request for Account info was [null], this may indicate that a game service is not running.";
                    Debug.LogError(sErr);
                    status = ServiceRequestStatus.CreateError(sErr);
                }
                else
                {
                    // The profile is set up as a guest before the identifier and the server data
                    // are applied.
                    ApplicationContextProxy.UserProfile.InitAsGuestUser(account.Account_id.ToString(), account.Token);
                    ApplicationContextProxy.UserProfile.Identifier = account.Identifier;

                    ProfileService.SetProfile(payload.Profile);
                    ProfileService.SetInventory(payload.Inventory);
                    ProfileService.SetTutorialInfo(payload.Profile);

                    Lorrorio.FabricCrashlytics.CrashlyticsBridge.SetupPlayerName(payload.Profile.Account_id.ToString());

                    ApplicationContextProxy.UserProfile.InitTutorials();
                    // The third argument is true here and false in LoginFacebook.
                    ApplicationContextProxy.UserProfile.RebuildModels(true, false, true);

                    // Send launch event
                    if (account.Is_new)
                    {
                        // Is_new selects the first-launch event rather than the plain launch
                        // event. The login event is then sent as successful in either case.
                        Lorrorio.Core.SingletonBehaviour<MixpanelManager>.Instance.TrackFirstLaunch();
                    }
                    else 
                    {
                        Lorrorio.Core.SingletonBehaviour<MixpanelManager>.Instance.TrackLaunch();
                    }

                    Lorrorio.Core.SingletonBehaviour<MixpanelManager>.Instance.TrackLogin("Guest", true);

                    // Succeeds without a payload, unlike the other methods here.
                    status = ServiceRequestStatus.Success;
                }
            });
            promise.AddFailed((ServiceRequestError reason) =>
            {
                Debug.LogError(reason);
                // A failed request is also tracked as an unsuccessful guest login.
                Lorrorio.Core.SingletonBehaviour<MixpanelManager>.Instance.TrackLogin("Guest", false);
                status = ServiceRequestStatus.CreateError(reason);
            });
            
            // Wait for promise to complete
            while (status.IsActive)
            {
                yield return status;
            }
            yield return status;
        }

        /// <summary>
        /// Only wraps the response payload. Unlike LoginGuest, it changes no profile state and
        /// sends no analytics.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> FakeLoginGuest(string id, string password)
        {
            // Prepare for failure
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            // Create a promise and add callbacks
            Backend.ServerPromise<ServiceResponseFakeInit> promise = ApplicationContextProxy.Backend.FakeInitGuest(id, password);
            promise.AddFulfilled((ServiceResponseFakeInit payload) =>
            {
                status = ServiceRequestStatus.CreateSuccess(payload);
            });
            promise.AddFailed((ServiceRequestError reason) =>
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });
            
            // Wait for promise to complete
            while (status.IsActive)
            {
                yield return status;
            }
            yield return status;
        }

        /// <summary>
        /// Reads FbId and FbToken from the user profile, so both must be set before this runs.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> LoginFacebook()
        {
            // Prepare for failure
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            // Create a promise and add callbacks
            Backend.ServerPromise<ServiceResponseInit> promise = ApplicationContextProxy.Backend.PlayerInitFacebook(ApplicationContextProxy.UserProfile.FbId, ApplicationContextProxy.UserProfile.FbToken);
            promise.AddFulfilled((ServiceResponseInit payload) =>
            {
                ServerAccount account = payload.Account;
                if (account == null)
                {
                    // A missing account gives the "Login_Facebook_Error" key, and the early return
                    // skips every profile and analytics update.
                    status = ServiceRequestStatus.CreateError(null, "Login_Facebook_Error");
                    return;
                }
                ApplicationContextProxy.UserProfile.CompleteFacebookUserInformation(account.Account_id.ToString(), account.Token);
                ApplicationContextProxy.UserProfile.Identifier = account.Identifier;

                ProfileService.SetProfile(payload.Profile);
                ProfileService.SetInventory(payload.Inventory);
                ProfileService.SetTutorialInfo(payload.Profile);

                ApplicationContextProxy.UserProfile.InitTutorials();
                ApplicationContextProxy.UserProfile.RebuildModels(true, false, false);

                // Send launch event
                if (account.Is_new)
                {
                    Lorrorio.Core.SingletonBehaviour<MixpanelManager>.Instance.TrackFirstLaunch();
                }
                else 
                {
                    Lorrorio.Core.SingletonBehaviour<MixpanelManager>.Instance.TrackLaunch();
                }

                Lorrorio.Core.SingletonBehaviour<MixpanelManager>.Instance.TrackLogin("Facebook", true);

                status = ServiceRequestStatus.CreateSuccess(payload);
            });
            promise.AddFailed((ServiceRequestError reason) =>
            {
                Debug.LogError(reason);
                Lorrorio.Core.SingletonBehaviour<MixpanelManager>.Instance.TrackLogin("Facebook", false);
                // The error carries both the server reason and the same key used for a missing
                // account.
                status = ServiceRequestStatus.CreateError(reason, "Login_Facebook_Error");
            });

            // Wait for promise to complete
            while (status.IsActive)
            {
                yield return status;
            }
            yield return status;
        }
        
        /// <summary>
        /// Sends the current Facebook id and token to the backend. On success it marks the profile
        /// as Facebook using its existing ProfileId and Token, not new ones.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> Migrate()
        {
            // Prepare for failure
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            // Create a promise and add callbacks
            Backend.ServerPromise promise = ApplicationContextProxy.Backend.PlayerMigrate(ApplicationContextProxy.UserProfile.FbId, ApplicationContextProxy.UserProfile.FbToken);
            promise.AddFulfilled((ServiceResponseEmpty payload) =>
            {
                ApplicationContextProxy.UserProfile.CompleteFacebookUserInformation(ApplicationContextProxy.UserProfile.ProfileId, ApplicationContextProxy.UserProfile.Token);
                status = ServiceRequestStatus.CreateSuccess(payload);
            });
            promise.AddFailed((ServiceRequestError reason) =>
            {
                Debug.LogError(reason);
                status = ServiceRequestStatus.CreateError(reason);
            });
            
            // Wait for promise to complete
            while (status.IsActive)
            {
                yield return status;
            }
            yield return status;
        }
        
        /// <summary>
        /// Refreshes the session token. It uses the Facebook credentials when the profile has them,
        /// otherwise the guest id and password stored in the keychain. The profile is read once,
        /// before the request starts.
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> GenerateToken()
        {
            UserProfile profile = ApplicationContextProxy.UserProfile;
            
            // Prepare for failure
            ServiceRequestStatus status = ServiceRequestStatus.Active;

            // Create a promise and add callbacks
            GenericPromise<ServerAccount, ServiceRequestError> promise;
            if (profile.HasFacebook)
            {
                promise = ApplicationContextProxy.Backend.GenerateTokenFb(profile.FbId, profile.FbToken);
            }
            else
            {
                // Reads the stored guest id and password out of the keychain.
                KeyChainBinding.GetKeyChainData(out string id, out string pwd);
                promise = ApplicationContextProxy.Backend.GenerateTokenGuest(id, pwd);
            }
            promise.AddFulfilled((ServerAccount payload) =>
            {
                // Only the token is replaced. The rest of the profile is left as it was.
                profile.ReInitToken(payload.Token);
                status = ServiceRequestStatus.CreateSuccess(payload);
            });
            promise.AddFailed((ServiceRequestError reason) =>
            {
                Debug.LogError(reason);

                status = ServiceRequestStatus.CreateError(reason);
            });

            // Wait for promise to complete
            while (status.IsActive)
            {
                yield return status;
            }
            yield return status;
        }
    }
}
