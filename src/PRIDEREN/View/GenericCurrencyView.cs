/*
 * Shows whichever CurrencyType is set in the inspector, so one component can cover any currency
 * through the profile's GetCurrency lookup.
 */
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.View
{
    public class GenericCurrencyView : BaseCurrencyView
    {
        // Serialized Fields

        [SerializeField]
        private CurrencyType _currency;
        
        // Public Methods
        public override int GetCurrency()
        {
            return ApplicationContextProxy.UserProfile.Currency.GetCurrency(_currency);
        }
    }
}
