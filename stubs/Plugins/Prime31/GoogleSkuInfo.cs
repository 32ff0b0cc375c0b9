// Replacement for Prime31's GoogleSkuInfo: one Play Store product as the plugin reports it.
namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string title;
		public string price;
		public string type;
		public string description;
		public string productId;
		public string priceCurrencyCode;
		public long priceAmountMicros;
	}
}
