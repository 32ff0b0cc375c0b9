using Lorrorio.Localization;
using PRIDEREN.Events;
using PRIDEREN.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	/// <summary>
	/// The popup that shows off a product: its name, description and price; its buttons raise the
	/// popup's Confirm and Close events.
	/// </summary>
	public class UGUIShowcasePopupView : MonoBehaviour
	{
		[SerializeField] private ShowcasePopupEventDispatcher _eventDispatcher;
		[SerializeField] private TextMeshProUGUI _title;
		[SerializeField] private TextMeshProUGUI _description;
		[SerializeField] private TextMeshProUGUI _price;
		[SerializeField] private Button _confirmButton;
		[SerializeField] private Button _closeButton;

		private void Awake()
		{
			_confirmButton.onClick.AddListener(() => _eventDispatcher.TriggerEvent(ShowcasePopupEvents.Confirm));
			_closeButton.onClick.AddListener(ClosePopup);
		}

		public void ClosePopup()
		{
			_eventDispatcher.TriggerEvent(ShowcasePopupEvents.Close);
		}

		public void SetProduct(Product product)
		{
			_title.text = Localization.GetString(product.Name);
			_description.text = Localization.GetString(product.Description);
			_price.text = product.IsIAP ? product.FormattedPrice : product.HardCurrencyPrice.ToString();
		}
	}
}
