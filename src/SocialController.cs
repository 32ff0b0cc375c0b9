/*
 * Runs the social invite screen. `Start` shows either the username subtitle or a placeholder, plus
 * a rewarded-invite counter. Invites go out by email or SMS, which open a URL for the device to
 * handle, or as a Facebook app request, and each channel is tracked in analytics first. After an
 * invite the backend is told, but only while the profile has rewarded invites left. When that
 * request succeeds, the configured invite reward replaces `RewardController.CurrentRewards` and
 * the claim-reward event is raised.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using TMPro;
using UnityEngine.UI;

using Lorrorio.Core;
using Lorrorio.Unity.BuildTools;
using Lorrorio.Localization;

using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Service;

using Facebook.Unity;


public class SocialController : MonoBehaviour
{
    [SerializeField]
    private InputField  _referralCode;

    [SerializeField]
    private TextMeshProUGUI _usernameSubtitle;

    [SerializeField]
    private GameObject  _noUsernameSubtitle;

    [SerializeField]
    private TextMeshProUGUI _inviteLeft;

    [SerializeField]
    private MainMenuEventDispatcher _mainMenuEventDispatcher;

    private void Start()
    {
        bool lNoUserName = string.IsNullOrEmpty(ApplicationContextProxy.UserProfile.Username);
        _noUsernameSubtitle.SetActive(lNoUserName);                  
        _usernameSubtitle.gameObject.SetActive(!lNoUserName);
        // The subtitle text is formatted even when hidden, with the username as the single
        // placeholder.
        _usernameSubtitle.text = string.Format(Localization.GetString("Referral_Code_Playername_Code"), ApplicationContextProxy.UserProfile.Username);

        RefreshInviteCount();
    }

    public void RefreshInviteCount()
    {
        IGameConfigurationDatabase gcdb = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();

        int lRewardedInviteMaxCount = gcdb.GetConfigurationValue<int>("rewarded_invite_max_count");
        // The counter reads used/max; for example 2 rewarded invites and a maximum of 5 give
        // "2/5", which is then placed into the localized text.
        string lRewardedInviteLeft = string.Format("{0}/{1}", ApplicationContextProxy.UserProfile.RewardedInviteCount, lRewardedInviteMaxCount);
        _inviteLeft.text = string.Format(Localization.GetString("Referral_Invite_Friends_Number"), lRewardedInviteLeft);
    }

    public void RefreshCode()
    {
        _referralCode.text = ApplicationContextProxy.UserProfile.ReferralCode;
    }


    private string EscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    private string GetMessage()
    {
        // The localized message takes username as {0}, referral code as {1} and store URL as {2}.
        var lMessageBody = string.Format(Localization.GetString("Referral_Invite_Message"), 
                                ApplicationContextProxy.UserProfile.Username, 
                                ApplicationContextProxy.UserProfile.ReferralCode,
                                BuildInfo.StoreUrl);

        return lMessageBody;
    }   


    //------------------------------------------------------------------------
    // Email invite
    //------------------------------------------------------------------------
    public void SendCodeByEmail()
    {
        SingletonBehaviour<MixpanelManager>.Instance.TrackSocialInvite("Email");

        string lMessageBody = EscapeURL(GetMessage());
        string lSubject = EscapeURL(Localization.GetString("Referral_Invite_Message_Subject"));
        
        // Subject and body are escaped separately and no recipient is given, so the mail app opens
        // with an empty To field.
        string lUrl = string.Format("mailto:?subject={0}&body={1}", lSubject, lMessageBody);

        Debug.Log("trying to open : " + lUrl);
        Application.OpenURL(lUrl);

        // The backend is told as soon as the URL is opened, whether or not the user actually sends
        // the message.
        SendInviteToBackEnd();
    }

    //------------------------------------------------------------------------
    // SMS invite
    //------------------------------------------------------------------------
    public void SendCodeBySMS()
    {
        SingletonBehaviour<MixpanelManager>.Instance.TrackSocialInvite("SMS");
        string lMessageBody = EscapeURL(GetMessage());
        
        string lUrl = null;

        lUrl = string.Format("sms:?body={0}", lMessageBody);

        Application.OpenURL(lUrl);

        SendInviteToBackEnd();
    }

    //------------------------------------------------------------------------
    // FACEBOOK invite
    //------------------------------------------------------------------------
    public void SendCodeByFacebook()
    {
        if (!FB.IsInitialized)
        {
            // `SendInvite` runs as the init callback, so the request waits until the SDK is ready.
            FB.Init(SendInvite);
        }
        else
        {
            SendInvite();
        }        
    }    

    private void SendInvite()
    {
        SingletonBehaviour<MixpanelManager>.Instance.TrackSocialInvite("Facebook");

        string lMessage = Localization.GetString("Facebook_Invite_With_Referral");
        var lString = string.Format(lMessage, ApplicationContextProxy.UserProfile.ReferralCode);
        var lMessageBody = lString;

        // The "app_non_users" filter limits the request dialog to friends who do not use the app.
        List<object> lFilters = new List<object>{"app_non_users"};
        FB.AppRequest(lMessageBody, null, lFilters, null, null, null, null, pResult =>
        {
            // The backend is told only when the dialog returned no error and at least one
            // recipient.
            if (pResult != null && string.IsNullOrEmpty(pResult.Error) && pResult.To != null && pResult.To.Any())
            {
                SendInviteToBackEnd();
            }

            if (!string.IsNullOrEmpty(pResult.Error))
            {                
                string title = "General_ErrorRetry_Header";
                string desc = pResult.Error;
                // The raw Facebook error text becomes the popup description, while title and
                // button are localization keys.
                _mainMenuEventDispatcher.Parameter = new GenericPopupParameters 
                {
                    Layout = "ErrorRetry",
                    Title = title,
                    Desc = desc,
                    Button0 = "General_OkButton"
                };

                _mainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DisplayGenericPopup);
            }
        });
    }

    private void SendInviteToBackEnd()
    {
        // With no rewarded invites left no request is queued, so no reward is granted.
        if (ApplicationContextProxy.UserProfile.HasRewardedInviteLeft())
        {
            StartCoroutine(DoSendInviteToBackend());
        }
    }

    private IEnumerator DoSendInviteToBackend()
    {
        var lFactory = ServiceRequestFactory.CreateFactory(ProfileService.ReferralInvite);

        BackendServiceRequestRepo repo = ApplicationContextProxy.BackendServiceRequestRepo;
        // The request is queued with a waiting popup and may be cancelled on error; the repository
        // returns an id that is polled each frame below.
        int requestId = repo.QueueBackendServiceRequest(Localization.GetString("Service_Validate_code"), lFactory, new BackendServiceRequestSettings(true, false, -1, null, false, false) { AllowCancelOnError = true, ShowWaitingPopup = true });
        while (!repo.IsBackendServiceRequestCompleted(requestId))
        {
            yield return null;
        }

        if(repo.IsBackendServiceRequestSuccessful(requestId))
        {
            var lGameConfigDatabse = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
            var lReward = lGameConfigDatabse.GetConfiguration("rewarded_invite_reward");
            var lRewardData = lReward.GetComponent<RewardsData>();
            // Cleared first so the pending rewards hold only this invite's reward before the claim
            // event fires.
            RewardController.CurrentRewards.Clear();
            RewardController.CurrentRewards.AddRange(lRewardData.Rewards);
            // Raised after the list is filled so handlers of the claim event see the new reward.
            ApplicationContextProxy.ApplicationContext.ApplicationDispatcher.TriggerEvent(ApplicationEvents.OnClaimReward);
        }           
            
    }
}
