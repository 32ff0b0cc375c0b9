using System.Linq;
using System.Text.RegularExpressions;
using PRIDEREN.Controller;
using PRIDEREN.Service;
using PRIDEREN.Service.Generic;
using Xunit;
using static Game.Tests.ScreensTests;
using static Game.Tests.ServicesTests;

namespace Game.Tests
{
    // The collection: rewards, decks.
    public class CollectionTests
    {
        // A deck edited in the player (README's commands): the returning player, past the first booster's claim, opens the deck
        // from the deck building screen, renames it (an empty name first, refused by the game's popup and not sent), edits it (a
        // card taken out on the deck tab, put back on the collection tab) and saves it: two saves sent, no exception (the filter's
        // collection toggle then lists a planeswalker's deck not held). The server's
        // copy, read back, has the new name and the card moved to the end.
        [Fact]
        public void DeckEditedInThePlayerIsSavedAndReadBack()
        {
            System.Net.HttpListener server = StartServer(world => { });
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "collection-deck-" + System.Guid.NewGuid());
            try
            {
                string log = AtTheMenu(server, persistent, "wait 1000\nclick InfoSmallPopupClose\nwait 100\nclick TutorialPopupBoosterApprove\nwait 400\nclick _button\nwait 400\n"
                    + "click NextButton\nwait 200\nclick NextButton\nwait 200\nclick CloseButton\nwait 400\nclick DeckBuildingButton\nwait 300\nclick _decksTab\nclick PW_SUN_DECK\nwait 300\n"
                    + "click RenameDeckButton\ntype DeckTitle\nwait 200\nscreen\nclick Done\nwait 100\nclick RenameDeckButton\ntype DeckTitle MySunDeck\nwait 200\nclick EditDeckButton\nwait 60\nclick CardToggle\nwait 60\nclick CollectionTab\nwait 60\n"
                    + "click CardToggle\nwait 60\nclick SaveDeckButton\nwait 200\nclick PwShowFiltersToggle\nwait 50\nclick CollectionToggle\nclick DoneButton\nwait 100\nscreen\nquit\n");

                Assert.Contains("_title text=\"Invalid deck name\"", log);
                Assert.DoesNotContain("Exception:", log);
                // The filter's collection toggle lists the decks of a planeswalker not held too.
                Assert.Contains("_name text=\"PW_GRAVE_DECK\"", log);
                Assert.Equal(2, Regex.Matches(log, "PUT /api/v1/decks -> 200").Count);
                Assert.Equal(ServiceRequestStatusState.Success, Done(ProfileService.LoadProfile()).State);
                var deck = ApplicationContextProxy.UserProfile.Collection.GetDeckByStaticId(ApplicationContextProxy.UserProfile.CurrentDeck.Id);
                Assert.Equal("MySunDeck", deck.Info.Name);
                // The deck as dealt (the data set's white cards, W01 to W10, in order), with one card moved to the end.
                Assert.Equal(Enumerable.Range(1, 10).Select(i => "W" + i.ToString("00")), deck.Cards.OrderBy(c => c));
                Assert.NotEqual(deck.Cards.OrderBy(c => c), deck.Cards);
            }
            finally
            {
                Finish(server, persistent);
            }
        }

        // The spells of a new player's deck as the deck builder counts them (its header's count, its limits): the dealt deck's
        // four spells (W02, W08, W09, W10), its planeswalker's most.
        [Fact]
        public void SpellsAreCountedInADeck()
        {
            AsNewGuest(() =>
            {
                Assert.Equal(ServiceRequestStatusState.Success, Done(ProfileService.LoadProfile()).State);
                var deck = ApplicationContextProxy.UserProfile.CurrentDeck;
                var cards = deck.Cards.Select(id => ApplicationContextProxy.UserProfile.Collection.GetCardByStaticId(id)).ToList();
                Assert.Equal(4, DeckManager.GetCardCountByTypes(cards, FilterUtilities.SpellCategoryTypes));
                Assert.Equal(deck.GetPlaneswalker().SpellsMax, DeckManager.GetCardCountByTypes(cards, FilterUtilities.SpellCategoryTypes));
            });
        }

        // A card's finder (README's commands): on the deck's collection tab the spells' filter lists the four spells held, the first
        // one's finder lists the boosters that can give it (the vault's category, one row) and the row's go button opens the vault, where
        // the planeswalker for sale's info button shows its detail (its deck).
        [Fact]
        public void CardFinderListsTheBoostersAndOpensTheVault()
        {
            System.Net.HttpListener server = StartServer(world => { });
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "card-finder-" + System.Guid.NewGuid());
            try
            {
                string log = AtTheMenu(server, persistent, "wait 1000\nclick OK\nclick TutorialPopupBoosterApprove\nwait 300\nclick _button\nwait 600\n"
                    + "click NextButton\nwait 200\nclick NextButton\nwait 200\nclick CloseButton\nwait 400\nclick DeckBuildingButton\nwait 300\nclick _decksTab\nclick PW_SUN_DECK\nwait 300\n"
                    + "click EditDeckButton\nwait 60\nclick CollectionTab\nwait 60\nclick ShowFiltersToggle\nclick DeckFilterTypeSpell\nclick DeckFilterDoneButton\nwait 60\nscreen\n"
                    + "click _fullscreenButton\nwait 100\nclick CardFinderButton\nwait 300\nscreen\nclick CardFinderItemGo\nwait 300\nclick PlaneswalkerVaultViewInfo\nwait 100\nscreen\nquit\n");

                Assert.Contains("_spellCount text=\"4/4\"", log);
                Assert.Equal(new[] { "Shield Bearer", "Holy Light", "Shelter", "Rally" }, Regex.Matches(log.Substring(log.IndexOf("DeckFilterTypeSpell [x]")), "_cardName text=\"(.*)\"").Cast<Match>().Select(m => m.Groups[1].Value).Take(4));
                Assert.Single(Regex.Matches(log, "CardFinderItemTitle text=\"Boosters\""));
                Assert.True(log.LastIndexOf("[state] UpgradeVaultState") > log.IndexOf("[state] CardFinderState"), log);
                Assert.Contains("_name text=\"PW_GRAVE_DECK\"", log.Substring(log.LastIndexOf("[state] UpgradeVaultState")));
            }
            finally
            {
                Finish(server, persistent);
            }
        }

        // A deck made a favourite in the player (README's commands): on the returning player's deck building screen the first deck's
        // favourite toggle (DeckView) fills the first free favourite slot on the server; the profile read back holds the deck in it, and
        // the player's own profile (ProfileButton) lists it among its favourite decks.
        [Fact]
        public void FavouriteDeckIsSavedAndReadBack()
        {
            System.Net.HttpListener server = StartServer(world => { });
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "collection-favourite-" + System.Guid.NewGuid());
            try
            {
                string log = AtTheMenu(server, persistent, "wait 1000\nclick OK\nclick DeckBuildingButton\nwait 300\nclick _decksTab\nclick Deckm_pFavoriteButton#1\nwait 200\n"
                    + "click HomeButton\nwait 300\nclick ProfileButton\nwait 300\ntype PlayerNameInput Favourer1\nclick PlayerNameContinue\nwait 400\nscreen\nquit\n");
                Assert.Contains("_name text=\"PW_SUN_DECK\"", log.Substring(log.LastIndexOf("\nPlayerProfile\n")));

                Assert.Equal(ServiceRequestStatusState.Success, Done(ProfileService.LoadProfile()).State);
                var collection = ApplicationContextProxy.UserProfile.Collection;
                string empty = PRIDEREN.FavoriteDeckUtils.GetGameConfig().GetConfigurationValue("empty_deck_slot_id");
                Assert.Equal(new[] { collection.GetDeckByStaticId("PW_SUN_DECK").InventoryId, empty, empty }, collection.FavoriteDecks.Select(f => f.GetDeckId()));
            }
            finally
            {
                Finish(server, persistent);
            }
        }

        // A theme deck whose cards the player holds (the data set's PW_SUN_THEME: a new guest's white cards) is claimable; its claim
        // (ProfileService, as DeckView claims it) gives its reward and leaves it claimed, and a second claim is refused.
        [Fact]
        public void ThemeDeckIsClaimedOnce()
        {
            AsNewGuest(() =>
            {
                var profile = ApplicationContextProxy.UserProfile;
                Assert.Equal(ServiceRequestStatusState.Success, Done(ProfileService.LoadProfile()).State);
                Assert.True(profile.Collection.GetDeckByStaticId("PW_SUN_THEME").IsClaimable);
                Assert.Equal(ServiceRequestStatusState.Success, Done(ProfileService.ClaimThemedDeck("PW_SUN_THEME")).State);
                Assert.Equal(650, profile.Currency.Soft);
                Assert.False(profile.Collection.GetDeckByStaticId("PW_SUN_THEME").IsClaimable);
                Assert.Equal(409, Done(ProfileService.ClaimThemedDeck("PW_SUN_THEME")).Error.StatusCode);
            });
        }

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

        // The first booster claimed, then the same booster bought in the vault (README's commands; its drop chances looked at, a first confirmation cancelled with the back key): the card both give (the
        // booster's guaranteed U05) opens as new from the claim and, held then, as not new from the purchase (the log's LootCard).
        [Fact]
        public void CardHeldBeforeOpensAsNotNew()
        {
            System.Net.HttpListener server = StartServer(world => { });
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "booster-opening-" + System.Guid.NewGuid());
            try
            {
                string log = AtTheMenu(server, persistent, "wait 1000\nclick OK\nclick TutorialPopupBoosterApprove\nwait 300\nclick _button\nwait 600\n"
                    + "click NextButton\nwait 200\nclick NextButton\nwait 200\nclick CloseButton\nwait 400\nclick DropChanceButton\nwait 200\nscreen\nclick DropChanceCloseButton\nwait 200\nclick _button\nwait 200\nkey Escape\nwait 200\nclick _button\nwait 200\nclick _confirmButton\nwait 600\nquit\n");

                // The booster's drop chances (an uncommon card among its 3: the guaranteed U05's weight and the pool's), closed back to the vault.
                Assert.Matches(@"DropChanceUncommonText text=""95.37%""(?:(?!\[state\])[\s\S])*\[state\] UpgradeVaultState", log);
                // The first purchase's confirmation cancelled by the back key (its close button's BackInputButton) sends nothing: one purchase, the confirmed one.
                Assert.Matches(@"currentScreen = ProcessProductTransactionState(?:(?!\[state\])[\s\S])*\[state\] UpgradeVaultState", log);
                Assert.Single(Regex.Matches(log, "POST /api/v2/store/buy"));
                Assert.Equal(new[] { "true", "false" }, Regex.Matches(log, @"Card_ID\[U05\].*Card_IsNew\[(\w+)\]").Cast<Match>().Select(m => m.Groups[1].Value));
            }
            finally
            {
                Finish(server, persistent);
            }
        }

        // The store's bundle shows the booster craft discount it would reach: the data set's promotion for all players
        // (CE_CRAFT_SALE, asked for at the boot), 10% at the bundle's spent tier.
        [Fact]
        public void StoreBundleShowsThePromotionsDiscount()
        {
            System.Net.HttpListener server = StartServer(world => { });
            string persistent = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "store-promotion-" + System.Guid.NewGuid());
            try
            {
                string log = AtTheMenu(server, persistent, "wait 1000\nclick OK\nclick StoreButton\nwait 300\nscreen\nquit\n");
                Assert.Contains("m_textCustomEventValue text=\"10%\"", log);
            }
            finally
            {
                Finish(server, persistent);
            }
        }
    }
}
