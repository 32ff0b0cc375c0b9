/*
 * Wraps the Prime31 Google in-app billing plugin behind IPurchaseService and turns its static
 * success and failure events into one callback per call. Each operation builds a pair of handlers,
 * subscribes both to the plugin's static events, then starts the plugin call. Whichever handler
 * fires first removes both and reports through onComplete. Initialize records its outcome in
 * m_eInitStatus, which QueryInventory checks before querying. CreatePurchaseObject turns plugin
 * purchase records into GooglePurchaseInfo, including a JSON receipt. Because the events are
 * static, two overlapping calls of the same kind would both be answered by the first event raised.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Lorrorio.Unity.BuildTools;
using Lorrorio.GST;
using Solmevio.Utils;

namespace Lorrorio.IAP
{
	public class GooglePurchaseService : IPurchaseService
	{
		/// <summary>
		/// Billing response codes as they arrive in the errorCode of a purchase failure; Purchase
		/// maps only 1 and 7 to their own statuses, and every other value becomes Failure.
		/// </summary>
		public const int BILLING_RESPONSE_RESULT_OK = 0;
		public const int BILLING_RESPONSE_RESULT_USER_CANCELED = 1;
		public const int BILLING_RESPONSE_RESULT_SERVICE_UNAVAILABLE = 2;
		public const int BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE = 3;
		public const int BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE = 4;
		public const int BILLING_RESPONSE_RESULT_DEVELOPER_ERROR = 5;
		public const int BILLING_RESPONSE_RESULT_ERROR = 6;
		public const int BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED = 7;
		public const int BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED = 8;

		/// <summary>
		/// Starts as NotLoggedIn and becomes Success or Failure once Initialize hears back;
		/// QueryInventory rejects only Failure.
		/// </summary>
		ResultStatus m_eInitStatus = ResultStatus.NotLoggedIn;

		public void Initialize(Action<ResultStatus> onComplete)
		{
			Debug.Log("[GooglePurchaseService] Initialize");

			// Declared as null first so each lambda can refer to the other and remove both
			// subscriptions, whichever of the two events fires.
			Action successCallback = null;
			Action<string> failureCallback = null;
			
			successCallback = () =>
			{
				Prime31.GoogleIABManager.billingSupportedEvent -= successCallback;
				Prime31.GoogleIABManager.billingNotSupportedEvent -= failureCallback;
				
				m_eInitStatus = ResultStatus.Success;
				onComplete( ResultStatus.Success );
			};
			
			failureCallback = (string error) =>
			{
				Prime31.GoogleIABManager.billingSupportedEvent -= successCallback;
				Prime31.GoogleIABManager.billingNotSupportedEvent -= failureCallback;
				
				Debug.LogError( string.Format("[GooglePurchaseService] Initialization failed: {0}", error ) );
				m_eInitStatus = ResultStatus.Failure;
				onComplete( ResultStatus.Failure );
			};
			
			// The handlers are attached before init is called so the result event finds a
			// listener; the public key comes from build configuration.
			Prime31.GoogleIABManager.billingSupportedEvent += successCallback;
			Prime31.GoogleIABManager.billingNotSupportedEvent += failureCallback;

			string publicKey = BuildInfo.ServiceGSTStoreKitDataGoogleInAppBillingKey;
			Prime31.GoogleIAB.init(publicKey);
		}

		public void QueryInventory(string[] skus, Action<ResultStatus, IEnumerable<SkuInfo>, IEnumerable<PurchaseInfo>> onComplete)
		{
			// Only a recorded Failure takes the early path; the starting NotLoggedIn status,
			// before Initialize has answered, lets the query go through.
			bool bInitialized = ( m_eInitStatus != ResultStatus.Failure );
			if ( bInitialized == false )
			{
				Debug.LogError("[GooglePurchaseService] not initialized store entered");
				// The failure callback is handed to Scheduler with a 0.2 delay argument instead of
				// being invoked here, and both lists are empty.
				Scheduler.Instance.Call(delegate ()
				{
					Debug.LogError("[GooglePurchaseService] QueryInventory failure");
					onComplete( ResultStatus.Failure, new List<SkuInfo>(), new List<PurchaseInfo>());
				}, 0.2f);

				return;
			}
			
			var availableProducts = new List<SkuInfo>();
			var pastPurchases = new List<PurchaseInfo>();

			Action<List<Prime31.GooglePurchase>, List<Prime31.GoogleSkuInfo>> successCallback = null;
			Action<string> failureCallback = null;
			
			successCallback = (List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> products) =>
			{
				Prime31.GoogleIABManager.queryInventorySucceededEvent -= successCallback;
				Prime31.GoogleIABManager.queryInventoryFailedEvent -= failureCallback;
				
				if (products != null)
				{
					foreach (Prime31.GoogleSkuInfo product in products)
					{
						// Price is the micro-unit amount scaled to whole units, so 1990000 micros
						// / 1000000 gives 1.99, while FormattedPrice keeps the store's display
						// string.
						SkuInfo info = new SkuInfo
						{
							Sku = product.productId,
							Title = product.title,
							Price = ( product.priceAmountMicros / 1000000f ).ToString(),
							FormattedPrice = product.price,
							Description = product.description,
							Type = product.type,
							CurrencyCode = product.priceCurrencyCode
						};
						
						availableProducts.Add( info );
					}
				}
				else
				{
					Debug.LogError("[GooglePurchaseService] QueryInventory successCallback with null products");
				}
				
				if (purchases != null)
				{
					foreach ( Prime31.GooglePurchase purchase in purchases )
					{
						pastPurchases.Add(CreatePurchaseObject(purchase));
					}
				}

				// Success is reported even when products was null, so callers can receive empty
				// lists together with a Success status.
				onComplete( ResultStatus.Success, availableProducts, pastPurchases );
			};
			
			failureCallback = (string error) =>
			{
				Prime31.GoogleIABManager.queryInventorySucceededEvent -= successCallback;
				Prime31.GoogleIABManager.queryInventoryFailedEvent -= failureCallback;
				
				Debug.LogError( string.Format("[GooglePurchaseService] Query inventory failed: {0}", error ) );
				// Failure still passes the two lists, which are empty because only the success
				// handler fills them.
				onComplete( ResultStatus.Failure, availableProducts, pastPurchases );
			};
			
			Prime31.GoogleIABManager.queryInventorySucceededEvent += successCallback;
			Prime31.GoogleIABManager.queryInventoryFailedEvent += failureCallback;
			Prime31.GoogleIAB.queryInventory( skus );
		}
		
		public void Purchase(string sku, Action<ResultStatus, PurchaseInfo> onComplete, string developerPayload = "", string sOldSku = "" )
		{
			Action<Prime31.GooglePurchase> successCallback = null;
			Action<string, int> failureCallback = null;

			successCallback = (Prime31.GooglePurchase transaction) =>
				{
					Prime31.GoogleIABManager.purchaseSucceededEvent -= successCallback;
					Prime31.GoogleIABManager.purchaseFailedEvent -= failureCallback;
				
					onComplete(ResultStatus.Success, CreatePurchaseObject(transaction));
				};
			
			failureCallback = (string error, int errorCode) =>
				{
					Prime31.GoogleIABManager.purchaseSucceededEvent -= successCallback;
					Prime31.GoogleIABManager.purchaseFailedEvent -= failureCallback;
				
					Debug.LogError(string.Format("[GooglePurchaseService] Purchase failed: {0}", error));

					// For example, errorCode 1 gives UserCancelled, 7 gives AlreadyOwned, and 6 or
					// any other value gives Failure; a failure never passes a PurchaseInfo.
					ResultStatus result;
					switch (errorCode)
					{
					case BILLING_RESPONSE_RESULT_USER_CANCELED:
						result = ResultStatus.UserCancelled;
						break;
					case BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED:
						result = ResultStatus.AlreadyOwned;
						break;
					default:
						result = ResultStatus.Failure;
						break;
					}

					onComplete(result, null);
				};
			
			Prime31.GoogleIABManager.purchaseSucceededEvent += successCallback;
			Prime31.GoogleIABManager.purchaseFailedEvent += failureCallback;
			
			Prime31.GoogleIAB.purchaseProduct(sku, developerPayload, sOldSku );
		}
		
		/// <summary>
		/// Consumption is requested by sku; on success the purchase the plugin returns is converted
		/// the same way as in Purchase.
		/// </summary>
		public void ConsumeProduct(string sku, Action<ResultStatus, PurchaseInfo> onComplete)
		{
			Action<Prime31.GooglePurchase> successCallback = null;
			Action<string> failureCallback = null;

			successCallback = (Prime31.GooglePurchase transaction) =>
				{
					Prime31.GoogleIABManager.consumePurchaseSucceededEvent -= successCallback;
					Prime31.GoogleIABManager.consumePurchaseFailedEvent -= failureCallback;

					onComplete(ResultStatus.Success, CreatePurchaseObject(transaction));
				};
			
			failureCallback = (string error) =>
				{
					Prime31.GoogleIABManager.consumePurchaseSucceededEvent -= successCallback;
					Prime31.GoogleIABManager.consumePurchaseFailedEvent -= failureCallback;

					Debug.LogError(string.Format("[GooglePurchaseService] ConsumeProduct failed: {0}", error));

					onComplete(ResultStatus.Failure, null);
				};

			Prime31.GoogleIABManager.consumePurchaseSucceededEvent += successCallback;
			Prime31.GoogleIABManager.consumePurchaseFailedEvent += failureCallback;

			Prime31.GoogleIAB.consumeProduct(sku);
		}

		/// <summary>
		/// Reports Success at once and never invokes onPurchase, so this path delivers no purchases
		/// on this store.
		/// </summary>
		public void RestorePurchases(Action<ResultStatus> onComplete, Action<List<PurchaseInfo>> onPurchase)
		{
			onComplete(ResultStatus.Success);
		}

		/// <summary>
		/// Copies the plugin purchase field by field and also serializes seven of those fields into
		/// a JSON object stored as Receipt; OriginalJson and Signature are kept separately and are
		/// not part of that receipt.
		/// </summary>
		GooglePurchaseInfo CreatePurchaseObject(Prime31.GooglePurchase purchase)
		{
			Hashtable receipt = new Hashtable(){
				{ "orderId", purchase.orderId },
				{ "packageName", purchase.packageName },
				{ "productId", purchase.productId  },
				{ "purchaseTime", purchase.purchaseTime },
				{ "purchaseState", purchase.purchaseState },
				{ "developerPayload", purchase.developerPayload },
				{ "purchaseToken", purchase.purchaseToken }
			};

			string googleReceipt = Newtonsoft.Json.JsonConvert.SerializeObject(receipt);

			return new GooglePurchaseInfo
			{
				Sku = purchase.productId,
				OrderId = purchase.orderId,
				OriginalJson = purchase.originalJson,
				PackageName = purchase.packageName,
				PurchaseState = (int)purchase.purchaseState,
				PurchaseTime = purchase.purchaseTime,
				Signature = purchase.signature,
				DeveloperPayload = purchase.developerPayload,
				Token = purchase.purchaseToken,
				ItemType = purchase.type,

				Receipt = googleReceipt
			};
		}
	}
}
