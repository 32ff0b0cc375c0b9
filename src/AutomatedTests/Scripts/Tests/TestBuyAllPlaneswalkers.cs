/*
 * Integration test that buys, through the purchase service, every enabled planeswalker product the
 * backend lists. It skips products whose date list is non-empty when the network time falls
 * outside it. Purchasing lives in a public static coroutine that other code can call; it runs on a
 * shared helper instead of this component.
 */
using System;
using System.Collections;
using System.Linq;
using Lorrorio.Core;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using UnityEngine;

namespace AutomatedTests.Scripts.Tests
{
    public class TestBuyAllPlaneswalkers : MonoBehaviour
    {
        private IEnumerator Start()
        {
            yield return StartCoroutine(BuyAllPlaneswalkers());

            IntegrationTest.Pass();
        }

        public static IEnumerator BuyAllPlaneswalkers()
        {
            var productRequest = NetworkPurchaseService.GetPlaneswalkerProducts();
            // Starting the request on the helper singleton and yielding on it waits until the
            // product list has fully loaded, without tying the coroutine to this object.
            yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(productRequest);

            var products = productRequest.Current.Payload.ToList();
            foreach (Product product in products)
            {
                if (product.Enabled)
                {
                    // A null or empty date list means no time restriction, so only products with
                    // dates and outside every range are skipped.
                    if (product.Dates != null && product.Dates.Count > 0 && !NetworkTime.IsInDateRangeList(product.Dates))
                    {
                        continue;
                    }

                    Debug.Log($"buying : {product.Name}");
                    // Each purchase gets its own new GUID, so no two purchases in one run share a
                    // transaction id.
                    string transactionId = Guid.NewGuid().ToString();
                    var request = NetworkPurchaseService.PurchaseProduct(product, transactionId, 1, string.Empty);
                    while (request.MoveNext())
                    {
                        yield return null;
                    }
                    
                    IntegrationTest.Assert(request.Current.State == ServiceRequestStatusState.Success, 
                        "requestStatus.State == ServiceRequestStatusState.Success");
                }
            }
        }
    }
}
