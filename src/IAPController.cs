/*
 * Restores store purchases through backend validation, once automatically at startup and again
 * when `ManualRestorePurchases` is called. At startup it waits for the product database, collects
 * the non-empty SKUs, shows the loading screen and queries the store inventory. On a successful
 * query a coroutine fetches each owned purchase's product and validates it over the network, then
 * reports a single bool to the callback, which at startup just hides the loading screen. The
 * manual path uses the same query but validates every purchase with the manual-restore flag and no
 * Android skip check. Either path reports false when the query fails or any validation fails.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

using UnityEngine;

using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using PRIDEREN.Controller;

using Lorrorio.GST;
using Lorrorio.IAP;
using Lorrorio.Unity.BuildTools;
using Lorrorio.Core;

public class IAPController : MonoBehaviour
{   
    //--------------------------------------------------------
    // MONO
    //--------------------------------------------------------
    private IEnumerator Start()
    {        
        IProductDatabase lProductDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>();

        Debug.Log("[IAPController] Start");

        // Polls once per frame, so nothing is queried until the database reports itself
        // initialized.
        while(!lProductDatabase.Initialized)
        {
            yield return null;
        }

        string[] lSkus = GetAllSkus(lProductDatabase);
        ApplicationContextProxy.ShowLoadingScreen(true);
        // The callback hides the loading screen whatever the result, so a failed query still
        // releases the screen.
        QueryInventory(lSkus, queryResult=> 
        {
          ApplicationContextProxy.ShowLoadingScreen(false); 
        });
    }

    private string[] GetAllSkus(IProductDatabase productDatabase)
    {
        // Drops null and empty SKUs; for example product SKUs "a", null and "" give ["a"].
        return productDatabase.GetAllProductIAPCostData().Select(x => x.Sku).Where(x => x != null && x != string.Empty).ToArray();
    }

    //--------------------------------------------------------
    //
    // LOGIC
    //
    //--------------------------------------------------------
    public void QueryInventory(string[] skus, Action<bool> completionCallback)
    {
        Debug.Log("[IAPController] QueryInventory");
        PurchaseService.Instance.QueryInventory(skus, 
            (ResultStatus queryResult, IEnumerable<SkuInfo> products, IEnumerable<PurchaseInfo> purchases) =>
            {
                if(queryResult == ResultStatus.Success)
                {
                    // Validation needs frame-by-frame waiting, so it runs as a coroutine on this
                    // component and calls the callback when it ends.
                    StartCoroutine(RestorePurchases(purchases, completionCallback));
                }
                else
                {
                    completionCallback(false);
                }
            }
        );
    }

    private IEnumerator RestorePurchases(IEnumerable<PurchaseInfo> purchases, Action<bool> completionCallback)
    {
        bool success = true;

        Debug.Log("[IAPController] RestorePurchases");

        // Stays null on platforms other than Android and is passed to `IsProductRestoreSkipable`
        // as such.
        List<GooglePurchaseInfo> storedTransactions = null;
        if (Application.platform == RuntimePlatform.Android)
        {
            storedTransactions = IAPRestoreState.GetIncompleteTransactions();
        }

        foreach (var lPurchaseInfo in purchases)
        {
            var lGetProduct = NetworkPurchaseService.GetProductBySku(lPurchaseInfo.Sku);
            // Drives the request enumerator by hand, yielding one frame per step; after the loop
            // `Current` holds its last yielded value, the request result.
            while(lGetProduct.MoveNext())
            {
                yield return null;
            }
            var lProduct = lGetProduct.Current.Payload;

            // A skipped purchase is not validated and does not affect `success`.
            if(IAPRestoreState.IsProductRestoreSkipable(storedTransactions, lProduct) == true)
            {
                Debug.Log("[IAPController] Skip subscription not in storedTransactions");
                continue;
            }

            var lRequestFactory = NetworkPurchaseService.ValidatePurchase(lProduct, lPurchaseInfo);
            while(lRequestFactory.MoveNext())
            {
                yield return null;
            }
            // One failed validation makes the whole restore report false, but the loop still
            // validates the remaining purchases.
            if(lRequestFactory.Current.State != ServiceRequestStatusState.Success)
            {
                success = false;
            }
        }
        // With no purchases the loop does nothing and the callback receives true.
        completionCallback(success);
    }

    public void ManualRestorePurchases(Action<bool> completionCallback)
    {
        IProductDatabase productDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IProductDatabase>();
        var lSkus = GetAllSkus(productDatabase);
        PurchaseService.Instance.QueryInventory(lSkus, (ResultStatus queryResult, IEnumerable<SkuInfo> products, IEnumerable<PurchaseInfo> purchases) =>
        {
            if(queryResult == ResultStatus.Success)
            {
                StartCoroutine(ProcessManualRestorePurchases(purchases, completionCallback));
            }
            else
            {
                completionCallback(false);
            }
        });
    }

    /// <summary>
    /// Unlike `RestorePurchases`, there is no skip check here, and each purchase is validated with
    /// `bManualRestore` set.
    /// </summary>
    private IEnumerator ProcessManualRestorePurchases(IEnumerable<PurchaseInfo> purchases, Action<bool> completionCallback)
    {
        bool success = true;
        foreach (var lPurchaseInfo in purchases)
        {
            var lGetProduct = NetworkPurchaseService.GetProductBySku(lPurchaseInfo.Sku);
            while(lGetProduct.MoveNext())
            {
                yield return null;
            }

            var lProduct = lGetProduct.Current.Payload;
            Debug.Log("Start Restore SKU: \"" + lProduct.Sku + "\" ...");
            var lRequestFactory = NetworkPurchaseService.ValidatePurchase(lProduct, lPurchaseInfo, bManualRestore: true);
            while (lRequestFactory.MoveNext())
            {
                yield return null;
            }
            if(lRequestFactory.Current.State != ServiceRequestStatusState.Success)
            {
                success = false;
                Debug.Log("Restore failed.");
            }
            else
            {
                Debug.Log("Restore success.");
            }
        }
        completionCallback(success);
    }
}
