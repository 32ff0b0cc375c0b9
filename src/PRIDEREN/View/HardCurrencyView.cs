/*
 * Shows the profile's Hard currency amount through the shared currency label behaviour.
 */
using PRIDEREN.Data;

namespace PRIDEREN.View
{
    public class HardCurrencyView : BaseCurrencyView
    {
		// Public Methods

        public override int GetCurrency()
        {
            return ApplicationContextProxy.UserProfile.Currency.Hard;
        }
    }
}
