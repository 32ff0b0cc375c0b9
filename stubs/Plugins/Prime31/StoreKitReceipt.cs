// Replacement for Prime31's StoreKitReceipt, the receipt in src/Prime31/StoreKit.cs's StoreKitAppReceipt.
using System.Collections.Generic;

namespace Prime31
{
	public class StoreKitReceipt
	{
		public List<StoreKitReceiptInAppItem> in_app;
	}
}
