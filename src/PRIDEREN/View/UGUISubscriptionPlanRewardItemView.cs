using Lorrorio.Localization;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;

namespace PRIDEREN.View
{
	/// <summary>
	/// One row of a subscription plan's reward list: a title, an item, or a VIP tier marked as the
	/// player's current, next or last tier.
	/// </summary>
	public class UGUISubscriptionPlanRewardItemView : MonoBehaviour
	{
		public enum ItemType
		{
			Current,
			Next,
			Last
		}

		[SerializeField] private TextMeshProUGUI _title;
		[SerializeField] private TextMeshProUGUI _item;
		[SerializeField] private GameObject _currentTier;
		[SerializeField] private GameObject _nextTier;
		[SerializeField] private GameObject _lastTier;

		private void Show(bool title, bool item, bool tier)
		{
			_title.gameObject.SetActive(title);
			_item.gameObject.SetActive(item);
			_currentTier.SetActive(tier);
			_nextTier.SetActive(tier);
			_lastTier.SetActive(tier);
		}

		public void SetAsTitle(string text)
		{
			Show(true, false, false);
			_title.text = text;
		}

		public void SetAsItem(string text)
		{
			Show(false, true, false);
			_item.text = text;
		}

		/// <summary>
		/// The next tier counts as the last when bNextIsFinal says so.
		/// </summary>
		public void SetAsVipTier(VipTier vipTier, ItemType type, bool? bNextIsFinal)
		{
			Show(true, false, false);
			if (type == ItemType.Next && bNextIsFinal == true)
				type = ItemType.Last;
			_title.text = string.Format(Localization.GetString("Subscription_VIPTier"), vipTier.GetTier());
			_currentTier.SetActive(type == ItemType.Current);
			_nextTier.SetActive(type == ItemType.Next);
			_lastTier.SetActive(type == ItemType.Last);
		}
	}
}
