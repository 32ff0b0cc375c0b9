/*
 * Shows several promotion packs in one activity-log widget. AddPack filters each pack by segment
 * visibility and purchasability, instantiates the prefab chosen by the product's PromoLayout,
 * fills it through the child's SetData and registers it with AddChild. RefreshData, an override
 * called with one child, copies that child's title, message, bonus icon and two call-to-action
 * buttons into this view's shared controls. Buy buttons get their price from an asynchronous
 * product lookup that runs on the CoroutineHelper singleton and reports revenue to the optional
 * custom-event view.
 */
using Lorrorio.Core;
using Lorrorio.Tween;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    /// <summary>
    /// Pairs a layout value with the prefab that is instantiated for it; edited as a list in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class LayoutParameter
    {
        public WidgetPromotionLayout LayoutType;
        public GameObject Prefab;
    }

    public class ActivityLogWidgetMultiplePromotionView : ActivityLogWidgetMultipleViewBase
    {
        [SerializeField]
        private List<LayoutParameter> _layoutParameters;
        [SerializeField]
        private Button _callToAction1;
        [SerializeField]
        private Button _callToAction2;
        [SerializeField]
        private Text _callToAction1Text;
        [SerializeField]
        private Text _callToAction2Text;
        [SerializeField]
        private Text _callToAction1PriceText;
        [SerializeField]
        private Image _callToAction1PriceIcon;
        [SerializeField]
        private Text _callToAction2PriceText;
        [SerializeField]
        private Image _callToAction2PriceIcon;
        [SerializeField]
        private TextMeshProUGUI _promoTitle;
        [SerializeField]
        private RawImage m_imageBonusIcon;
        [SerializeField]
        private TextMeshProUGUI _promoMessage;

        [Header("CustomEvent"), SerializeField]
        private UGUICustomPromotionView m_pCustomEvent;

        private UnityAction action1;
        private UnityAction action2;
        private Coroutine _currentCoroutine;

        /// <summary>
        /// Price lookups run on the CoroutineHelper singleton rather than on this component, so
        /// Unity does not stop them when this view is destroyed. _currentCoroutine holds only the
        /// most recently started lookup.
        /// </summary>
        private void OnDestroy()
        {
            if (_currentCoroutine != null)
            {
                SingletonBehaviour<CoroutineHelper>.Instance.StopCoroutine(_currentCoroutine);
            }
        }

        /// <summary>
        /// Returns the prefab of the first entry whose LayoutType matches. An unmatched layout
        /// falls back to the first entry, so _layoutParameters needs at least one entry.
        /// </summary>
        private GameObject GetPrefab(WidgetPromotionLayout layout)
        {
            for (int i = 0; i < _layoutParameters.Count; ++i)
            {
                if (_layoutParameters[i].LayoutType == layout)
                {
                    return _layoutParameters[i].Prefab;
                }
            }

            return _layoutParameters[0].Prefab;
        }

        /// <summary>
        /// Returns true only when a child was created and added. The caller's pProductStoreData
        /// decides visibility and layout, while the child looks its product up again from
        /// pPackData.ProductId.
        /// </summary>
        public bool AddPack(ActivityLogCustomPackData pPackData, ProductStoreData pProductStoreData, bool bCanScroll)
        {
            if (GameUtility.IsProductSegmentVisible(pProductStoreData) && GameUtility.IsProductSegmentPurchasable(pProductStoreData))
            {
                ResetCustomEventView();

                GameObject newChild = (GameObject.Instantiate(GetPrefab(pProductStoreData.PromoLayout)));

                if (newChild != null)
                {
                    ActivityLogWidgetMultiplePromotionChild childView = newChild.GetComponent<ActivityLogWidgetMultiplePromotionChild>();

                    if (childView != null)
                    {
                        childView.SetData(pPackData, bCanScroll);
                        AddChild(childView);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The cast throws unless the widget is an ActivityLogWidgetMultiplePromotionChild.
        /// </summary>
        protected override void RefreshData(ActivityLogWidgetViewBase widget)
        {
            ActivityLogWidgetMultiplePromotionChild child = (ActivityLogWidgetMultiplePromotionChild)widget;
            var data = child.PackData;

            ResetCustomEventView();

            // A BuyProduct action gets the pack's ProductId written into its own Argument. This
            // must happen before the callback factory and SetCallToAction1 read Argument for the
            // price lookup.
            if (data.CallToAction1 != null && data.CallToAction1.Type == CallToActionType.BuyProduct)
            {
                data.CallToAction1.Argument = data.ProductId;
            }

            SetCallToAction1(data.CallToAction1, ActivityLogWidgetFactory.Instance.CreateCallToActionCallback(data.CallToAction1, string.Empty, string.Empty, _callToAction1, ReferralType.None));
            
            if (data.CallToAction2 != null && data.CallToAction2.Type == CallToActionType.BuyProduct)
            {
                data.CallToAction2.Argument = data.ProductId;
            }
            _promoTitle.text = Lorrorio.Localization.Localization.GetString(data.Title);
            _promoMessage.text = Lorrorio.Localization.Localization.GetString(data.Message);

            if (m_imageBonusIcon != null)
            {
                var pProductStoreData = child.ProductData;
                // The icon path is IconPath and IconName joined with a slash: "Icons/Bonus" and
                // "Gems" give "Icons/Bonus/Gems". An empty IconPath hides the icon.
                if (!string.IsNullOrEmpty(pProductStoreData.IconPath))
                {
                    m_imageBonusIcon.gameObject.SetActive(true);
                    string iconName = pProductStoreData.IconName;
                    string iconPath = $"{pProductStoreData.IconPath}/{iconName}";
                    ArtManager.RequestRawImageSprite(iconName, m_imageBonusIcon, iconPath);
                }
                else
                {
                    m_imageBonusIcon.gameObject.SetActive(false);
                }
            }

            SetCallToAction2(data.CallToAction2, ActivityLogWidgetFactory.Instance.CreateCallToActionCallback(data.CallToAction2, string.Empty, string.Empty, _callToAction2, ReferralType.None));
        }

        /// <summary>
        /// Runs whatever action the last SetCallToAction1 stored, and does nothing when that was
        /// null.
        /// </summary>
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
        /// Hides the button when there is no data or the type is None, but still stores action.
        /// Otherwise the label text is chosen in this order: an asynchronous price for BuyProduct,
        /// the current locale's entry in TextLocalizationMap, the map's first entry, or the
        /// localized Text key. If none applies, the label keeps its previous text.
        /// </summary>
        public void SetCallToAction1(CallToActionData data, UnityAction action)
        {
            if (data == null || data.Type == CallToActionType.None)
            {
                _callToAction1.gameObject.SetActive(false);
            }
            else
            {
                _callToAction1.gameObject.SetActive(true);
                _callToAction1Text.gameObject.SetActive(true);
                _callToAction1PriceText.gameObject.SetActive(false);
                if (data.Type == CallToActionType.BuyProduct)
                {
                    // Cleared so that no earlier label shows while the price is fetched; it stays
                    // empty if the product has no usable price.
                    _callToAction1Text.text = string.Empty;
                    _currentCoroutine = SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(SetProductPrice(_callToAction1Text, data.Argument, _callToAction1PriceText, _callToAction1PriceIcon));
                }
                else if(data.TextLocalizationMap != null)
                {
                    string locale = Lorrorio.Localization.Localization.GetLocale();
                    if(data.TextLocalizationMap.ContainsKey(locale))
                    {
                        _callToAction1Text.text = data.TextLocalizationMap[locale];
                    }
                    else
                    {
                        _callToAction1Text.text = data.TextLocalizationMap.First().Value;
                    }
                }
                else if (data.Text != null)
                {
                    _callToAction1Text.text = Lorrorio.Localization.Localization.GetString(data.Text);
                }
            }
            action1 = action;
        }

        /// <summary>
        /// Uses a store SKU first: its FormattedPrice goes into the main text and its RevenuePrice
        /// to the custom-event view. Otherwise the first positive price among elite, hard and soft
        /// currency shows in priceText with that currency's icon. For example, no SKU with elite 0,
        /// hard 50 and soft 1000 shows 50 with the hard icon. A null payload, or no SKU with all
        /// prices at zero, changes nothing.
        /// </summary>
        IEnumerator SetProductPrice(Text text, string productId, Text priceText, Image priceIcon)
        {
            var request = NetworkPurchaseService.GetProductById(productId);
            yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(request);
            var currentProduct = request.Current.Payload;

            if (currentProduct != null)
            {
                if (!string.IsNullOrEmpty(currentProduct.Sku))
                {
                    text.text = currentProduct.FormattedPrice;
                    text.gameObject.SetActive(true);
                    priceText.gameObject.SetActive(false);

                    if (m_pCustomEvent != null)
                    {
                        m_pCustomEvent.SetRevenue((float)currentProduct.RevenuePrice);
                    }
                }
                else if (currentProduct.EliteCurrencyPrice > 0)
                {
                    text.gameObject.SetActive(false);
                    priceText.gameObject.SetActive(true);
                    priceText.text = currentProduct.EliteCurrencyPrice.ToString();
                    priceIcon.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Elite);
                }
                else if (currentProduct.HardCurrencyPrice > 0)
                {
                    text.gameObject.SetActive(false);
                    priceText.gameObject.SetActive(true);
                    priceText.text = currentProduct.HardCurrencyPrice.ToString();
                    priceIcon.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Hard);
                }
                else if (currentProduct.SoftCurrencyPrice > 0)
                {
                    text.gameObject.SetActive(false);
                    priceText.gameObject.SetActive(true);
                    priceText.text = currentProduct.SoftCurrencyPrice.ToString();
                    priceIcon.sprite = IconFactory.Instance.GetCurrencyIcon(CurrencyType.Soft);
                }
            }
        }

        /// <summary>
        /// Mirrors SetCallToAction1 for the second button, and also overwrites _currentCoroutine,
        /// replacing the first button's handle.
        /// </summary>
        public void SetCallToAction2(CallToActionData data, UnityAction action)
        {
            if (data == null || data.Type == CallToActionType.None)
            {
                _callToAction2.gameObject.SetActive(false);
            }
            else
            {
                _callToAction2.gameObject.SetActive(true);
                _callToAction2Text.gameObject.SetActive(true);
                _callToAction2PriceText.gameObject.SetActive(false);

                if(data.Type == CallToActionType.BuyProduct)
                {
                    _callToAction2Text.text = string.Empty;
                    _currentCoroutine = SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(SetProductPrice(_callToAction2Text, data.Argument, _callToAction2PriceText, _callToAction2PriceIcon));
                }
                else if(data.TextLocalizationMap != null)
                {
                    string locale = Lorrorio.Localization.Localization.GetLocale();
                    if (data.TextLocalizationMap.ContainsKey(locale))
                    {
                        _callToAction2Text.text = data.TextLocalizationMap[locale];
                    }
                    else
                    {
                        _callToAction2Text.text = data.TextLocalizationMap.First().Value;
                    }                    
                }
                else if (data.Text != null)
                {
                    _callToAction2Text.text = Lorrorio.Localization.Localization.GetString(data.Text);
                }
            }
            action2 = action;
        }

        /// <summary>
        /// Resets revenue to 0 so that a product without a SKU doesn't keep an earlier product's
        /// revenue.
        /// </summary>
        protected void ResetCustomEventView()
        {
            if (m_pCustomEvent != null)
            {
                m_pCustomEvent.SetRevenue(0.0f);
            }
        }
    }
}
