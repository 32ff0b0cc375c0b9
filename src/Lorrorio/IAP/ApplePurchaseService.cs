/*
 * Implements IPurchaseService on top of the StoreKit plugin's static events. Each asynchronous
 * call subscribes its own success and failure handlers, starts the native request, and each
 * handler first removes every handler of that call before it reports through onComplete. The
 * events are static and shared, so two overlapping calls of the same kind would both be answered
 * by whichever event arrives first. Purchases and restored transactions become ApplePurchaseInfo
 * objects that carry the Base64 app receipt, which GetReceipt reads from disk. Initialize and
 * ConsumeProduct report Success at once without contacting the store.
 */
using System;
using System.Collections.Generic;
using Lorrorio.GST;
using UnityEngine;

namespace Lorrorio.IAP
{
    public class ApplePurchaseService : IPurchaseService
    {
        /// <summary>
        /// No store setup happens here, so Success is reported synchronously, before the method
        /// returns.
        /// </summary>
        public void Initialize(Action<ResultStatus> onComplete)
        {
            onComplete(ResultStatus.Success);
        }

        public void QueryInventory(string[] skus, Action<ResultStatus, IEnumerable<SkuInfo>, IEnumerable<PurchaseInfo>> onComplete)
        {
            // Both lists go to onComplete even on failure, so callers get empty sequences rather
            // than null; pastPurchases is never filled by this method.
            var availableProducts = new List<SkuInfo>();
            var pastPurchases = new List<PurchaseInfo>();

            // The delegates are declared as null first so that each lambda can name both of them
            // when it unsubscribes itself and its partner.
            Action<List<Prime31.StoreKitProduct>> successCallback = null;
            Action<string> failureCallback = null;

            // Runs when the plugin delivers the product list. Unsubscribing both handlers first
            // stops a later product-list event from firing this call's onComplete a second time.
            successCallback = products =>
                {
                    // unregister
                    Prime31.StoreKitManager.productListReceivedEvent -= successCallback;
                    Prime31.StoreKitManager.productListRequestFailedEvent -= failureCallback;

                    // A null or empty list counts as Failure, for example when the store
                    // recognises none of the requested identifiers.
                    if (products == null || products.Count <= 0)
                    {
                        Debug.LogError("===> null product list");

                        if (onComplete == null)
                            Debug.LogError("===> null onComplete");
                        else
                            onComplete(ResultStatus.Failure, availableProducts, pastPurchases);
                        
                        return;
                    }

                    if (availableProducts != null)
                    {
                        foreach (var product in products)
                        {
                            // Null entries are skipped, so availableProducts can end up with fewer
                            // items than the store returned.
                            if (product == null)
                                continue;

                            // Copies the store product's fields one to one; Sku holds the product
                            // identifier that Purchase later takes.
                            var sku = new SkuInfo
                                      {
                                          Description = product.description,
                                          Price = product.price,
                                          FormattedPrice = product.formattedPrice,
                                          Title = product.title,
                                          Sku = product.productIdentifier,
                                          CurrencyCode = product.currencyCode,
                                      };

                            availableProducts.Add(sku);
                        }
                    }
                    else
                        Debug.LogError("===> null availableProducts");

                    if (onComplete == null)
                        Debug.LogError("===> null onComplete");
                    else
                        onComplete(ResultStatus.Success, availableProducts, pastPurchases);
                };

            failureCallback = error =>
                {
                    // unregister
                    Prime31.StoreKitManager.productListReceivedEvent -= successCallback;
                    Prime31.StoreKitManager.productListRequestFailedEvent -= failureCallback;

                    // Reports Failure along with the still-empty lists.
                    Debug.LogError(string.Format("[ApplePurchaseService] Query inventory failed: {0}", error));
                    onComplete(ResultStatus.Failure, availableProducts, pastPurchases);
                };

            // register
            Prime31.StoreKitManager.productListReceivedEvent += successCallback;
            // Both handlers are subscribed before the native request starts, so even a fast reply
            // finds them in place.
            Prime31.StoreKitManager.productListRequestFailedEvent += failureCallback;

            Debug.Log("SKUs: " + string.Join(",", skus));
            // Returns at once; the result arrives later through one of the two handlers above.
            Prime31.StoreKitBinding.requestProductData(skus);
        }

        /// <summary>
        /// Asks the store to refresh the app receipt and reports Success or Failure, using the same
        /// subscribe-then-unsubscribe pattern; GetReceipt reads the receipt file afterwards.
        /// </summary>
        public void RefreshReceipt(Action<ResultStatus> onComplete)
        {
            Action refreshReceiptSuccessCallback = null;
            Action<string> refreshReceiptFailureCallback = null;

            refreshReceiptSuccessCallback = () =>
                {
                    // unregister
                    Prime31.StoreKitManager.refreshReceiptSucceededEvent -= refreshReceiptSuccessCallback;
                    Prime31.StoreKitManager.refreshReceiptFailedEvent -= refreshReceiptFailureCallback;

                    onComplete(ResultStatus.Success);
                };

            refreshReceiptFailureCallback = error =>
                {
                    // unregister
                    Prime31.StoreKitManager.refreshReceiptSucceededEvent -= refreshReceiptSuccessCallback;
                    Prime31.StoreKitManager.refreshReceiptFailedEvent -= refreshReceiptFailureCallback;

                    Debug.LogError(string.Format("[ApplePurchaseService] Refresh Receipt failed: {0}", error));
                    onComplete(ResultStatus.Failure);
                };

            // register
            Prime31.StoreKitManager.refreshReceiptSucceededEvent += refreshReceiptSuccessCallback;
            Prime31.StoreKitManager.refreshReceiptFailedEvent += refreshReceiptFailureCallback;

            Prime31.StoreKitBinding.refreshReceipt();
        }

        private string GetReceipt()
        {
            string sPath = Prime31.StoreKitBinding.getAppStoreReceiptLocation();

            if (sPath == null)
                return null;

            if (sPath.Contains("file://"))
                sPath = sPath.Replace("file://", string.Empty);

            byte[] bytes = System.IO.File.ReadAllBytes(sPath);

            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Buys one unit of sku. The success, failure and cancellation handlers each unsubscribe
        /// all three, so only the first outcome is reported.
        /// </summary>
        public void Purchase(string sku, Action<ResultStatus, PurchaseInfo> onComplete, string developerPayload = "", string sOldSku = "")
        {
            Action<Prime31.StoreKitTransaction> successCallback = null;
            Action<string> failureCallback = null;
            Action<string> cancelledCallback = null;

            successCallback = transaction =>
                {
                    // unregister listeners
                    Prime31.StoreKitManager.purchaseSuccessfulEvent -= successCallback;
                    Prime31.StoreKitManager.purchaseFailedEvent -= failureCallback;
                    Prime31.StoreKitManager.purchaseCancelledEvent -= cancelledCallback;

                    // GetReceipt returns the whole receipt file as it is at this moment, not data
                    // specific to this transaction.
                    string receipt = GetReceipt();

                    var purchase = new ApplePurchaseInfo
                                   {
                                       Sku = transaction.productIdentifier,
                                       Restored = transaction.transactionState == StoreKitTransactionState.Restored,
                                       Receipt = receipt,
                                   };

                    onComplete(ResultStatus.Success, purchase);
                };

            failureCallback = error =>
                {
                    // unregister listeners
                    Prime31.StoreKitManager.purchaseSuccessfulEvent -= successCallback;
                    Prime31.StoreKitManager.purchaseFailedEvent -= failureCallback;
                    Prime31.StoreKitManager.purchaseCancelledEvent -= cancelledCallback;

                    Debug.LogError(string.Format("[ApplePurchaseService] Purchase failed: {0}", error));
                    // Failure and cancellation pass null instead of a PurchaseInfo, so callers
                    // must check the status before using the second argument.
                    onComplete(ResultStatus.Failure, null);
                };

            cancelledCallback = error =>
                {
                    // unregister listeners
                    Prime31.StoreKitManager.purchaseSuccessfulEvent -= successCallback;
                    Prime31.StoreKitManager.purchaseFailedEvent -= failureCallback;
                    Prime31.StoreKitManager.purchaseCancelledEvent -= cancelledCallback;

                    Debug.LogError(string.Format("[ApplePurchaseService] Purchase cancelled: {0}", error));
                    // Cancellation has its own status so callers can tell it apart from an error.
                    onComplete(ResultStatus.UserCancelled, null);
                };

            // register listeners
            Prime31.StoreKitManager.purchaseSuccessfulEvent += successCallback;
            Prime31.StoreKitManager.purchaseFailedEvent += failureCallback;
            Prime31.StoreKitManager.purchaseCancelledEvent += cancelledCallback;

            // The quantity is always 1.
            Prime31.StoreKitBinding.purchaseProduct(sku, 1);
        }

        public void ConsumeProduct(string sku, Action<ResultStatus, PurchaseInfo> onComplete)
        {
            // Consumption needs no store call here; Success is reported at once with a null
            // PurchaseInfo.
            onComplete(ResultStatus.Success, null);
        }

        /// <summary>
        /// Collects each restored transaction as it arrives through the purchase-success event. On
        /// the finished event it reports Success and then passes the collected list to onPurchase.
        /// On failure only onComplete(Failure) runs: onPurchase is not called and the collected
        /// purchases are dropped.
        /// </summary>
        public void RestorePurchases(Action<ResultStatus> onComplete, Action<List<PurchaseInfo>> onPurchase)
        {
            Action<Prime31.StoreKitTransaction> successPurchaseCallback = null;
            Action successCallback = null;
            Action<string> failureCallback = null;
            // Shared by the handlers: successPurchaseCallback fills it and successCallback hands
            // it on.
            var lPurchases = new List<PurchaseInfo>();

            successCallback = () =>
                {
                    // Unregister.
                    Prime31.StoreKitManager.restoreTransactionsFinishedEvent -= successCallback;
                    Prime31.StoreKitManager.restoreTransactionsFailedEvent -= failureCallback;
                    Prime31.StoreKitManager.purchaseSuccessfulEvent -= successPurchaseCallback;

                    Debug.Log("RestorePurchases: Success");

                    // onComplete runs before onPurchase, so a caller sees Success before it
                    // receives the list.
                    onComplete(ResultStatus.Success);
                    Debug.Log("lPurchases.Count = " + lPurchases.Count);
                    onPurchase(lPurchases);
                };

            // This handler does not unsubscribe itself. It keeps receiving transactions until the
            // finished, failed or fifth-purchase path removes it, and while it is subscribed a
            // purchase completed through Purchase is also counted here.
            successPurchaseCallback = transaction =>
                {
                    string receipt = GetReceipt();

                    Debug.Log(Time.frameCount + ": RestorePurchases: Purchased " + transaction.productIdentifier);

                    var purchase = new ApplePurchaseInfo
                    {
                        Sku = transaction.productIdentifier,
                        Restored = transaction.transactionState == StoreKitTransactionState.Restored,
                        Receipt = receipt,
                    };

                    lPurchases.Add(purchase);

                    // Reaching five purchases ends collection early by calling successCallback
                    // directly, which unsubscribes everything. For example, with seven restorable
                    // items only the first five are reported, and the later finished event no
                    // longer reaches this call.
                    if (lPurchases.Count >= 5)
                    {
                        Debug.Log("Cancel listening to events, 5 purchases received.");
                        successCallback();
                    }
                };

            failureCallback = error =>
                {
                    // Unregister.
                    Prime31.StoreKitManager.restoreTransactionsFinishedEvent -= successCallback;
                    Prime31.StoreKitManager.restoreTransactionsFailedEvent -= failureCallback;
                    Prime31.StoreKitManager.purchaseSuccessfulEvent -= successPurchaseCallback;

                    Debug.LogError(string.Format("[ApplePurchaseService] Restore transactions failed: {0}", error));
                    onComplete(ResultStatus.Failure);
                };

            Prime31.StoreKitManager.restoreTransactionsFinishedEvent += successCallback;
            Prime31.StoreKitManager.restoreTransactionsFailedEvent += failureCallback;
            Prime31.StoreKitManager.purchaseSuccessfulEvent += successPurchaseCallback;
            // Starts the restore; the results arrive through the three handlers subscribed just
            // above.
            Prime31.StoreKitBinding.restoreCompletedTransactions(null);
        }
    }
}
