// Stand-in for Prime31's Google in-app billing plugin (the Play Store's billing, not rebuilt). Billing is
// there but nothing is ever paid: no past purchases, no products, and every purchase answers cancelled.
namespace Prime31
{
	public static class GoogleIAB
	{
		// Google Play billing's response codes for a cancelled purchase and for an item not owned.
		private const int UserCanceled = 1;
		private const int ItemNotOwned = 8;

		public static void init(string publicKey)
		{
			GoogleIABManager.Raise(GoogleIABManager.billingSupportedEvent);
		}

		public static void queryInventory(string[] skus)
		{
			var handler = GoogleIABManager.queryInventorySucceededEvent;
			if (handler != null)
			{
				handler(new System.Collections.Generic.List<GooglePurchase>(), new System.Collections.Generic.List<GoogleSkuInfo>());
			}
		}

		public static void purchaseProduct(string sku, string developerPayload, string oldSku)
		{
			var handler = GoogleIABManager.purchaseFailedEvent;
			if (handler != null)
			{
				handler("Purchase of " + sku + " not paid", UserCanceled);
			}
		}

		public static void consumeProduct(string sku)
		{
			GoogleIABManager.Raise(GoogleIABManager.consumePurchaseFailedEvent, "Item not owned: " + sku + " (" + ItemNotOwned + ")");
		}
	}
}
