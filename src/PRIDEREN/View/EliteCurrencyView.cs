/*
 * Shows the profile's Elite currency amount through the shared currency label behaviour.
 */
using PRIDEREN.Data;

namespace PRIDEREN.View
{
    public class EliteCurrencyView : BaseCurrencyView
    {
        // Public Methods
        public override int GetCurrency()
        {
            return ApplicationContextProxy.UserProfile.Currency.Elite;
        }
    }
}
