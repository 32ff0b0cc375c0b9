// Stand-in for Prime31's StoreKitManager: the StoreKit plugin's events, raised by the StoreKitBinding stand-in.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class StoreKitManager
	{
		/// <summary>
		/// These are plain delegate fields, where Prime31 declares events, so assigning one with =
		/// drops every other handler.
		/// </summary>
		public static Action<List<StoreKitProduct>> productListReceivedEvent;
		public static Action<string> productListRequestFailedEvent;
		public static Action refreshReceiptSucceededEvent;
		public static Action<string> refreshReceiptFailedEvent;
		public static Action<StoreKitTransaction> purchaseSuccessfulEvent;
		public static Action<string> purchaseFailedEvent;
		public static Action<string> purchaseCancelledEvent;
		public static Action restoreTransactionsFinishedEvent;
		public static Action<string> restoreTransactionsFailedEvent;

		internal static void Raise(Action<string> handler, string error)
		{
			if (handler != null)
			{
				handler(error);
			}
		}
	}
}
