/*
 * Picks at most one VIP banner in Start from the profile's VIP state. An active VIP without
 * auto-renew, whose remaining time is under the plan's expiration warning, gets the auto-renewal
 * banner with a countdown. An inactive VIP in the renew wait period gets the ended banner, and any
 * other inactive user gets the not-VIP banner. The chosen banner's image is requested by its ID.
 * If no banner is shown, the component destroys its own GameObject. Update keeps the countdown
 * current only while the auto-renewal banner is visible.
 */
using UnityEngine;
using UnityEngine.Events;

using PRIDEREN;
using PRIDEREN.Model;
using UnityEngine.UI;
using PRIDEREN.Service;
using PRIDEREN.Events;
using TMPro;
using PRIDEREN.Utilities;

public class VIPBannerActivityLogController : MonoBehaviour {
	[SerializeField]
	private GameObject _BannerIsNotVIP;
	
	[SerializeField]
	private GameObject _BannerAutoRenewalDisabled;
	
	[SerializeField]
	private GameObject _BannerVIPEnded;

	[Header("Raw image IDs")]
	[SerializeField]
	private string _BannerIsNotVIPID;
	[SerializeField]
	private string _BannerAutoRenewalDisabledID;
	[SerializeField]
	private string _BannerVIPEndedID;

	[SerializeField]
	private RawImage _BannerIsNotVIPImage;
	
	[SerializeField]
	private RawImage _BannerAutoRenewalDisabledImage;
	
	[SerializeField]
	private RawImage _BannerVIPEndedImage;
	
	[SerializeField]
	private LayoutElement _LayoutElement;
	
	[SerializeField]
	private TextMeshProUGUI _LeftTime;
	
	[SerializeField]
	private int _RenewalBannerTime;

	
	/// <summary>
	/// Cached in Start and read every frame by Update.
	/// </summary>
	private Vip pUserProfileVip;
	
	private RawImage pRawImage;

	/// <summary>
	/// Prefix joined to each banner ID to form the path passed to ArtManager.
	/// </summary>
	private const string backgound = "background/";
	
	private void Start () {
		pUserProfileVip = ApplicationContextProxy.UserProfile.Vip;
		if(pUserProfileVip.IsActive() && !pUserProfileVip.IsAutoRenew())
		{
            float fTime = pUserProfileVip.GetRemainingTime();
            // The countdown text is set whenever VIP is active without auto-renew, even if the
            // warning threshold then keeps the banner hidden.
            _LeftTime.text = GameUtility.GetTimeLeftString(System.TimeSpan.FromSeconds(fTime), false);
            // Both values are compared directly. For example, 3600 remaining against a warning of
            // 86400 shows the banner.
            if (fTime < pUserProfileVip.GetVipPlan().GetExpirationWarning())
			{
				pRawImage = _BannerAutoRenewalDisabledImage;
				ArtManager.RequestRawImageSprite(_BannerAutoRenewalDisabledID, pRawImage, backgound+_BannerAutoRenewalDisabledID);
				_BannerAutoRenewalDisabled.SetActive(true);
			}
		}
		else if(!pUserProfileVip.IsActive())
		{
			if(pUserProfileVip.IsInRenewWaitPeriod()) {
				pRawImage = _BannerVIPEndedImage;
				ArtManager.RequestRawImageSprite(_BannerVIPEndedID, pRawImage, backgound+_BannerVIPEndedID);
				_BannerVIPEnded.SetActive(true);
			}
			else {
				pRawImage = _BannerIsNotVIPImage;
				ArtManager.RequestRawImageSprite(_BannerIsNotVIPID, pRawImage, backgound+_BannerIsNotVIPID);
				_BannerIsNotVIP.SetActive(true);
			}
		}

        // Relies on all three banners starting inactive, so a banner that is still inactive here
        // means none was chosen.
        if (!_BannerAutoRenewalDisabled.activeSelf && !_BannerVIPEnded.activeSelf && !_BannerIsNotVIP.activeSelf)
        {
            Destroy(gameObject);
        }
    }

	private void Update() {
		if(_BannerAutoRenewalDisabled.activeSelf) {
			// Refreshes the countdown every frame while the auto-renewal banner is active.
			_LeftTime.text = GameUtility.GetTimeLeftString(System.TimeSpan.FromSeconds(pUserProfileVip.GetRemainingTime()), false);
		}
	}

	public void GoToUpgradeVaultVIP() {
		GameUtility.DisplayUpgradeVaultVIP();
	}
}
