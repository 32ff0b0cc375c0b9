/*
 * Runs a guest login as a flow coroutine. It reads credentials from the shared keychain and, on
 * iPhone only, from a private keychain group. When the private group holds a different id, it
 * reconciles the two, asking the server whether the shared account still exists before choosing
 * one. If no password is known afterwards, it requests new credentials and stores them, then logs
 * in through the generic service-request sub-presentation and records the result on the user
 * profile. When neither keychain read succeeds, it shows a permission error popup instead of
 * logging in.
 */
using System;
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.FabricCrashlytics;
using Lorrorio.Localization;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using PRIDEREN.Service;
using UnityEngine;

public class GuestLoginState : PresentationStateImplementation
{
	/// <summary>
	/// Keychain access group passed to every read and delete of the private guest entry below;
	/// shared keychain calls omit it.
	/// </summary>
	private const string PrivateKeychainGroup = "TEAMID0000.com.example.guestkeychain";

	[SerializeField]
	private PresentationHostComponent	_genericServiceRequestPresentation;
	[SerializeField]
	private PresentationHostComponent	_genericPopupPresentation;

	public override IEnumerator<FlowExecutionStatus> Resolve()
	{
        FlowExecutionStatus status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

			string guestId;
			string guestPassword;
			// These start empty because the private read is skipped off iPhone (the &&
			// short-circuits and the out arguments stay unassigned), so the reconciliation check
			// below then sees no private id.
			string guestIdPrivate = string.Empty;
			string guestPasswordPrivate = string.Empty;

			bool guestFromShared = KeyChainBinding.GetKeyChainData(out guestId, out guestPassword);
			Debug.Log("PrivateKeychainGroup = " + PrivateKeychainGroup);
			bool guestFromPrivate = Application.platform == RuntimePlatform.IPhonePlayer && KeyChainBinding.GetKeyChainData(out guestIdPrivate, out guestPasswordPrivate, PrivateKeychainGroup);

			CrashlyticsBridge.SetupPlayerIdentifier(guestId);
			Debug.LogFormat("guestFromShared = {0}, guestFromPrivate = {1}", guestFromShared, guestFromPrivate);
			
			if (guestFromShared || guestFromPrivate)
			{
				bool revertedAccount = false;
				// Reconciliation only runs when the private store has an id that differs from the
				// shared one; an empty or equal private id falls straight through to logging in
				// with the shared data.
				if (!string.IsNullOrEmpty(guestIdPrivate) && !guestIdPrivate.Equals(guestId))
				{
					Debug.Log("Found data in private keychain");
					if (!string.IsNullOrEmpty(guestId))
					{
						Debug.Log("Found data in shared keychain, checking with server");
						// The lambda captures these copies, so reassigning guestId further down
						// cannot change the credentials this server check sends.
						string currentId = guestId;
						string currentPassword = guestPassword;
						IServiceRequestFactory sharedKeyRequesFactory = ServiceRequestFactory.CreateFactory(() => { return LoginService.FakeLoginGuest(currentId, currentPassword); });
						IEnumerator<Target> runSharedKey = RunSubPresentation.Create(_genericServiceRequestPresentation)
																							 .AddParameter("RequestFactory", sharedKeyRequesFactory)
																							 .AddParameter("Text", Localization.GetString("Service_Login_LoginGuest"))
																							 .AddParameter("AllowCancelOnError", false)
																							 .Run("GenericServiceRequestState");
						// Once the sub-presentation ends, its Current target carries the
						// ServiceRequestStatus read next; errors here cannot be cancelled by the
						// user.
						yield return status.SetWait(runSharedKey);
						ServiceRequestStatus sharedKeyRequestStatus = runSharedKey.Current.GetData<ServiceRequestStatus>("ServiceRequestStatus");
						ServiceResponseFakeInit sharedKeyData = sharedKeyRequestStatus.Payload as ServiceResponseFakeInit;
						if (sharedKeyRequestStatus.State == ServiceRequestStatusState.Success)
						{
							// The shared account counts as unusable when the payload is missing,
							// has no Created_at, or has a Disabled_at; a payload with Created_at
							// set and Disabled_at empty keeps the shared credentials.
							if (sharedKeyData == null || string.IsNullOrEmpty(sharedKeyData.Created_at) || !string.IsNullOrEmpty(sharedKeyData.Disabled_at))
							{
								Debug.Log("Account in shared keychain does not exist or has been migrated, using private keychain data");
								guestId = guestIdPrivate;
								guestPassword = guestPasswordPrivate;
								KeyChainBinding.SetKeyChainData(guestId, guestPassword);
							}
							else
							{
								revertedAccount = true;
								Debug.Log("Account in shared keychain is valid, reverting to it.");
							}
							
							// Both successful outcomes delete the private entry, so reconciliation
							// is done once the check succeeds; a failed check leaves it in place
							// to be retried on a later resolve.
							KeyChainBinding.DeleteKeyChainData(PrivateKeychainGroup);
						}
						else
						{
							//Server check failed, ignore and pretend nothing is weird. Migration will be postponed
							Debug.Log("Server check failed, postponing migration.");
						}
					}
					else
					{
						// With no shared id, the private credentials are promoted into the shared
						// keychain and the private copy is removed.
						Debug.Log("No data in shared keychain, using private keychain data");
						guestId = guestIdPrivate;
						guestPassword = guestPasswordPrivate;
						KeyChainBinding.SetKeyChainData(guestId, guestPassword);
						KeyChainBinding.DeleteKeyChainData(PrivateKeychainGroup);
					}
				}

				Debug.Log("guestPassword set = " + !string.IsNullOrEmpty(guestPassword));
				// An empty password triggers a credential request, whether it came from an empty
				// keychain entry or from no entry at all.
				if (string.IsNullOrEmpty(guestPassword))
				{
					IServiceRequestFactory requestIdFactory = ServiceRequestFactory.CreateFactory(LoginService.RequestGuestId);
					IEnumerator<Target> runRequestId = RunSubPresentation.Create(_genericServiceRequestPresentation)
																						 .AddParameter("RequestFactory", requestIdFactory)
																						 .AddParameter("Text", Localization.GetString("Service_Login_RequestId"))
																						 .Run("GenericServiceRequestState");
					yield return status.SetWait(runRequestId);
					ServiceRequestStatus requestIdStatus = runRequestId.Current.GetData<ServiceRequestStatus>("ServiceRequestStatus");
					ServiceResponseGenerateCredential credential = requestIdStatus.Payload as ServiceResponseGenerateCredential;
					// Failure invalidates the login info and ends this attempt without logging in;
					// continue then returns to the top of the loop.
					if (requestIdStatus.State != ServiceRequestStatusState.Success || credential == null)
					{
						ApplicationContextProxy.UserProfile.InvalidateLoginInfo();
						yield return status.SetBreak();
						continue;
					}
					guestId = credential.Identifier;
					guestPassword = credential.Password;
					// Stored in the shared keychain before logging in, so a later resolve reuses
					// them even if the login below fails.
					KeyChainBinding.SetKeyChainData(credential.Identifier, credential.Password);
				}

				// This lambda captures guestId and guestPassword themselves, so it sends the
				// values they hold after reconciliation and credential generation.
				IServiceRequestFactory requestFactory = ServiceRequestFactory.CreateFactory(() => { return LoginService.LoginGuest(guestId, guestPassword); });
				IEnumerator<Target> run = RunSubPresentation.Create(_genericServiceRequestPresentation)
																						.AddParameter("RequestFactory", requestFactory)
																						.AddParameter("Text", Localization.GetString("Service_Login_LoginGuest"))
																						.AddParameter("AllowCancelOnError", true)
																						.Run("GenericServiceRequestState");
				yield return status.SetWait(run);

				ServiceRequestStatus serviceRequestStatus = run.Current.GetData<ServiceRequestStatus>("ServiceRequestStatus");
				// Any state other than Success invalidates the login info; success marks the
				// profile valid, switches auto-login to guest and saves it.
				if (serviceRequestStatus.State == ServiceRequestStatusState.Success)
				{
					ApplicationContextProxy.UserProfile.ValidInfo = true;
					ApplicationContextProxy.UserProfile.GuestAutoLogin = true;
					ApplicationContextProxy.UserProfile.FacebookAutoLogin = false;
					ApplicationContextProxy.UserProfile.Save();

					// The revert event is only sent after a successful login that kept the shared
					// account, and it reports the discarded private id.
					if (revertedAccount)
					{
						SingletonBehaviour<MixpanelManager>.Instance.TrackAccountRevert(guestIdPrivate);
					}
				}
				else
				{
					ApplicationContextProxy.UserProfile.InvalidateLoginInfo();
				}

				yield return status.SetBreak();
			}
			else
			{
				// Reached when neither keychain read reported data; the popup only informs, and
				// the state then breaks without a login.
				IEnumerator<Target> errorPopup = RunSubPresentation.Create(_genericPopupPresentation)
															 .AddParameter("Layout", "InfoPopup")
															 .AddParameter("Title", Localization.GetString("Guest_PermissionError_Title").ToUpper())
															 .AddParameter("Desc", Localization.GetString("Guest_PermissionError_Description"))
															 .Run("GenericPopupState");
				yield return status.SetWait(errorPopup);

				yield return status.SetBreak(); 
			}
		}
	}
	
	public override IEnumerator<FlowExecutionStatus> CheckTransition()
	{
		FlowExecutionStatus	status = new FlowExecutionStatus();
		while (true)
		{
			yield return status.SetReady();

            RelativeTarget relativeTarget = new RelativeTarget();
            // Always returns to the parent state, whatever the login outcome was.
            relativeTarget.SetPath(false, Presentation.StatesGuid, "..");
            yield return status.SetReturn(relativeTarget);
			yield return status.SetBreak();
		}
	}
    
    public override IEnumerator<FlowExecutionStatus> Exit()
    {
	    FlowExecutionStatus	status = new FlowExecutionStatus();
	    while (true)
	    {
		    yield return status.SetReady();

		    yield return status.SetBreak();
	    }
    }
}
