/*
 * Shows a sale price. A positive old price shows the old value and an optional localized
 * percent-off label. The current price text is copied into an original-price label that takes its
 * place, and a sale banner appears when a percentage is also given. A zero or negative old price
 * hides all of these and shows the plain price again. A separate path shows an icon for the first
 * discount source, loaded through ArtManager.
 */
using Lorrorio.Localization;
using PRIDEREN.Utilities;
using Solmevio.Utils;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace PRIDEREN.View
{
    public class UGUIPlaneswalkerDiscountView : AutoReferenceMonoBehaviour
    {
        [IgnoreAutoReference]
        [SerializeField]
        private TextMeshProUGUI _priceText;
        
        [SerializeField]
        private TextMeshProUGUI m_textOriginalPrice;

        [SerializeField]
        private TextMeshProUGUI m_textOldPrice;

        [SerializeField]
        private TextMeshProUGUI m_textSalePercentage;

        [SerializeField]
        private GameObject m_pSaleBanner;

        [Header("Icon")]
        [SerializeField]
        private GameObject m_pContentIcon = null;

        [SerializeField]
        private RawImage m_imageIcon = null;

        public void SetOldPrice(int iValue, float? fPercent = null)
        {
            bool bOrgPrice = false;
            bool bSalePercentage = false;
            // Only a positive old price turns the sale display on; any other value hides it.
            if (iValue > 0)
            {
                bOrgPrice = true;

                if (this.m_textOldPrice != null)
                {
                    this.m_textOldPrice.text = string.Format("{0}", iValue);
                }

                if (fPercent != null)
                {
                    bSalePercentage = true;

                    if (this.m_textSalePercentage != null)
                    {
                        // The percent uses the "0%" format, so 0.25 becomes "25%" inside the
                        // localized label.
                        this.m_textSalePercentage.text = string.Format(Localization.GetString("Planeswalker_Sale_Off"), fPercent.Value.ToString("0%"));
                    }
                }

                if (this.m_textOriginalPrice != null)
                {
                    // Copies whatever _priceText holds now, so the price must be written before
                    // SetOldPrice is called.
                    this.m_textOriginalPrice.text = this._priceText.text;
                }
            }
            else
            {
                bOrgPrice = false;
            }

            // The plain price and the original-price label swap visibility only when the
            // original-price label exists; without it _priceText is left as it was.
            if ( this.m_textOriginalPrice != null )
            {
                this.m_textOriginalPrice.gameObject.SetActive(bOrgPrice);
                this._priceText.gameObject.SetActive(!bOrgPrice);
            }

            if (this.m_textOldPrice != null)
            {
                this.m_textOldPrice.gameObject.SetActive(bOrgPrice);
            }

            if (this.m_textSalePercentage != null)
            {
                this.m_textSalePercentage.gameObject.SetActive(bOrgPrice);
            }

            if (this.m_pSaleBanner != null)
            {
                // The banner needs both a positive old price and a percentage.
                this.m_pSaleBanner.gameObject.SetActive(bOrgPrice && bSalePercentage);
            }
        }

        public void SetDiscountSource(List<GameUtility.DiscountItem> lDiscountSource)
        {
            if (lDiscountSource == null || lDiscountSource.Count == 0)
            {
                if (this.m_pContentIcon != null)
                {
                    this.m_pContentIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                if (this.m_pContentIcon != null)
                {
                    this.m_pContentIcon.gameObject.SetActive(true);
                }

                // Only the first discount source supplies the icon.
                GameUtility.DiscountItem pObject = lDiscountSource[0];

                this.SetDiscountIcon(pObject.GetIconPath(), pObject.GetIconName());
            }
        }

        public void SetDiscountIcon(string sPath, string sName)
        {
            if (this.m_imageIcon != null)
            {
                // The icon is requested only when both parts are non-empty; otherwise the image
                // keeps what it showed before.
                if (false == string.IsNullOrEmpty(sName) && false == string.IsNullOrEmpty(sPath))
                {
                    // Joins folder and name with a slash, e.g. "Icons" and "Gem" give "Icons/Gem";
                    // the image's current color is passed along.
                    string sResultPath = string.Format("{0}/{1}", sPath, sName);
                    ArtManager.RequestRawImageSprite(sName, m_imageIcon, sResultPath, m_imageIcon.color);
                }
            }
        }
    }
}
