using System.Collections.Generic;

using PRIDEREN.Utilities;

namespace PRIDEREN.View
{
    /// <summary>
    /// A view that shows a discount as an old price with an optional percentage, plus the list of
    /// discount sources.
    /// </summary>
    public interface IDiscountView
    {
        void SetOldPrice(int iValue, float? fPercent = null);

        void SetDiscountSource(List<GameUtility.DiscountItem> lDiscountSource);
    }
}
