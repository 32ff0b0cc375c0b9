/*
 * Price lookups by SKU, as a formatted string or a double revenue value.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IIAPDatabase : IDatabase
    {
        string GetFormattedPrice(string sku);
        double GetRevenuePrice(string sku);
    }
}
