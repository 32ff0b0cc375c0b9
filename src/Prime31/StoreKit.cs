/*
 * Plain data classes mirroring the fields of a StoreKit app receipt and its in-app purchase
 * entries, for deserialization.
 */
using UnityEngine;

namespace Prime31
{
	public class StoreKitAppReceipt
	{
		public int status;
		public string environment;
		
		public StoreKitReceipt receipt;
	}

	/// <summary>
	/// Every field is a string, including quantity and the millisecond dates, so callers parse
	/// numbers themselves.
	/// </summary>
	public class StoreKitReceiptInAppItem
	{
		public string quantity;
		public string product_id;
		public string transaction_id;
		public string original_transaction_id;
		public string purchase_date;
		public string purchase_date_ms;
		public string purchase_date_pst;
		public string original_purchase_date;
		public string original_purchase_date_ms;
		public string original_purchase_date_pst;
		public string is_trial_period;
	}
}
