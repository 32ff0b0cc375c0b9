/*
 * Fills the referral code field from a Facebook app link. On the first `Start` for a user with no
 * referrer, it initializes the Facebook SDK if needed and reads the launch app link. If that link
 * has no "referral=" it falls back to the deferred app link. `ValidateCode` only raises an event
 * for other code to check the code, and `OnValidationSuccess` and `OnValidationFailure` are the
 * callbacks that show or hide the referral panels.
 */
using Lorrorio.Core;
using PRIDEREN.Events;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;


public class ReferralCodeController : MonoBehaviour
{
    [SerializeField]
    private InputField _referralCode;

    [SerializeField]
    public GameObject _referralRoot;

    [SerializeField]
    public GameObject _referralAvailable;

    [SerializeField]
    private SocialEventDispatcher _eventDispatcher;

    public string Code
    {
        get { return _referralCode.text; }
    }

    private void Start ()
    {
        // A non-empty referrer id means this user has already been referred.
        var lHasReferrerId = !string.IsNullOrEmpty(ApplicationContextProxy.UserProfile.ReferrerId);

        // The PlayerPrefs flag is written before the fetch, so the automatic fetch runs once per
        // device even if no code is found.
        if (lHasReferrerId == false && !PlayerPrefs.HasKey("FirstTimeReferralCode"))
        {
            PlayerPrefs.SetInt("FirstTimeReferralCode",1);
            FetchLink();
        }

        // The "referral available" panel is shown only to users without a referrer.
        _referralAvailable.gameObject.SetActive(!lHasReferrerId);
    }

    public void FetchLink()
    {
        // Both branches end in `GetLink`; when the SDK is not ready the call waits for the `Init`
        // callback.
        if (!FB.IsInitialized)
        {
            FB.Init(() =>
                    {
                    GetLink();
                    }
                );
        }
        else
        {
            GetLink();
        }
    }

    private void GetLink()
    {
        // The code is the text after "referral=". For example, "…?referral=ABC" gives "ABC". A
        // URL with more parameters keeps only the part up to the next '&' or '#'.
        FB.GetAppLink((result) =>
                  {
                      Debug.Log("Target URL : " + result.TargetUrl);

                      // Check for a referral link
                      if (!string.IsNullOrEmpty(result.TargetUrl) && result.TargetUrl.Contains("referral="))
                      {
                          string lQuery = result.TargetUrl.Substring(result.TargetUrl.IndexOf("referral=") + "referral=".Length);
                          string[] lStringSeparator = lQuery.Split('&', '#');
                          // A query such as "referral=&x" splits into an empty first part, which
                          // the empty check below rejects, leaving the field and panel untouched.
                          if (lStringSeparator.Length > 0 )
                          {
                              string lCode = lStringSeparator[0];
                              if (!string.IsNullOrEmpty(lCode))
                              {
                                  _referralCode.text = lCode;
                                  _referralRoot.SetActive(true);
                              }
                          }
                      }
                      else 
                      {
                        // Not a valid link. Try again with a Deferred Link
                        FetchDeferredLink();
                      }
                    });
    }

    private void FetchDeferredLink()
    {
        FB.Mobile.FetchDeferredAppLinkData((result) =>
            {

                Debug.Log("Deferred Target URL : " + result.TargetUrl);
                if (!string.IsNullOrEmpty(result.TargetUrl) && result.TargetUrl.Contains("referral="))
                {
                    string lQuery = result.TargetUrl.Substring(result.TargetUrl.IndexOf("referral=") + "referral=".Length);
                    string[] lStringSeparator = lQuery.Split('&', '#');
                    if (lStringSeparator.Length > 0 )
                    {
                        string lCode = lStringSeparator[0];
                        // Unlike `GetLink`, an empty code is still written and `_referralRoot` is
                        // not activated here.
                        _referralCode.text = lCode;
                    }
                }
            });
    }

    public void ValidateCode()
    {
        var lReferralCode = _referralCode.text;

        // An empty field raises no event, so no validation is requested.
        if (!string.IsNullOrEmpty(lReferralCode))
        {
            _eventDispatcher.TriggerEvent(SocialEvent.ValidateReferralCode);
        }
    }

    public void OnValidationSuccess(string referrerId, string primaryReferrerId)
    {
        Debug.Log("Referrer: " + referrerId);
        Debug.Log("Primary Referrer: " + primaryReferrerId);

        SingletonBehaviour<MixpanelManager>.Instance.TrackSocialAcceptInvite(referrerId, primaryReferrerId);
            
        // Hide the fields
        _referralRoot.SetActive(false);
        // Success hides both panels; `OnValidationFailure` shows both again so the user can retry.
        _referralAvailable.SetActive(false);
    }

    public void OnValidationFailure()
    {
        _referralAvailable.SetActive(true);
        _referralRoot.SetActive(true);
    }
}
