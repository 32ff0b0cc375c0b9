namespace Lorrorio.IAP
{
    /// <summary>
    /// A product as the store lists it.
    /// </summary>
    public class SkuInfo
    {
        public string Sku;
        public string Title;
        public string Description;
        public string Price;
        public string FormattedPrice;
        public string CurrencyCode;
        public string Type;
    }
}
