// Replacement for Prime31's StoreKitProduct: one App Store product as the plugin reports it.
namespace Prime31
{
	public class StoreKitProduct
	{
		public string productIdentifier;
		public string title;
		public string description;
		public string price;
		public string currencyCode;
		public string formattedPrice;
	}
}
