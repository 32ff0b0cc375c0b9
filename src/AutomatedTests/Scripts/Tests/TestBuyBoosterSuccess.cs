/*
 * Integration test that buys the booster product named by the scene's TestContext. It checks that
 * the purchase succeeds, that the returned cards fill at least one booster, and that hard currency
 * dropped by exactly the product's price. The result's card entries are regrouped by booster
 * index, the same way the tutorial claim test does it.
 */
using System;
using System.Collections;
using System.Linq;
using Facebook.Unity;
using Lorrorio.Core;
using PRIDEREN.Model;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace AutomatedTests.Scripts.Tests
{
    public class TestBuyBoosterSuccess : MonoBehaviour
    {
        private IEnumerator Start()
        {
            var context = FindObjectOfType<TestContext>();
            var getProduct = NetworkPurchaseService.GetProductById(context.BoosterPackToBuy);
            while (getProduct.MoveNext())
            {
                yield return null;
            }
            var product = getProduct.Current.Payload;
            // Computed before the purchase; for example, 500 hard currency and a price of 120
            // predict 380.
            int predictedHardcurrency = ApplicationContextProxy.UserProfile.Currency.Hard - product.HardCurrencyPrice;
            string transactionId = Guid.NewGuid().ToString();
            var request = NetworkPurchaseService.PurchaseProduct(product, transactionId, 1, string.Empty);
            while (request.MoveNext())
            {
                yield return null;
            }
            
            IntegrationTest.Assert(request.Current.State == ServiceRequestStatusState.Success, "Backend call failed");

            // The final status is cast to read its payload, which is expected to be a
            // PurchaseResult.
            var requestStatus = (ServiceRequestStatus)request.Current;
            PurchaseResult payload = requestStatus.Payload as PurchaseResult;

            var boosterToCard = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<Card>>();
            // Each card entry stands for Quantity copies, and copy q goes to the booster at
            // BoosterIds[q].Index; for example, Quantity 2 with indexes 0 and 1 puts one copy in
            // each of two boosters.
            for (int i = 0; i < payload.Items.Cards.Count; i++)
            {
                var cardInfo = payload.Items.Cards[i];
                for (int q = 0; q < cardInfo.Quantity; q++)
                {
                    Card card = CardFactory.Instance.CreateCard(payload.Items.Cards[i].StaticId);

                    // A list is created only the first time a booster index appears, so later
                    // copies for that booster are added to the same list.
                    if (q < cardInfo.BoosterIds.Count &&
                        !boosterToCard.ContainsKey(cardInfo.BoosterIds[q].Index))
                    {
                        boosterToCard[cardInfo.BoosterIds[q].Index] = new System.Collections.Generic.List<Card>();
                    }

                    boosterToCard[cardInfo.BoosterIds[q].Index].Add(card);
                }
            }

            // One list per distinct booster index, so Count is the number of boosters that
            // received cards.
            var purchasedCards = boosterToCard.Values.ToList();
            
            IntegrationTest.Assert(purchasedCards.Count > 0, 
                "purchasedCards.Count > 0");
            // The profile is not reloaded in between, so this reads the local profile as it stands
            // after the purchase call.
            IntegrationTest.Assert(predictedHardcurrency == ApplicationContextProxy.UserProfile.Currency.Hard, 
            "predictedHardcurrency == ApplicationContextProxy.UserProfile.Currency.Hard");
            
            IntegrationTest.Pass();
        }
    }
}
