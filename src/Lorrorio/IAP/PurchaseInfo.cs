/*
 * Holds purchase records in a hierarchy: a base with only the sku, an Android layer adding item
 * type and token, and Google, Amazon and Apple subclasses with store-specific fields.
 */
using UnityEngine;
using Prime31;

namespace Lorrorio.IAP
{
	public class PurchaseInfo
	{
		public string Sku;
	}
	
	
	public class AndroidPurchaseInfo : PurchaseInfo
	{
		public string ItemType;
		public string Token;
	}
	
	
	public class GooglePurchaseInfo : AndroidPurchaseInfo
	{
		public string OrderId;
		public string PackageName;
		public long PurchaseTime;
		public int PurchaseState;
		public string DeveloperPayload;
		
		public string OriginalJson;
		public string Signature;

		public string Receipt;
	}
	
	public class AmazonPurchaseInfo : AndroidPurchaseInfo
	{
		public string SubscriptionEndDate;
	}
	
	public class ApplePurchaseInfo : PurchaseInfo
	{
		public bool Restored;
		public string Receipt;
	}
}
