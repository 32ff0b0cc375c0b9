/*
 * Plain container grouping lists of card, planeswalker, reward, guild-token id, deck and
 * favorite-deck data; each list starts empty rather than null.
 */
using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Service
{
	public class InfoItems
	{
		public List<CardInfo> Cards = new List<CardInfo>();	
		public List<PlaneswalkerInfo> Planeswalkers = new List<PlaneswalkerInfo>();	
		public List<ClaimableRewardInfo> ClaimableRewards = new List<ClaimableRewardInfo>();	
		public List<string> EditGuildTokenIds = new List<string>();
		public List<DeckInfo> Decks = new List<DeckInfo>();	        
		public List<FavoriteDeckInfo> FavoriteDecks = new List<FavoriteDeckInfo>();
	}
}
