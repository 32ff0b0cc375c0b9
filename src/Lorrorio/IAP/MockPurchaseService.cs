/*
 * Stands in for a real store: every method reports Success synchronously inside the call, with no
 * plugin involved. Inventory queries return two empty lists, purchases and consumptions return a
 * PurchaseInfo holding only the requested sku, and restore reports Success without calling
 * onPurchase.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Unity.BuildTools;
using Lorrorio.GST;

namespace Lorrorio.IAP
{
	public class MockPurchaseService : IPurchaseService
	{
		public void Initialize(Action<ResultStatus> onComplete)
		{
			onComplete(ResultStatus.Success);
		}
		
		public void QueryInventory(string[] skus, Action<ResultStatus, IEnumerable<SkuInfo>, IEnumerable<PurchaseInfo>> onComplete)
		{
			var availableProducts = new List<SkuInfo>();
			var pastPurchases = new List<PurchaseInfo>();
			
			onComplete(ResultStatus.Success, availableProducts, pastPurchases);
		}
		
		public void Purchase(string sku, Action<ResultStatus, PurchaseInfo> onComplete, string developerPayload = "", string sOldSku = "" )
		{
			// The result is a base PurchaseInfo, not a store subtype, so code that casts it to
			// GooglePurchaseInfo or ApplePurchaseInfo finds no match.
			PurchaseInfo purchase = new PurchaseInfo();
			purchase.Sku = sku;
			
			onComplete(ResultStatus.Success, purchase);
		}
		
		public void ConsumeProduct(string sku, Action<ResultStatus, PurchaseInfo> onComplete)
		{
			PurchaseInfo purchase = new PurchaseInfo();
			purchase.Sku = sku;
			
			onComplete(ResultStatus.Success, purchase);
		}
		
		public void RestorePurchases(Action<ResultStatus> onComplete, Action<List<PurchaseInfo>> onPurchase)
		{
			onComplete(ResultStatus.Success);
		}
	}
}
