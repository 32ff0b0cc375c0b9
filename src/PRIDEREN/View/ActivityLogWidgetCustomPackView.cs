/*
 * Builds an activity-log widget for a custom pack from ActivityLogCustomPackData. Initialize sets
 * title and caption, looks up the pack's product to show purchases left, an expiry timer and a
 * merged list of reward rows, requests a background picture, and wires two call-to-action buttons.
 * Buy-product buttons get their label later from the SetProductPrice coroutine, which runs on
 * CoroutineHelper, so OnDestroy stops the stored routine and cancels any pending art load. Once a
 * product is loaded, Update refreshes the timer every frame, and the click handlers invoke
 * whatever callbacks SetCallToAction1/2 stored.
 */
using Lorrorio.Core;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using PRIDEREN.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.View
{
	public class ActivityLogWidgetCustomPackView : ActivityLogWidgetViewBase
	{
		[SerializeField] private RectTransform	_list;
		[SerializeField] private TextMeshProUGUI _title;
		[SerializeField] private TextMeshProUGUI _caption;
		[SerializeField] private RawImage		_background;
		[SerializeField] private Button			_callToAction1;
		[SerializeField] private Button			_callToAction2;
		[SerializeField] private Text			_callToAction1Text;
		[SerializeField] private Text			_callToAction2Text;
		[SerializeField] private GameObject		_rewardEntryPrefab;
		[SerializeField] private GameObject		_currencyEntryPrefab;
		[SerializeField] private Transform		_rewardEntriesRoot;
		[SerializeField] private Text			_callToAction1PriceText;
		[SerializeField] private Image			_callToAction1PriceIcon;
		[SerializeField] private Text			_callToAction2PriceText;
		[SerializeField] private Image			_callToAction2PriceIcon;
		[SerializeField] private Text			_timer;

		/// <summary>
		/// Set only when the pack names a product; Update uses its being non-null as the signal to
		/// keep refreshing the timer.
		/// </summary>
		private ProductStoreData				_productData;

		private UnityAction	action1;
		private UnityAction	action2;
		/// <summary>
		/// When true, Initialize skips wiring the first call-to-action, leaving its button and
		/// callback as they were.
		/// </summary>
		private bool			_disabledCallToAction;

		/// <summary>
		/// Pending background load, kept so a later Initialize or OnDestroy can cancel it before
		/// the picture is replaced or the view is gone.
		/// </summary>
		private ArtManager.Texture2DRequest		_artRequest;

		/// <summary>
		/// The price routine runs on CoroutineHelper, not on this object, so destroying this view
		/// does not stop it by itself; OnDestroy uses this handle for that.
		/// </summary>
		private Coroutine				_currentRoutine;

		/// <summary>
		/// Reward rows created by the current Initialize, looked up by product id so repeated
		/// rewards for one product merge into a single row.
		/// </summary>
		private List<ActivityLogWidgetCustomPackRewardEntry>	_rewardEntries;

		private void OnDestroy()
		{
			if(_artRequest != null)
			{
				_artRequest.Cancel();
			}
			if(_currentRoutine != null)
			{
				CoroutineHelper.Instance.StopCoroutine(_currentRoutine);
			}
		}

		/// <summary>
		/// Packs without a product leave _productData null, so their timer is not refreshed.
		/// </summary>
		private void Update()
		{
			if(_productData != null)
			{
				UpdateTimer();
			}
		}

		public void Initialize(ActivityLogCustomPackData packData)
		{
			_rewardEntries = new List<ActivityLogWidgetCustomPackRewardEntry>();

			_title.text = Localization.GetString(packData.Title).ToUpper();
			// The caption lives inside a container, so the container is shown or hidden rather
			// than the label alone.
			if(string.IsNullOrEmpty(packData.Caption))
			{
				_caption.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				_caption.transform.parent.gameObject.SetActive(true);
				_caption.text = Localization.GetString(packData.Caption);
			}

			if(!string.IsNullOrEmpty(packData.ProductId))
			{
				Entity product = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>().GetProduct(packData.ProductId);
				RewardsData rewardsData = product.GetComponent<RewardsData>();
				_productData = product.GetComponent<ProductStoreData>();

				// With a purchase cap and no authored caption, the caption shows purchases left:
				// MaxPurchase 3 with 1 recorded purchase gives 2, and a product with no purchase
				// history counts as 0 bought. The container is re-shown because the empty caption
				// hid it above.
				if(_productData.MaxPurchase > 0 && string.IsNullOrEmpty(packData.Caption))
				{
					_caption.transform.parent.gameObject.SetActive(true);
					PurchaseHistoryInfo info = ApplicationContextProxy.UserProfile.PurchaseHistory.Purchases.Find((PurchaseHistoryInfo p) => { return p.Id == packData.ProductId; });
					int purchaseAmount = 0;
					if(info != null)
					{
						purchaseAmount = info.QuantityPurchased;
					}
					int purchasesLeft = _productData.MaxPurchase - purchaseAmount;

					_caption.text = string.Format(Localization.GetString("ActivityLog_Packs_PurchaseLeft"), purchasesLeft);
				}

				// This first text uses days and hours until the current range's end; Update then
				// overwrites it each frame with GameUtility's format.
				if(_productData.Dates != null && _productData.Dates.Count > 0)
				{
					DateRange range = NetworkTime.GetCurrentDateRange(_productData.Dates);
					TimeSpan timeLeft = NetworkTime.UnixTimeStampToDateTime( range.EndDate ) - NetworkTime.UtcTime();
					_timer.text = string.Format(Localization.GetString("ActivityLog_Packs_Expiration"), timeLeft.Days, timeLeft.Hours);
				}
				else
				{
					_timer.gameObject.SetActive(false);
				}

				foreach(RewardData rData in rewardsData.Rewards)
				{
					// Empty ids never match, so rewards without a product id each get their own
					// row.
					ActivityLogWidgetCustomPackRewardEntry entry = _rewardEntries.Where((re) => { return re.Id == rData.ProductId && !string.IsNullOrEmpty(re.Id); }).FirstOrDefault();
					if(entry == null)
					{
						GameObject go;
						// Hard, elite and None rewards use the currency prefab; every other type,
						// soft currency included, uses the generic reward prefab.
						if(rData.RewardType == RewardType.CurrencyHard ||
							rData.RewardType == RewardType.None||
							rData.RewardType == RewardType.CurrencyElite)
						{
							go = Instantiate(_currencyEntryPrefab);
						}
						else
						{
							go = Instantiate(_rewardEntryPrefab);
						}

						go.transform.SetParent(_rewardEntriesRoot, false);
						entry = go.GetComponent<ActivityLogWidgetCustomPackRewardEntry>();

						entry.Id = rData.ProductId;
						_rewardEntries.Add(entry);
					}

					entry.Text.text = string.Empty;
					
					// Amounts add up across merged rewards, and a reward with Amount 0 counts as
					// one: two zero-amount rewards for the same product give 2, shown as "2x "
					// plus the name.
					entry.Amount += rData.Amount;
					if(rData.Amount == 0)
					{
						entry.Amount++;
					}
					switch(rData.RewardType)
					{
						case RewardType.CurrencySoft:
							entry.Text.text = entry.Amount.ToString();
							entry.Icon.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Soft);
							break;
						case RewardType.CurrencyHard:
							entry.Text.text = entry.Amount.ToString();
							entry.Icon.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Hard);
							break;
						case RewardType.CurrencyElite:
							entry.Text.text = entry.Amount.ToString();
							entry.Icon.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Elite);
							break;
						// Non-currency rows show a count prefix only when the total is above one,
						// followed by the localized name from Reward.
						default:
							Reward newReward = new Reward(rData);
							if(entry.Amount > 1)
							{
								entry.Text.text = entry.Amount.ToString() + "x ";
							}
							entry.Text.text += Localization.GetString(newReward.Name);
							break;
					}
				}
			}

			if(!string.IsNullOrEmpty(packData.Picture))
			{
				// Any earlier background request is cancelled before the new one replaces it in
				// _artRequest.
				if(_artRequest != null)
				{
					_artRequest.Cancel();
				}

				_artRequest = ArtManager.RequestRawImageSprite(packData.Picture, _background, Constants.kBackgroundSubPath + packData.Picture);
			}

			if(packData.CallToAction1 != null)
			{
				// A buy-product button is pointed at the pack's own product, overwriting the
				// Argument in packData itself.
				if(packData.CallToAction1.Type == CallToActionType.BuyProduct)
				{
					packData.CallToAction1.Argument = packData.ProductId;
				}
			}
			if(!_disabledCallToAction)
			{
				SetCallToAction1(packData.CallToAction1, ActivityLogWidgetFactory.Instance.CreateCallToActionCallback(
					packData.CallToAction1, string.Empty, string.Empty, _callToAction1, ReferralType.None));
			}

			if(packData.CallToAction2 != null)
			{
				if(packData.CallToAction2.Type == CallToActionType.BuyProduct)
				{
					packData.CallToAction2.Argument = packData.ProductId;
				}
			}
			SetCallToAction2(packData.CallToAction2, ActivityLogWidgetFactory.Instance.CreateCallToActionCallback(
					packData.CallToAction2, string.Empty, string.Empty, _callToAction2, ReferralType.None));
		}

		/// <summary>
		/// GetComponentInChildren checks this object first, so rTrans is normally the widget's own
		/// RectTransform; each direct child gets zero offsets so it fills the widget. The first
		/// button's callback is then cleared, so clicking it does nothing.
		/// </summary>
		public void DisableActivityLogOptions()
		{
			Transform rTrans = GetComponentInChildren<RectTransform>();
			foreach(RectTransform trans in rTrans)
			{
				if(trans.parent == this.transform)
				{
					trans.offsetMin = Vector2.zero;
					trans.offsetMax = Vector2.zero;
				}
			}

			action1 = null;
		}

		public void OnClickAction1()
		{
			if(action1 != null)
			{
				action1();
			}
		}

		public void OnClickAction2()
		{
			if(action2 != null)
			{
				action2();
			}
		}

		/// <summary>
		/// Null or None data hides the button. Otherwise the label comes from the product price for
		/// buy-product, else the locale map (current locale, or its first entry), else a
		/// localization key. The callback is stored even when the button is hidden.
		/// </summary>
		public void SetCallToAction1(CallToActionData data, UnityAction action)
		{
			if(data == null || data.Type == CallToActionType.None)
			{
				_callToAction1.gameObject.SetActive(false);
			}
			else
			{
				_callToAction1Text.gameObject.SetActive(true);
				_callToAction1PriceText.gameObject.SetActive(false);
				if(data.Type == CallToActionType.BuyProduct)
				{
					// The label is emptied until SetProductPrice fills it after the network
					// lookup.
					_callToAction1Text.text = string.Empty;
					_currentRoutine = CoroutineHelper.Instance.StartCoroutine(SetProductPrice(_callToAction1Text, data.Argument, _callToAction1PriceText, _callToAction1PriceIcon));
				}
				else if(data.TextLocalizationMap != null)
				{
					string currentLocale = Localization.GetLocale();
					if(data.TextLocalizationMap.ContainsKey(currentLocale))
					{
						_callToAction1Text.text = data.TextLocalizationMap[currentLocale];
					}
					else
					{
						_callToAction1Text.text = data.TextLocalizationMap.First().Value;
					}
				}
				else if(data.Text != null)
				{
					_callToAction1Text.text = Localization.GetString(data.Text);
				}
			}
			action1 = action;
		}

		/// <summary>
		/// Waits for the product lookup, then shows the store-formatted price when the product has
		/// a SKU; otherwise it shows the first positive price in the order elite, hard, soft, with
		/// that currency's icon. A null product or no price leaves the label empty.
		/// </summary>
		private IEnumerator SetProductPrice(Text text, string productId, Text priceText, Image priceIcon)
		{
			IEnumerator<ServiceRequestStatus<Product>> request = NetworkPurchaseService.GetProductById(productId);
			yield return CoroutineHelper.Instance.StartCoroutine(request);
			// After the nested coroutine finishes, Current holds the last status it yielded, whose
			// Payload is the product.
			Product currentProduct = request.Current.Payload;

			if(currentProduct != null)
			{
				if(!string.IsNullOrEmpty(currentProduct.Sku))
				{
					text.text = currentProduct.FormattedPrice;
					text.gameObject.SetActive(true);
					priceText.gameObject.SetActive(false);
				}
				else if(currentProduct.EliteCurrencyPrice > 0)
				{
					text.gameObject.SetActive(false);
					priceText.gameObject.SetActive(true);
					priceText.text = currentProduct.EliteCurrencyPrice.ToString();
					priceIcon.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Elite);
				}
				else if(currentProduct.HardCurrencyPrice > 0)
				{
					text.gameObject.SetActive(false);
					priceText.gameObject.SetActive(true);
					priceText.text = currentProduct.HardCurrencyPrice.ToString();
					priceIcon.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Hard);
				}
				else if(currentProduct.SoftCurrencyPrice > 0)
				{
					text.gameObject.SetActive(false);
					priceText.gameObject.SetActive(true);
					priceText.text = currentProduct.SoftCurrencyPrice.ToString();
					priceIcon.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Soft);
				}
			}
			
		}

		/// <summary>
		/// Same label and visibility rules as SetCallToAction1, applied to the second button and
		/// its price widgets.
		/// </summary>
		public void SetCallToAction2(CallToActionData data, UnityAction action)
		{
			if(data == null || data.Type == CallToActionType.None)
			{
				_callToAction2.gameObject.SetActive(false);
			}
			else
			{
				_callToAction2Text.gameObject.SetActive(true);
				_callToAction2PriceText.gameObject.SetActive(false);
				if(data.Type == CallToActionType.BuyProduct)
				{
					_callToAction2Text.text = string.Empty;
					_currentRoutine = CoroutineHelper.Instance.StartCoroutine(SetProductPrice(_callToAction2Text, data.Argument, _callToAction2PriceText, _callToAction2PriceIcon));
				}
				else if(data.TextLocalizationMap != null)
				{
					string currentLocale = Localization.GetLocale();
					if(data.TextLocalizationMap.ContainsKey(currentLocale))
					{
						_callToAction2Text.text = data.TextLocalizationMap[currentLocale];
					}
					else
					{
						_callToAction2Text.text = data.TextLocalizationMap.First().Value;
					}
				}
				else if(data.Text != null)
				{
					_callToAction2Text.text = Localization.GetString(data.Text);
				}
			}
			action2 = action;
		}

		/// <summary>
		/// Shows the timer only while the product has dates, recomputing time left to the current
		/// range's end on every call.
		/// </summary>
		private void UpdateTimer()
		{
			if(_productData.Dates != null && _productData.Dates.Count > 0)
			{
				_timer.gameObject.SetActive(true);
				DateRange range = NetworkTime.GetCurrentDateRange(_productData.Dates);
				TimeSpan timeLeft = NetworkTime.UnixTimeStampToDateTime( range.EndDate ) - NetworkTime.UtcTime();
				_timer.text = GameUtility.GetTimeLeftString(timeLeft, false);
			}
			else
			{
				_timer.gameObject.SetActive(false);
			}
		}
	}
}
