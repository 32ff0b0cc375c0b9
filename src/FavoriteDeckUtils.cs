using System;
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

/// <summary>
/// The favourite deck slots: the game configuration they read (the empty slot's id), saving a
/// slot's deck to the server, and the deck order with the favourites first.
/// </summary>
public static class FavoriteDeckUtils
{
	public static IGameConfigurationDatabase GetGameConfig()
	{
		return ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
	}

	/// <summary>
	/// Saves the slot's deck (or the empty slot's id) and hands the request's status to onDone.
	/// </summary>
	public static IEnumerator SaveFavoriteDeckRequest(FavoriteDeck favoriteDeck, Action<IServiceRequestStatus> onDone)
	{
		Deck deck = ApplicationContextProxy.UserProfile.Collection.GetDeckByInventoryId(favoriteDeck.GetDeckId());
		DeckInfo info = deck != null ? deck.Info : new DeckInfo { Id = favoriteDeck.GetDeckId() };

		IServiceRequestStatus status = ServiceRequestStatus.Active;
		var promise = ApplicationContextProxy.Backend.UpdateDeckFavorite(info, favoriteDeck.GetId());
		promise.AddFulfilled(response => status = ServiceRequestStatus.Success);
		promise.AddFailed(error => status = ServiceRequestStatus.CreateError(error));
		while (status.State == ServiceRequestStatusState.Active)
			yield return null;

		if (onDone != null)
			onDone(status);
	}

	/// <summary>
	/// The favourite decks first, in their slots' order, then the others in the order given.
	/// </summary>
	public static List<Deck> SortDecks(List<Deck> decks)
	{
		var sorted = new List<Deck>(decks.Count);
		foreach (FavoriteDeck favorite in ApplicationContextProxy.UserProfile.Collection.FavoriteDecks)
		{
			Deck deck = decks.Find(d => d.InventoryId != null && d.InventoryId == favorite.GetDeckId());
			if (deck != null && !sorted.Contains(deck))
				sorted.Add(deck);
		}
		foreach (Deck deck in decks)
			if (!sorted.Contains(deck))
				sorted.Add(deck);
		return sorted;
	}
}
