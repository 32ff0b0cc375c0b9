using System;
using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN
{
    /// <summary>
    /// The player's favourite deck slots: the configuration that names the empty slot, the decks
    /// with the favourites first, and the save of a slot.
    /// </summary>
    public static class FavoriteDeckUtils
    {
        public static IGameConfigurationDatabase GetGameConfig()
        {
            return ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
        }

        /// <summary>
        /// The favourites in the order of their slots, then the other decks in their own order.
        /// </summary>
        public static List<Deck> SortDecks(List<Deck> decks)
        {
            List<string> slots = ApplicationContextProxy.UserProfile.Collection.FavoriteDecks.Select(f => f.GetDeckId()).ToList();
            return decks.OrderBy(d => d.InventoryId != null && slots.Contains(d.InventoryId) ? slots.IndexOf(d.InventoryId) : int.MaxValue).ToList();
        }

        /// <summary>
        /// Sends the slot with the deck it now holds (none when it was emptied).
        /// </summary>
        public static IEnumerator<IServiceRequestStatus> SaveFavoriteDeckRequest(FavoriteDeck favoriteDeck, Action<IServiceRequestStatus> onDone)
        {
            Deck deck = ApplicationContextProxy.UserProfile.Collection.GetDeckByInventoryId(favoriteDeck.GetDeckId());
            var request = ProfileService.Wait(ApplicationContextProxy.Backend.UpdateDeckFavorite(deck == null ? null : deck.Info, favoriteDeck.GetId()), null);
            while (request.MoveNext())
            {
                yield return request.Current;
            }
            onDone(request.Current);
        }
    }
}
