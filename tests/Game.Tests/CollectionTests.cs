using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using Xunit;
using static Game.Tests.ServicesTests;

namespace Game.Tests
{
    // The collection: rewards, decks.
    public class CollectionTests
    {
        // The first booster claimed (NetworkPurchaseService, as the vault claims it) leaves the inventory for good: the next
        // answer that changes the collection (a booster bought) rebuilds it without the claimed reward, so the vault offers it
        // no more.
        [Fact]
        public void ClaimedRewardStaysOutOfTheInventory()
        {
            AsNewGuest(() =>
            {
                Assert.Equal(ServiceRequestStatusState.Success, Done(ProfileService.LoadProfile()).State);
                Assert.Equal(ServiceRequestStatusState.Success, Done(NetworkPurchaseService.ClaimProduct("BOOSTER_WU")).State);
                Assert.Equal(ServiceRequestStatusState.Success, Done(NetworkPurchaseService.PurchaseProduct(Product("BOOSTER_WU"), "c1")).State);
                Assert.Null(ApplicationContextProxy.UserProfile.Collection.GetClaimableRewardByProductId("BOOSTER_WU"));
            });
        }
    }
}
