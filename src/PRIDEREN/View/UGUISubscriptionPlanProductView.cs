using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// A subscription plan offered in the store: its name, price and rewards, marked when it is the
	/// player's current plan; its button buys it.
	/// </summary>
	public class UGUISubscriptionPlanProductView : MonoBehaviour
	{
		[SerializeField] private TextMeshProUGUI _name;
		[SerializeField] private TextMeshProUGUI _price;
		[SerializeField] private UGUISubscriptionPlanRewardListView _rewardList;
		[SerializeField] private GameObject _currentPlan;
		[SerializeField] private Button _buyButton;

		private Product _product;

		private void Awake()
		{
			_buyButton.onClick.AddListener(() => CoroutineHelper.Instance.StartCoroutine(GameUtility.RefreshAfterTransaction(_product)));
		}

		public void LoadContent(Product product)
		{
			_product = product;
			_name.text = Localization.GetString(product.Name);
			_price.text = product.FormattedPrice;
			_rewardList.Clean();
			VipPlan plan = product.GetVipPlanReward();
			if (plan != null)
				_rewardList.SetVipPlan(plan);
		}

		/// <summary>
		/// The plan the player holds is marked and cannot be bought again.
		/// </summary>
		public void LoadUserVip(Vip vip)
		{
			VipPlan plan = _product.GetVipPlanReward();
			bool current = vip != null && vip.IsActive() && plan != null && vip.GetVipPlan() != null && vip.GetVipPlan().GetVipType() == plan.GetVipType();
			_currentPlan.SetActive(current);
			_buyButton.interactable = !current;
		}
	}
}
