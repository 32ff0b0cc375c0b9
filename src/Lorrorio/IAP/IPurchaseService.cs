/*
 * Every operation is asynchronous and reports through its callback, with a ResultStatus as the
 * first argument. Restore also hands over the restored purchases through a second callback.
 */
using System;
using System.Collections.Generic;
using Lorrorio.GST;

namespace Lorrorio.IAP
{
    /// <summary>
    /// A platform store's billing: products, purchases, consumption and restore.
    /// </summary>
    public interface IPurchaseService
    {
        void Initialize(Action<ResultStatus> onComplete);
        void QueryInventory(string[] skus, Action<ResultStatus, IEnumerable<SkuInfo>, IEnumerable<PurchaseInfo>> onComplete);
        /// <summary>
        /// The payload and the old sku default to empty strings when they are not given.
        /// </summary>
        void Purchase(string sku, Action<ResultStatus, PurchaseInfo> onComplete, string developerPayload = "", string sOldSku = "");
        void ConsumeProduct(string sku, Action<ResultStatus, PurchaseInfo> onComplete);
        void RestorePurchases(Action<ResultStatus> onComplete, Action<List<PurchaseInfo>> onPurchase);
    }
}
