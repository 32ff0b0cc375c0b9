/*
 * Supplies the base currency view with the soft currency amount held in the user profile.
 */
namespace PRIDEREN.View
{
    public class SoftCurrencyView : BaseCurrencyView
    {
        public override int GetCurrency()
        {
            return ApplicationContextProxy.UserProfile.Currency.Soft;
        }
    }
}
