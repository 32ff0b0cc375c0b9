/*
 * Reuses the currency label to show the profile's remaining potions, refreshed at the same moments
 * as the currency labels.
 */
using PRIDEREN.Data;

namespace PRIDEREN.View
{
    public class PotionCountView : BaseCurrencyView
    {
        // Public Methods
        public override int GetCurrency()
        {
            return ApplicationContextProxy.UserProfile.PotionsRemaining;
        }
    }
}
