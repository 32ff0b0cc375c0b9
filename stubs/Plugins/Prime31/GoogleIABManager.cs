// Stand-in for Prime31's GoogleIABManager: the billing plugin's events, raised by the GoogleIAB stand-in.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class GoogleIABManager
	{
		/// <summary>
		/// These are plain delegate fields, where Prime31 declares events, so assigning one with =
		/// drops every other handler.
		/// </summary>
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent;
		public static Action<string, int> purchaseFailedEvent;
		public static Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;

		internal static void Raise(Action handler)
		{
			if (handler != null)
			{
				handler();
			}
		}

		internal static void Raise(Action<string> handler, string error)
		{
			if (handler != null)
			{
				handler(error);
			}
		}
	}
}
