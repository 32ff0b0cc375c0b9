/*
 * Wraps a server event record and answers three questions about it: which discount applies for a
 * tier value, which localization keys name and describe it, and whether it is enabled now. The
 * instance discount lookup passes the event's DiscountTiers strings to the static lookup with
 * generic validation switched off, then reads Discounts at the index found. IsEnabled requires the
 * record, its Active flag and a current date range before applying the optional promotion type
 * filter.
 */
using System.Collections.Generic;

using UnityEngine;

using PRIDEREN.Data;

using Solmevio.Utils;


namespace PRIDEREN.Model
{
    public class CustomEvent
    {
        private readonly PRIDEREN.Data.CustomEventData _data;

        public CustomEvent(PRIDEREN.Data.CustomEventData serverEvent)
        {
            _data = serverEvent;
        }

        public PRIDEREN.Data.CustomEventData Data
        {
            get { return _data; }
        }

        public float GetDiscountForTierValue(float fTierValue)
        {
            int iDiscountIndex = GetDiscountIndexForTierValue(fTierValue);
            // Discounts is read at the position of the matched tier, so it needs an entry for
            // every index the lookup can return; when nothing matches, that index is 0.
            return (float)this.Data.Data.Discounts[iDiscountIndex];
        }

        public int GetDiscountIndexForTierValue(float fTierValue)
        {
            int iDiscountIndex = 0;

            List<string> lStrTiers = this.Data.Data.DiscountTiers;
            // False selects the numeric threshold branch of the static lookup.
            bool bUsesGenericValidation = false;

            iDiscountIndex = CustomEvent.GetDiscountIndexForTierValue(
                fTierValue,
                lStrTiers,
                bUsesGenericValidation);

            return iDiscountIndex;
        }

        /// <summary>
        /// Returns 0 when no tier matches, which also covers an empty list, so index 0 doubles as
        /// the fallback tier.
        /// </summary>
        public static int GetDiscountIndexForTierValue(
            float fTierValue,
            List<string> lTiers,
            bool bUsesGenericValidation)
        {
            int iDiscountIndex = 0;

            if (bUsesGenericValidation)
            {
                // The generic branch rounds up (2.1 becomes 3) and returns the first tier whose
                // validation string accepts that value.
                int iTierValue = Mathf.CeilToInt(fTierValue);
                for (int i = 0; i < lTiers.Count; ++i)
                {
                    string strTier = lTiers[i];

                    bool bIsValueInValidation = RenrenorGeneralUtility.IsValueInValidation(iTierValue, strTier);
                    if (bIsValueInValidation)
                    {
                        iDiscountIndex = i;
                        break;
                    }
                }
            }
            else
            {
                // The threshold branch rounds down and scans from the end, so the last tier whose
                // parsed number is at or below the value wins. Tiers "0","10","25" with 12.7 give
                // 12 and index 1. Entries that don't parse are skipped.
                int iTierValue = Mathf.FloorToInt(fTierValue);
                for (int i = lTiers.Count - 1; i >= 0; --i)
                {
                    int iTier;
                    if (int.TryParse(lTiers[i], out iTier) &&
                        iTierValue >= iTier)
                    {
                        iDiscountIndex = i;
                        break;
                    }
                }
            }

            return iDiscountIndex;
        }

        public string GetLocalizationKeyName()
        {
            return this.Data.Localization.Name;
        }

        public string GetLocalizationKeyDescription()
        {
            return this.Data.Localization.Description;
        }

        /// <summary>
        /// Returns true for an active event in range whose type matches the one passed; with no
        /// type given any active event in range is enabled.
        /// </summary>
        public bool IsEnabled(PromotionType? ePromotionType = null)
        {
            bool bIsEnabled = false;

            // A null record, an inactive event or a date outside every range leaves the result
            // false before the type is looked at.
            if ((this.Data != null) &&
                (this.Data.Active) &&
                (NetworkTime.IsInDateRangeList(this.Data.Dates)))
            {
                if ((ePromotionType.HasValue == true) && (this.Data.Type != ePromotionType.Value) == true)
                {
                    //IGNORED
                }
                else if ((ePromotionType.HasValue == false) || (this.Data.Type == ePromotionType.Value))
                {
                    bIsEnabled = true;
                }
            }

            return bIsEnabled;
        }
    }
}
