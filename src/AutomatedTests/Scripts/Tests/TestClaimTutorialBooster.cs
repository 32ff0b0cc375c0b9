/*
 * Integration test that claims the product tagged "tutorial_booster_1" from the static product
 * database. It then checks that the claim succeeded and returned at least one booster of cards.
 * Last, it checks that the local collection now owns the card static id that the scene's
 * TestContext names. The returned cards are grouped by booster index in the same way as in the
 * booster purchase test.
 */
using System.Collections;
using System.Linq;
using PRIDEREN.Data;
using PRIDEREN.Service;
using UnityEngine;

namespace AutomatedTests.Scripts.Tests
{
    public class TestClaimTutorialBooster : MonoBehaviour
    {
        private IEnumerator Start()
        {
            var products = ApplicationContextProxy.StaticDatabaseLocator
                .Get<IProductDatabase>()
                .GetProductsByTag("tutorial_booster_1");
            // First throws if the database has no product with this tag; only the first match is
            // claimed.
            string productId = products.First().Id;
            // A claim takes only the product id, unlike a purchase, which also needs a transaction
            // id and quantity.
            var request = NetworkPurchaseService.ClaimProduct(productId);
            while (request.MoveNext())
            {
                yield return null;
            }
            var requestStatus = (ServiceRequestStatus)request.Current;
            IntegrationTest.Assert(requestStatus.State == ServiceRequestStatusState.Success,
                "Backend call failed");
            PurchaseResult payload = requestStatus.Payload as PurchaseResult;
            
            var boosterToCard = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<PRIDEREN.Model.Card>>();
            // Copy q of each card entry is filed under booster BoosterIds[q].Index, and a new list
            // is made on the first sighting of an index.
            for (int i = 0; i < payload.Items.Cards.Count; i++)
            {
                var cardInfo = payload.Items.Cards[i];
                for (int q = 0; q < cardInfo.Quantity; q++)
                {
                    PRIDEREN.Model.Card card = PRIDEREN.Model.CardFactory.Instance.CreateCard(payload.Items.Cards[i].StaticId);

                    if (q < cardInfo.BoosterIds.Count &&
                        !boosterToCard.ContainsKey(cardInfo.BoosterIds[q].Index))
                    {
                        boosterToCard[cardInfo.BoosterIds[q].Index] = new System.Collections.Generic.List<PRIDEREN.Model.Card>();
                    }

                    boosterToCard[cardInfo.BoosterIds[q].Index].Add(card);
                }
            }

            // The assert needs only one booster with at least one card, not a set count.
            var purchasedCards = boosterToCard.Values.ToList();
            IntegrationTest.Assert(purchasedCards.Count > 0,
                "purchasedCards.Count > 0");
            var context = FindObjectOfType<TestContext>();
            // The ownership check reads the local profile's collection right after the claim, with
            // no profile reload in between.
            bool hasDwynensElite = ApplicationContextProxy.UserProfile.Collection.OwnsCardWithStaticId(context.CardToTestInTutorial);
            IntegrationTest.Assert(hasDwynensElite, "hasDwynensElite");
            
            IntegrationTest.Pass();
        }
    }
}
