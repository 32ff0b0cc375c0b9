using PRIDEREN.Events;
using PRIDEREN.Model;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// The subscription plan popup: the rewards of a VIP plan at its tier, the player's own when no
	/// plan is handed; its buttons raise the popup's Confirm and Close events.
	/// </summary>
	public class UGUISubscriptionPlanPopupView : MonoBehaviour
	{
		[SerializeField] private SubscriptionPlanPopupEventDispatcher _eventDispatcher;
		[SerializeField] private UGUISubscriptionPlanRewardListView _rewardList;
		[SerializeField] private Button _confirmButton;
		[SerializeField] private Button _closeButton;

		private void Awake()
		{
			_confirmButton.onClick.AddListener(() => _eventDispatcher.TriggerEvent(SubscriptionPlanPopupEvents.Confirm));
			_closeButton.onClick.AddListener(() => _eventDispatcher.TriggerEvent(SubscriptionPlanPopupEvents.Close));
		}

		public void SetDisplayData(Vip vip)
		{
			if (vip == null)
				vip = ApplicationContextProxy.UserProfile.Vip;
			_rewardList.Clean();
			_rewardList.SetVipPlan(vip.GetVipPlan(), vip.GetTier());
		}
	}
}
