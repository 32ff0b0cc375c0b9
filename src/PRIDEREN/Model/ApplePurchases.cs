/*
 * Tracks Apple consumable purchases as SKU and receipt pairs, kept in a binary Thrift file under
 * persistentDataPath. Initialize loads the file once. AddPurchase and ConsumePurchase change the
 * list in memory only, and Save writes the whole list back.
 */
using System;
using System.IO;
using System.Collections.Generic;

using UnityEngine;

using PRIDEREN.Data;

using Lorrorio.Unity.Serialization;

using Thrift.Protocol;

namespace PRIDEREN.Model
{
	[Serializable]
	public sealed class ApplePurchases
	{
		[SerializeField]
		private AppleConsumablePurchases _applePurchasesInfo = new AppleConsumablePurchases();

		static private readonly string _receiptsPath = "ReceiptsInfo.bytes";

		private bool _initialized;
		public bool Initialized { get { return _initialized; } }

		public void Initialize()
		{
			if (_initialized == false)
			{
				string fullPath = Path.Combine(Application.persistentDataPath, _receiptsPath);
				// When no file exists, the empty default instance is kept.
				if (File.Exists(fullPath) == true)
					_applePurchasesInfo = ThriftHelper.DeserializeFromFile<AppleConsumablePurchases, TBinaryProtocol>(fullPath, _applePurchasesInfo);

				// Makes sure the list is not null even if the loaded data held no list.
				if (_applePurchasesInfo.Purchases == null)
					_applePurchasesInfo.Purchases = new List<AppleConsumableInfo>();

				_initialized = true;
			}
		}

		public void Save()
		{
			string fullPath = Path.Combine(Application.persistentDataPath, _receiptsPath);
			ThriftHelper.SaveTo<TBinaryProtocol>(fullPath, _applePurchasesInfo, false);
		}

		public void AddPurchase(string sku, string receipt)
		{
			if (_applePurchasesInfo.Purchases == null)
				_applePurchasesInfo.Purchases = new List<AppleConsumableInfo>();

			// A SKU with the same receipt is stored only once, so repeated adds are ignored.
			var purchaseRegistered = _applePurchasesInfo.Purchases.Find((p) => p.ProductSku == sku && p.Receipt == receipt);
			
			if (purchaseRegistered == null)
			{
				AppleConsumableInfo newPurchase = new AppleConsumableInfo();
				newPurchase.ProductSku = sku;
				newPurchase.Receipt = receipt;

				_applePurchasesInfo.Purchases.Add(newPurchase);
			}
		}

		public void ConsumePurchase(string sku, string receipt)
		{
			// With no list, nothing can match, so an empty list is only created.
			if (_applePurchasesInfo.Purchases == null)
				_applePurchasesInfo.Purchases = new List<AppleConsumableInfo>();
			else
			{
				AppleConsumableInfo purchaseRegistered = _applePurchasesInfo.Purchases.Find((p) => p.ProductSku == sku && p.Receipt == receipt);
				if (purchaseRegistered != null)
					_applePurchasesInfo.Purchases.Remove(purchaseRegistered);
			}
		}

		/// <summary>
		/// Returns the live list, not a copy, so changes by the caller are what Save writes; it can
		/// be null before Initialize or AddPurchase.
		/// </summary>
		public List<AppleConsumableInfo> GetApplePurchases()
		{
			return _applePurchasesInfo.Purchases;
		}
	}
}
