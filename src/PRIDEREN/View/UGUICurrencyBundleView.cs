/*
 * Displays one purchasable currency product: name, amount, price, bonus, banner art, optional
 * offer pricing and a promotion badge. SetProduct stores the product and fills the fields.
 * SetProductReference reads the stored product's offer name, so it has to come after SetProduct.
 * SetButtonFunction binds the purchase button to a caller's action, which receives the stored
 * product at click time.
 */
using UnityEngine;
using UnityEngine.UI;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using TMPro;
using Lorrorio.Localization;

namespace PRIDEREN.View
{
    public class UGUICurrencyBundleView : MonoBehaviour 
    {
        [SerializeField]
        private Button _iapButton;
        [SerializeField]
        private Text _textName;
        [SerializeField]
        private Text _textAmount;
        [SerializeField]
        private Text _textPrice;
        [SerializeField]
        private UGUIBundleBonusView _bonusView;
        [SerializeField]
        private RawImage _background;

        [Header("Offer Price")]
        [SerializeField]
        private GameObject m_pPriceContent;
        [SerializeField]
        private Text                                            m_textPricePrevious;

        [Header("Offer Name")]
        [SerializeField]
        private GameObject                                      m_pOfferFlag;
        [SerializeField]
        private LocalizedText                                   m_textOfferName;

        [Header("CustomEvent")]
        [SerializeField]
        private UGUICustomPromotionView m_pCustomEventView;

        private Product _product;

        public Button IapButton
        {
            get { return _iapButton; }
        }

        public Product Product
        {
            get
            {
                return _product;
            }
        }

        public string ProductId
        {
            get
            {
                return _product.Id;
            }
        }
        void Awake()
        {

        }

        public void SetProduct(Product product)
        {
            _product = product;
            _textPrice.text = _product.FormattedPrice;
            _textName.text = _product.Name;
            // The shown amount is the hard currency reward, falling back to the soft reward only
            // when the hard one is 0. For example, hard 0 and soft 500 shows 500. The same value
            // sizes the bonus label's margin.
            int Value = _product.HardCurrencyReward != 0 ? _product.HardCurrencyReward : _product.SoftCurrencyReward;
            _textAmount.text = Value.ToString();
            // With a zero bonus, the bonus view is not updated, so it keeps whatever it showed
            // before.
            if (_product.Bonus != 0)
            {
                _bonusView.SetBonus(_product.Bonus, product.LastAmountReward, Value);
            }

			// The banner texture is requested by name, with the background sub path put in front
			// of it as its location.
			ArtManager.RequestRawImageSprite(_product.ProductBanner, _background, Constants.kBackgroundSubPath + _product.ProductBanner);

            if(m_pCustomEventView != null)
            {
                // The revenue price decides whether the promotion view shows its discount badge.
                m_pCustomEventView.SetRevenue((float)product.RevenuePrice);
            }
        }

        public void SetProductReference(Product pProductReference)
        {
            // A non-null reference product marks this one as an offer and supplies the previous
            // price. A null reference hides both the flag and the previous-price content.
            bool bOfferFlag = null != pProductReference;
            if (bOfferFlag == true)
            {
                if (null != m_textPricePrevious)
                {
                    m_textPricePrevious.text = pProductReference.FormattedPrice;
                }

                if (null != m_textOfferName)
                {
                    m_textOfferName.SetTextKey(_product.OfferName);
                }
            }

            if (null != m_pOfferFlag)
            {
                m_pOfferFlag.SetActive(bOfferFlag);
            }

            if (null != m_pPriceContent)
            {
                m_pPriceContent.SetActive(bOfferFlag);
            }
        }

		public void SetVisible(bool visible)
		{
			// Checks activeInHierarchy, not activeSelf. When a parent is inactive, hiding skips
			// SetActive(false), so the object stays active itself and reappears with its parent.
			if ( visible == true && gameObject.activeInHierarchy == false)
				gameObject.SetActive( true );
			else if ( visible == false && gameObject.activeInHierarchy == true)
				gameObject.SetActive( false );
		}

        public void SetButtonFunction(UnityEngine.Events.UnityAction<Product> action)
        {
            _iapButton.onClick.RemoveAllListeners();
            // The lambda reads _product when clicked, so a later SetProduct changes which product
            // the action receives without rebinding.
            _iapButton.onClick.AddListener(() =>
            {
                action(_product);
            });
        }
    }
}
