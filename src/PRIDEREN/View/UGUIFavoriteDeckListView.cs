using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.View
{
	/// <summary>
	/// The player's favourite decks, as a deck list.
	/// </summary>
	public class UGUIFavoriteDeckListView : UGUIDeckListView
	{
		protected override void OnEnable()
		{
			base.OnEnable();
			ShowFavoriteDecks(GetValidFavoriteDecks(), true);
		}

		/// <summary>
		/// The decks in the favourite slots, leaving out the empty slots and decks no longer owned.
		/// </summary>
		public List<Deck> GetValidFavoriteDecks()
		{
			Collection collection = ApplicationContextProxy.UserProfile.Collection;
			string emptyDeck = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>().GetConfigurationValue("empty_deck_slot_id");

			var decks = new List<Deck>();
			foreach (FavoriteDeck favoriteDeck in collection.FavoriteDecks)
			{
				if (string.Equals(favoriteDeck.GetDeckId(), emptyDeck))
					continue;
				Deck deck = collection.GetDeckByInventoryId(favoriteDeck.GetDeckId());
				if (deck != null)
					decks.Add(deck);
			}
			return decks;
		}

		/// <summary>
		/// With refreshFavorites the favourite marks of the shown decks are brought up to date too.
		/// </summary>
		public void ShowFavoriteDecks(List<Deck> decks, bool refreshFavorites)
		{
			ShowDecks(decks, null);
			if (refreshFavorites)
				RefreshFavoriteDecks();
		}
	}
}
