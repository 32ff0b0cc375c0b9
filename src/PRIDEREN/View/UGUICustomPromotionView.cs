/*
 * Decides whether to show a booster craft discount badge for a bundle's revenue value, and hides a
 * companion object whenever the badge shows. The badge needs a positive value and a current custom
 * event with that promotion enabled. When a value label is present, the bundle's tier discount
 * must also exceed the discount the player's past spending already earns.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using Solmevio.Utils;
using TMPro;
using UnityEngine;

namespace PRIDEREN.View
{
    public class UGUICustomPromotionView : AutoReferenceMonoBehaviour
    {
        [Header("BoosterCraftDiscount")]
        [SerializeField]
        private GameObject m_pCustomEventContent;
        [SerializeField]
        private TextMeshProUGUI m_textCustomEventValue;

        [SerializeField]
        private GameObject m_pHideIfActive;

        public void SetRevenue(float fValue)
        {
            bool bCustomEvent = false;
            if (fValue > 0f)
            {
                CustomEvent pCustomEvent = ApplicationContextProxy.UserProfile.CurrentCustomEvent;

                if (pCustomEvent.IsEnabled(PromotionType.BoosterCraftDiscount))
                {
                    bCustomEvent = true;

                    // With no value label, the badge is shown without the tier comparison.
                    if (m_textCustomEventValue != null)
                    {
                        float fCurrent = pCustomEvent.GetDiscountForTierValue(GameUtility.GetPlayerSpentValue());
                        float fBundle = pCustomEvent.GetDiscountForTierValue(fValue);

                        // If past spending earns 0.1 and this bundle earns 0.1, nothing new is
                        // offered and the badge stays hidden. If the bundle earns 0.2, "0%"
                        // formats it as "20%".
                        if (fCurrent >= fBundle)
                        {
                            bCustomEvent = false;
                        }
                        else
                        {
                            m_textCustomEventValue.text = string.Format("{0}", fBundle.ToString("0%"));
                        }
                    }
                }
            }

            if (m_pCustomEventContent != null)
            {
                m_pCustomEventContent.SetActive(bCustomEvent);

            }

            // m_pHideIfActive always takes the opposite state of the badge.
            if (m_pHideIfActive != null)
            {
                m_pHideIfActive.SetActive(!bCustomEvent);
            }
        }
    }
}
