/*
 * Drives the buy or claim button of a store product. The caller sets the product id, then
 * SetCurrentPrice, which picks the click handler and shows a claim label or one currency price.
 * SetTimer comes next and shows a cooldown countdown instead when the product was bought recently
 * and nothing is pending. Both click handlers raise the dispatcher's disable event, which this
 * view also listens to, so after one click the handlers do nothing until a false event clears the
 * flag. Update refreshes the countdown text, and IsRefreshNeeded reports when the cooldown has run
 * out.
 */
using Lorrorio.Localization;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using Solmevio.Utils;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace PRIDEREN.View
{
    public class UGUIProductPriceView : MonoBehaviour
    {
        [SerializeField]
        private UpgradeVaultEventDispatcher _eventDispatcher;
        [SerializeField]
        private TextMeshProUGUI _currentPriceText;
        [SerializeField]
        private TextMeshProUGUI _claimText;
        [SerializeField]
        private Image _priceIcon;
        [SerializeField]
        private Image _crossout;
        [SerializeField]
        private Button _button;
        private string _productId;
        private bool _isDisabled;
        private bool _displayTimer;
        private RealTimeCooldown m_pPurchaseCooldown;
        private long _nextPurchaseTime;
        private int _claimCount;

        /// <summary>
        /// Shows or hides the whole price view when a tween reports it has finished.
        /// </summary>
        public void OnTweenCompleted(bool show)
        {
            gameObject.SetActive(show);
        }

        private void Start()
        {
            SetEventListeners();
            if (_crossout != null)
            {
                _crossout.gameObject.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            RemoveEventListeners();
        }


        #region MERGING
        public void SetEventListeners()
        {
            // Removing first means a second call does not register the same listener twice.
            RemoveEventListeners();
            if (_eventDispatcher != null)
            {
                _eventDispatcher.OnDisablePurchaseButtonEvent.AddListener(DisablePurchaseButton);
            }
        }

        private void RemoveEventListeners()
        {
            if (_eventDispatcher != null)
            {
                _eventDispatcher.OnDisablePurchaseButtonEvent.RemoveListener(DisablePurchaseButton);
            }
        }

        private void DisablePurchaseButton(bool value)
        {
            _isDisabled = value;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide(bool instant = false)
        {
            gameObject.SetActive(false);
        }

        public void SetProductId(string id)
        {
            _productId = id;
        }

        public void SetCurrentPrice(int currentPriceSoft, int priceHard, int priceElite, int claimCount, bool isFreeAvailable)
        {
            _claimCount = claimCount;

            // prevent multiple event registers
            _button.onClick.RemoveAllListeners();

            // Claims go to OnClaim, except when the only claim is the free product, which goes to
            // OnPurchase. So 2 claims gives OnClaim, while 1 claim with isFreeAvailable, or 0
            // claims, gives OnPurchase.
            if(_claimCount > 0 && !(_claimCount == 1 && isFreeAvailable))
            {
                _button.onClick.AddListener(OnClaim);
            }
            else
            {
                _button.onClick.AddListener(OnPurchase);
            }

            IconFactory iconFactory = IconFactory.Instance;
            // A pending claim wins over any price; after that, soft comes before hard, then elite.
            // With no claims and all prices at zero, the text and icon keep their previous state.
            if (_claimCount > 0)
            {
                _currentPriceText.text = string.Empty;
                _priceIcon.color = Color.clear;
                _claimText.gameObject.SetActive(true);
                _claimText.text = Localization.GetString("ActivityLog_Leaderboard_Claim").ToUpper();
            }
            else if(currentPriceSoft > 0)
            {
                _priceIcon.sprite = iconFactory.GetCurrencyIcon(CurrencyType.Soft);
                _priceIcon.color = Color.white;
                _currentPriceText.text = GetFormattedPrice(currentPriceSoft);
                _claimText.gameObject.SetActive(false);
            }
            else if (priceHard > 0)
            {
                _priceIcon.sprite = iconFactory.GetCurrencyIcon(CurrencyType.Hard);
                _priceIcon.color = Color.white;
                _currentPriceText.text = GetFormattedPrice(priceHard);
                _claimText.gameObject.SetActive(false);
            }
            else if (priceElite > 0)
            {
                _priceIcon.sprite = iconFactory.GetCurrencyIcon(CurrencyType.Elite);
                _priceIcon.color = Color.white;
                _currentPriceText.text = GetFormattedPrice(priceElite);
                _claimText.gameObject.SetActive(false);
            }
        }

        public void SetTimer(long lastTimeBought, long productTimer)
        {
            long currentTime = NetworkTime.UtcTime().Subtract(new DateTime(1970, 1, 1)).Ticks;
            // Same conversion as in the booster view: the last purchase in milliseconds and the
            // timer in seconds both become ticks since the Unix epoch.
            _nextPurchaseTime = lastTimeBought * TimeSpan.TicksPerMillisecond + productTimer * TimeSpan.TicksPerSecond;
            // A countdown is shown only when there was a purchase, its timer has not run out and
            // no claims are pending. The button is disabled, and _isDisabled also blocks both
            // click handlers.
            if (lastTimeBought > 0 && currentTime < _nextPurchaseTime && _claimCount == 0)
            {
                _displayTimer = true;
                _isDisabled = true;
                if (_button != null)
                {
                    _button.interactable = false;
                    _currentPriceText.color = Color.gray;
                }
                // The remaining ticks become seconds for the cooldown: 90,000,000 ticks gives 9
                // seconds.
                long remainingTime = _nextPurchaseTime - currentTime;
                m_pPurchaseCooldown = new RealTimeCooldown(
                    (float)TimeSpan.FromTicks(remainingTime).TotalSeconds
                );
                // The price is hidden and the claim label is shown, because Update writes the
                // countdown into it.
                _currentPriceText.text = string.Empty;
				_priceIcon.color = Color.clear;
                _claimText.gameObject.SetActive(true);
            }
            else
            {
                _displayTimer = false;
            }
        }

        private string GetFormattedPrice(int price)
        {
            // Groups thousands: 1234567 gives "1,234,567" with the current culture's separator,
            // and 0 gives "0".
            return price.ToString("#,###,##0");
        }

        #endregion

        public void OnPurchase()
        {
            if (!_isDisabled)
            {
                _eventDispatcher.OnDisablePurchaseButtonEvent.Invoke(true);
                _eventDispatcher.OnPurchaseBoxProductEvent.Invoke(_productId);
            }
        }

        public void OnClaim()
        {
            if (!_isDisabled)
            {
                _eventDispatcher.OnDisablePurchaseButtonEvent.Invoke(true);
                _eventDispatcher.OnClaimBoxProductEvent.Invoke(_productId);
            }
        }

		public void Update()
		{
			// The cooldown is created only when _displayTimer is set, so checking _displayTimer
			// first keeps this from touching a missing cooldown. Once the cooldown ends, the label
			// keeps its last text.
			if (_displayTimer && m_pPurchaseCooldown.IsInCooldown())
			{
				TimeSpan ts = TimeSpan.FromSeconds(m_pPurchaseCooldown.GetRemaining());
				// Over a day, only the day count is shown through the localized format. Otherwise
				// 2 h 5 min shows "02h 05m" and 4 min 9 s shows "04m 09s".
				if (ts.Days > 0)
				{
					_claimText.text = string.Format(Localization.GetString("General_Days"), ts.Days.ToString());
				}
				else if (ts.Hours > 0)
				{
					_claimText.text = string.Format("{0}h {1}m", ts.Hours.ToString("00"), ts.Minutes.ToString("00"));
				}
				else
				{
					_claimText.text = string.Format("{0}m {1}s", ts.Minutes.ToString("00"), ts.Seconds.ToString("00"));
				}
			}
		}

        /// <summary>
        /// True only when a cooldown was created and has run out; with no cooldown it returns
        /// false.
        /// </summary>
        public bool IsRefreshNeeded()
        {
            bool bRefresh = false;

            if (this.m_pPurchaseCooldown != null)
            {
                if (true == this.m_pPurchaseCooldown.IsInCooldown())
                {
                    bRefresh = false;
                }
                else
                {
                    bRefresh = true;
                }
            }

            return bRefresh;
        }
    }
}
