/*
 * Integration test that fetches the booster product named by the scene's TestContext and tries to
 * buy it once with hard currency. It passes only if the purchase request ends in an error state,
 * so the profile used must be unable to complete the purchase.
 */
using System;
using System.Collections;
using Lorrorio.Core;
using PRIDEREN.Model;
using PRIDEREN.Service;
using UnityEngine;

namespace AutomatedTests.Scripts.Tests
{
    public class TestBuyBoosterOutOfCurrency : MonoBehaviour
    {
        private IEnumerator Start()
        {
            // TestContext must exist in the scene; it supplies the product id.
            var context = FindObjectOfType<TestContext>();
            var getProduct = NetworkPurchaseService.GetProductById(context.BoosterPackToBuy);
            while (getProduct.MoveNext())
            {
                yield return null;
            }
            var product = getProduct.Current.Payload;
            string transactionId = Guid.NewGuid().ToString();
            var request = NetworkPurchaseService.PurchaseProduct(product, transactionId, 1, string.Empty);
            while (request.MoveNext())
            {
                yield return null;
            }
            
            // Success here fails the test.
            IntegrationTest.Assert(request.Current.State == ServiceRequestStatusState.Error, 
                "request.Status.State == ServiceRequestStatusState.Error");
            
            IntegrationTest.Pass();
        }
    }
}
