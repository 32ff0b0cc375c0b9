// Stand-in for Prime31's StoreKit plugin (the App Store's billing, not rebuilt): no products, no receipt,
// nothing to restore, and every purchase answers cancelled (unpaid).
using System.Collections.Generic;

namespace Prime31
{
	public static class StoreKitBinding
	{
		public static void requestProductData(string[] productIdentifiers)
		{
			StoreKitManager.Raise(StoreKitManager.productListRequestFailedEvent, "No App Store on this machine");
		}

		public static void refreshReceipt()
		{
			StoreKitManager.Raise(StoreKitManager.refreshReceiptFailedEvent, "No App Store receipt on this machine");
		}

		public static string getAppStoreReceiptLocation()
		{
			return null;
		}

		public static void purchaseProduct(string productIdentifier, int quantity)
		{
			StoreKitManager.Raise(StoreKitManager.purchaseCancelledEvent, "Purchase of " + productIdentifier + " not paid");
		}

		public static void restoreCompletedTransactions(string username)
		{
			var handler = StoreKitManager.restoreTransactionsFinishedEvent;
			if (handler != null)
			{
				handler();
			}
		}
	}
}
