/*
 * Shows one vault entry: a name, a price in one currency, a row of mana color markers, and
 * optional sale and lock sub-views exposed through properties. Awake finds a VaultUIFactory in the
 * scene and caches the IconFactory instance, so SetMana and SetPrice rely on Awake having run.
 * Discount calls are passed to the sale view when one is assigned.
 */
using Lorrorio.Core.Extensions;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class PlaneswalkerVaultView : MonoBehaviour, PRIDEREN.View.IDiscountView
    {
        [SerializeField]
        private Mask _mask;
        [SerializeField]
        private RawImage _background;
        [SerializeField]
        private TextMeshProUGUI _name;
        [SerializeField]
        private TextMeshProUGUI _priceText;
        [SerializeField]
        private Image _priceIcon;
        [SerializeField]
        private Transform _mana;
        [SerializeField]
        private Button _buyButton;
        [SerializeField]
        private Button _infoButton;
        [SerializeField]
        private PRIDEREN.View.LoadingIndicator _loading;

        [Header("Sales")]
		[SerializeField]
        private PRIDEREN.View.UGUIPlaneswalkerDiscountView m_pDiscountView = null;

        [Header("Locked")]
        [SerializeField] private PRIDEREN.View.ProductLockedView m_pLockedView = null;

        private VaultUIFactory _factory;
        private IconFactory _iconFactory;

        public UnityEvent OnInfoClick = new UnityEvent();

        public Button InfoButton { get { return _infoButton; } }

        public Button BuyButton { get { return _buyButton; } }

        public PRIDEREN.View.ProductLockedView LockedView { get { return m_pLockedView; } }

        public PRIDEREN.View.LoadingIndicator Loading { get { return _loading; } }

        public RawImage Background { get { return _background; } }

        public Mask Mask { get { return _mask; } }

        private void Awake()
        {
            // FindObjectOfType returns null when no VaultUIFactory is in the scene, so SetMana
            // needs one to exist.
            _factory = FindObjectOfType<VaultUIFactory>();
            _iconFactory = IconFactory.Instance;
        }

        public void SetMana(ManaData manaData)
        {
            List<Color> cardColors = ManaUtilities.GetCardColors(manaData);
            // Adds one marker per color returned for the mana data, without removing markers added
            // by earlier calls.
            foreach (Color color in cardColors)
            {
                GameObject colorObject = _factory.CreateColor();
                colorObject.GetComponent<PRIDEREN.View.UGUIDeckColorView>().SetDeckColor(color);
                RectTransform colorRect = colorObject.GetComponent<RectTransform>();
                colorRect.SetParent(_mana, false);
            }
        }

        public void OnClick()
        {
            // Runs every listener registered on OnInfoClick.
            OnInfoClick.Invoke();
        }

        public void SetName(string name)
        {
            _name.text = name;
        }

        public void SetPrice(int softCurrency, int hardCurrency, int eliteCurrency)
        {
            // Elite comes before soft, and hard is the fallback even at zero, so all-zero prices
            // show the hard currency icon with "0".
            if (eliteCurrency > 0)
            {
                _priceIcon.sprite = _iconFactory.GetCurrencyIcon(CurrencyType.Elite);
                _priceText.text = string.Format("{0}", eliteCurrency);
            }
            else if (softCurrency > 0)
            {
                _priceIcon.sprite = _iconFactory.GetCurrencyIcon(CurrencyType.Soft);
                _priceText.text = string.Format("{0}", softCurrency);
            }
            else
            {
                _priceIcon.sprite = _iconFactory.GetCurrencyIcon(CurrencyType.Hard);
                _priceText.text = string.Format("{0}", hardCurrency);
            }
        }

        /// <summary>
        /// IDiscountView members: passed on to the sale view and ignored when none is assigned.
        /// </summary>
        public void SetOldPrice(int iValue, float? fPercent = null)
        {
            if (this.m_pDiscountView != null)
            {
                this.m_pDiscountView.SetOldPrice(iValue, fPercent);
            }
        }
        
        public void SetDiscountSource(List<GameUtility.DiscountItem> lDiscountSource)
        {
            if (this.m_pDiscountView != null)
            {
                this.m_pDiscountView.SetDiscountSource(lDiscountSource);
            }
        }
    }
