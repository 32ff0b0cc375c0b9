/*
 * Keeps a player's collection as models built from static databases and a server-supplied
 * CollectionInfo: card models, planeswalkers, decks, favorite decks, new-card marks, guild tokens
 * and claimable rewards. The constructor builds one CollectionCard per database card, then calls
 * UpdateInfo, which merges planeswalkers, applies card entries, re-sorts owned and unowned cards
 * and can build locked planeswalkers with fake decks. Card ownership is settled lazily: changes
 * set a dirty flag, and the owned and unowned getters move cards between the lists on their next
 * read. The new-card set is kept in PlayerPrefs as a JSON list under a key built from the profile
 * id.
 */
using Lorrorio.Core;
using Lorrorio.Unity.Serialization;
using PRIDEREN.Data;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PRIDEREN.Model
{
	public class Collection
	{
		/// <summary>
		/// Models built from Info.Planeswalkers; UpdateInfo merges into it by StaticId and
		/// AddOrUpdatePlaneswalkerInfo appends to it.
		/// </summary>
		private readonly List<Planeswalker> _ownedPlaneswalkers = new List<Planeswalker>();

		/// <summary>
		/// Locked models for playable planeswalkers the player does not own, rebuilt only when
		/// UpdateInfo runs with createUnowned.
		/// </summary>
		private readonly List<Planeswalker> _unownedPlaneswalkers = new List<Planeswalker>();

		/// <summary>
		/// Kept free of duplicates by AddOrUpdateEditGuildTokenInfo; the last entry is the one
		/// GetAnyEditGuildTokenId hands out.
		/// </summary>
		private readonly List<string> _editGuildTokenIds = new List<string>();

		/// <summary>
		/// Real and fake Deck models; lookups go by Deck.Id, which is compared against static ids.
		/// </summary>
		private readonly List<Deck> _decks = new List<Deck>();

		private readonly List<FavoriteDeck> m_lFavoriteDecks = new List<FavoriteDeck>();

		private readonly List<CollectionCard> _ownedCards = new List<CollectionCard>();

		private readonly List<CollectionCard> _unownedCards = new List<CollectionCard>();

		/// <summary>
		/// Every user-facing card, each kept in exactly one of _ownedCards and _unownedCards.
		/// </summary>
		private readonly List<CollectionCard> _allCards = new List<CollectionCard>();

		private readonly Dictionary<string, CollectionCard> _ownedCardsMap = new Dictionary<string, CollectionCard>();

		private readonly Dictionary<string, CollectionCard> _allCardsMap = new Dictionary<string, CollectionCard>();

		/// <summary>
		/// Non-user-facing cards from the series listed in CreateCollectionCards; reached only by
		/// static id or description lookups.
		/// </summary>
		private readonly Dictionary<string, CollectionCard> m_dUnobtainableCardsMap = new Dictionary<string, CollectionCard>();

		/// <summary>
		/// Card ids marked new, loaded from and written back to PlayerPrefs as JSON.
		/// </summary>
		private readonly List<string> _newCards = new List<string>();

		/// <summary>
		/// One CardSet per series, replaced as a whole when UpdateCardsCardSet rebuilds.
		/// </summary>
		private readonly Dictionary<SeriesType, CardSet> _cardSets = new Dictionary<SeriesType, CardSet>();

		/// <summary>
		/// Salvaging currency per series, written alongside _cardSets on each rebuild.
		/// </summary>
		private readonly Dictionary<SeriesType, CurrencyType> m_dFormatCurrencyMapping = new Dictionary<SeriesType, CurrencyType>();

		/// <summary>
		/// Empty until a profile id is available; the getter below fills it once.
		/// </summary>
		private string _isNewCardKey;

		/// <summary>
		/// Set when card ownership may have changed; the owned and unowned getters clear it by
		/// running UpdateOwnedCardList.
		/// </summary>
		private bool _ownedCardsDirty;

		/// <summary>
		/// Salvage schedule index of the last card set rebuild; null until the first one.
		/// </summary>
		private int? m_iLatestCardSetUpdateIndex;

		public CollectionInfo Info
		{
			get;
			private set;
		}

		public List<Deck> Decks
		{
			get
			{
				return this._decks;
			}
		}

		public List<FavoriteDeck> FavoriteDecks
		{
			get
			{
				return this.m_lFavoriteDecks;
			}
		}

		/// <summary>
		/// Each of the three ownership getters settles a pending change first, so callers never see
		/// stale lists.
		/// </summary>
		public List<CollectionCard> OwnedCards
		{
			get
			{
				if (this._ownedCardsDirty)
				{
					this.UpdateOwnedCardList();
				}
				return this._ownedCards;
			}
		}

		public Dictionary<string, CollectionCard> OwnedCardsMap
		{
			get
			{
				if (this._ownedCardsDirty)
				{
					this.UpdateOwnedCardList();
				}
				return this._ownedCardsMap;
			}
		}

		public List<CollectionCard> UnownedCards
		{
			get
			{
				if (this._ownedCardsDirty)
				{
					this.UpdateOwnedCardList();
				}
				return this._unownedCards;
			}
		}

		public List<CollectionCard> AllCards
		{
			get
			{
				return this._allCards;
			}
		}

		public Dictionary<string, CollectionCard> AllCardsMap
		{
			get
			{
				return this._allCardsMap;
			}
		}

		public Dictionary<string, CollectionCard> UnobtainableCardsMap
		{
			get
			{
				return this.m_dUnobtainableCardsMap;
			}
		}

		/// <summary>
		/// The first read with a profile id builds the key and appends the stored list to
		/// _newCards; later reads return the cached key without reloading. With no profile id yet
		/// it stays null and nothing is loaded.
		/// </summary>
		public string IsNewCardKey
		{
			get
			{
				if (string.IsNullOrEmpty(this._isNewCardKey) && !string.IsNullOrEmpty(ApplicationContextProxy.UserProfile.ProfileId))
				{
					this._isNewCardKey = "IsNewCardKey" + ApplicationContextProxy.UserProfile.ProfileId;
					// A missing preference falls back to a serialized empty list, so the
					// deserialized result is an empty list rather than null.
					this._newCards.AddRange(JsonConvert.DeserializeObject<List<string>>(PlayerPrefs.GetString(this._isNewCardKey, JsonConvert.SerializeObject(new List<string>()))));
				}
				return this._isNewCardKey;
			}
		}

		public Collection(CollectionInfo info, bool createUnowned)
		{
			// Clearing first and then reading IsNewCardKey loads the stored list; outside play
			// mode no new-card state is loaded at all.
			if (Application.isPlaying)
			{
				this._newCards.Clear();
				if (!string.IsNullOrEmpty(this.IsNewCardKey))
				{
					// Walking backward and removing an entry that still has a twin keeps the first
					// copy: [a, b, a] loses index 2 and becomes [a, b].
					for (int i = this._newCards.Count - 1; i >= 0; i--)
					{
						if (this._newCards.Count((string x) => x == this._newCards[i]) > 1)
						{
							this._newCards.RemoveAt(i);
						}
					}
				}
			}
			// Card models must exist before UpdateInfo, which looks up _allCardsMap to apply card
			// entries and reads ownership.
			this.CreateCollectionCards();
			this.UpdateInfo(info, createUnowned, false, true, false, true);
		}

		/// <summary>
		/// Rebuilds the card sets only when the salvage schedule index differs from the one seen
		/// last time; for example, index 4 twice in a row rebuilds once. The index is recorded
		/// before the database check, so a missing database still counts as done for that index.
		/// </summary>
		public void UpdateCardsCardSet()
		{
			bool rebuild = true;
			int salvageScheduleIndex = GameUtility.GetSalvageScheduleIndex();
			if (this.m_iLatestCardSetUpdateIndex.HasValue && this.m_iLatestCardSetUpdateIndex.Value == salvageScheduleIndex)
			{
				rebuild = false;
			}
			if (rebuild)
			{
				this.m_iLatestCardSetUpdateIndex = new int?(salvageScheduleIndex);
				ICardSetDatabase iCardSetDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardSetDatabase>();
				if (iCardSetDatabase != null)
				{
					if (this.AllCards != null)
					{
						foreach (CollectionCard current in this.AllCards)
						{
							// Each card's set is cleared before new CardSet objects are built from
							// the database.
							current.SetCardSet(null);
						}
					}
					List<CardSetData> allCardSets = iCardSetDatabase.GetAllCardSets();
					this._cardSets.Clear();
					for (int i = 0; i < allCardSets.Count; i++)
					{
						this._cardSets[allCardSets[i].Series] = new CardSet(allCardSets[i], this);
						this.m_dFormatCurrencyMapping[allCardSets[i].Series] = allCardSets[i].SalvagingCurrency;
					}
				}
			}
		}

		/// <summary>
		/// Fills _allCards and _allCardsMap from the card database, marking cards that an upcoming
		/// release contains as unreleased, and keeps some non-user-facing cards as unobtainable.
		/// Without an application context or database locator it returns before touching any list.
		/// </summary>
		private void CreateCollectionCards()
		{
			if (!ApplicationContextProxy.Exists || ApplicationContextProxy.StaticDatabaseLocator == null)
			{
				return;
			}
			List<FutureReleaseData> list = new List<FutureReleaseData>();
			List<Entity> futureReleases = ApplicationContextProxy.StaticDatabaseLocator.Get<IFutureReleaseDatabase>().GetFutureReleases();
			ICardDatabase iCardDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>();
			if (futureReleases != null)
			{
				for (int i = 0; i < futureReleases.Count; i++)
				{
					FutureReleaseData component = futureReleases[i].GetComponent<FutureReleaseData>();
					// Only releases whose date is still ahead of network time count; past ones no
					// longer hide their cards.
					if (component != null && NetworkTime.DateTimeToTimeStamp(NetworkTime.UtcTime()) < component.Date)
					{
						list.Add(component);
					}
				}
			}
			if (iCardDatabase != null)
			{
				this._allCards.Clear();
				this._allCardsMap.Clear();
				foreach (Entity current in iCardDatabase.GetCards())
				{
					CardData component2 = current.GetComponent<CardData>();
					if (FilterUtilities.IsCardUserFacing(component2))
					{
						bool isReleased = true;
						for (int j = 0; j < list.Count; j++)
						{
							if (list[j].Cards != null && list[j].Cards.Contains(current.Id))
							{
								isReleased = false;
								break;
							}
						}
						CollectionCard collectionCard = new CollectionCard(current);
						collectionCard.Unreleased = !isReleased;
						this._allCards.Add(collectionCard);
						// Dictionary.Add throws on a repeated key, so each card Id must appear
						// once among user-facing cards.
						this._allCardsMap.Add(current.Id, collectionCard);
					}
					else
					{
						bool keepAsUnobtainable = false;
						// Transform, token and WAR series cards stay reachable as unobtainable
						// cards; other hidden cards are dropped.
						switch (component2.Series)
						{
						case SeriesType.TransformsHOU:
						case SeriesType.TransformsXLN:
						case SeriesType.TransformsRIX:
						case SeriesType.TransformsGRN:
						case SeriesType.TransformsRNA:
						case SeriesType.WAR:
						case SeriesType.Tokens:
						case SeriesType.TransformsSOI:
						case SeriesType.TransformsEMN:
						case SeriesType.TransformKLD:
							keepAsUnobtainable = true;
							break;
						default:
							break;
						}
						if (keepAsUnobtainable)
						{
							CollectionCard value = new CollectionCard(current);
							this.m_dUnobtainableCardsMap[current.Id] = value;
						}
					}
				}
				// Card sets are built right after the card models, while the database is known to
				// exist.
				this.UpdateCardsCardSet();
			}
			// Every card starts unowned and the dirty flag defers sorting to the first owned or
			// unowned read, once Info is set.
			this._ownedCardsMap.Clear();
			this._ownedCards.Clear();
			this._unownedCards.Clear();
			this._unownedCards.AddRange(this._allCards);
			this._ownedCardsDirty = true;
		}

		/// <summary>
		/// Two passes: the first promotes cards whose Owned flag is set, the second demotes owned
		/// cards whose StaticId has no entry in Info.Cards. Each move marks that series' CardSet
		/// dirty. A card lost from Info.Cards and still flagged Owned is promoted, then demoted in
		/// the same call.
		/// </summary>
		private void UpdateOwnedCardList()
		{
			// Walking backward keeps indexes valid while removing.
			for (int i = this._unownedCards.Count - 1; i >= 0; i--)
			{
				CollectionCard collectionCard = this._unownedCards[i];
				if (collectionCard.Owned)
				{
					this._unownedCards.RemoveAt(i);
					this._ownedCards.Add(collectionCard);
					// Add would throw if the id were already in the map, which the
					// one-list-per-card rule prevents.
					this._ownedCardsMap.Add(collectionCard.StaticId, collectionCard);
					CardSet cardSet;
					if (this._cardSets.TryGetValue(collectionCard.Data.Series, out cardSet))
					{
						cardSet.SetDirty();
					}
				}
			}
			for (int j = this._ownedCards.Count - 1; j >= 0; j--)
			{
				CollectionCard current = this._ownedCards[j];
				// Linear search of Info.Cards for each owned card; the card's info is reset with
				// null before it goes back to the unowned list.
				if (this.Info.Cards.Find((CardInfo c) => c.StaticId == current.StaticId) == null)
				{
					current.UpdateInfo(null);
					this._ownedCards.RemoveAt(j);
					this._ownedCardsMap.Remove(current.StaticId);
					this._unownedCards.Add(current);
					CardSet cardSet2;
					if (this._cardSets.TryGetValue(current.Data.Series, out cardSet2))
					{
						cardSet2.SetDirty();
					}
				}
			}
			this._ownedCardsDirty = false;
		}

		public List<CardSet> GetAllCardSets()
		{
			return new List<CardSet>(this._cardSets.Values);
		}

		public CardSet GetCardSetForSeries(SeriesType series)
		{
			if (this._cardSets.ContainsKey(series))
			{
				return this._cardSets[series];
			}
			return null;
		}

		/// <summary>
		/// Merges a new CollectionInfo into the models. With skipCards the previous card entries
		/// are kept, which needs Info already set. clearPlaneswalker drops existing planeswalker,
		/// deck and favorite deck models; bSkipNewCards skips new-card pruning; skipTracking
		/// suppresses theme deck completion tracking.
		/// </summary>
		public void UpdateInfo(CollectionInfo info, bool createUnowned, bool clearPlaneswalker = false, bool skipTracking = false, bool skipCards = false, bool bSkipNewCards = false)
		{
			if (skipCards)
			{
				info.Cards = this.Info.Cards;
			}
			this.Info = info;
			// Null lists from the server become empty lists so the loops below can run.
			if (this.Info.Planeswalkers == null)
			{
				this.Info.Planeswalkers = new List<PlaneswalkerInfo>();
			}
			if (this.Info.Cards == null)
			{
				this.Info.Cards = new List<CardInfo>();
			}
			if (clearPlaneswalker)
			{
				this._ownedPlaneswalkers.Clear();
			}
			foreach (PlaneswalkerInfo current in this.Info.Planeswalkers)
			{
				// Existing models are updated in place, keeping deck lists and references held
				// elsewhere.
				Planeswalker planeswalker = this._ownedPlaneswalkers.Find((Planeswalker ps) => ps.StaticId == current.StaticId);
				if (planeswalker == null)
				{
					if (ApplicationContextProxy.ApplicationContext != null && ApplicationContextProxy.StaticDatabaseLocator != null)
					{
						Entity planeswalkerEntity = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker(current.StaticId);
						this._ownedPlaneswalkers.Add(new Planeswalker(planeswalkerEntity, current, false));
					}
				}
				else
				{
					planeswalker.SetInfo(current);
				}
			}
			// Removes the new mark from every database card not owned, writing preferences without
			// saving each time and saving once at the end. Ownership here is read before this
			// call's card entries are applied below.
			if (!bSkipNewCards && ApplicationContextProxy.ApplicationContext != null && ApplicationContextProxy.StaticDatabaseLocator != null)
			{
				ICardDatabase iCardDatabase = ApplicationContextProxy.ApplicationContext.StaticDatabaseLocator.Get<ICardDatabase>();
				if (iCardDatabase != null && !string.IsNullOrEmpty(this.IsNewCardKey))
				{
					foreach (Entity current2 in iCardDatabase.GetCards())
					{
						if (!this.OwnsCardWithStaticId(current2.Id))
						{
							this.SetCardNew(current2.Id, false, false);
						}
					}
					PlayerPrefs.Save();
				}
			}
			if (!skipCards)
			{
				for (int i = 0; i < info.Cards.Count; i++)
				{
					CollectionCard collectionCard;
					if (this._allCardsMap.TryGetValue(info.Cards[i].StaticId, out collectionCard))
					{
						collectionCard.UpdateInfo(info.Cards[i]);
					}
				}
			}
			// Runs unconditionally so the lists reflect the card entries just applied.
			this.UpdateOwnedCardList();
			if (createUnowned)
			{
				// Every playable planeswalker becomes a locked model; only those not owned are
				// kept as unowned below.
				List<Planeswalker> allPlaneswalkers = ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlayablePlaneswalkers().Select(Collection.CreateUnownedPlaneswalker).ToList();
				this._unownedPlaneswalkers.Clear();
				IDeckDatabase iDeckDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IDeckDatabase>();
				List<FutureReleaseData> list = new List<FutureReleaseData>();
				List<Entity> futureReleases = ApplicationContextProxy.StaticDatabaseLocator.Get<IFutureReleaseDatabase>().GetFutureReleases();
				if (futureReleases != null)
				{
					for (int j = 0; j < futureReleases.Count; j++)
					{
						FutureReleaseData component = futureReleases[j].GetComponent<FutureReleaseData>();
						if (component != null && NetworkTime.DateTimeToTimeStamp(NetworkTime.UtcTime()) < component.Date)
						{
							list.Add(component);
						}
					}
				}
				for (int i = 0; i < allPlaneswalkers.Count; i++)
				{
					Planeswalker planeswalker3 = this._ownedPlaneswalkers.Find((Planeswalker p) => p.StaticId == allPlaneswalkers[i].StaticId);
					if (planeswalker3 == null)
					{
						Planeswalker planeswalker4 = allPlaneswalkers[i];
						bool unreleased = false;
						// Test series planeswalkers are always unreleased; others only when an
						// upcoming release lists their StaticId.
						if (planeswalker4.Data.Series == SeriesType.Test)
						{
							unreleased = true;
						}
						else
						{
							for (int k = 0; k < list.Count; k++)
							{
								if (list[k].Planeswalkers != null && list[k].Planeswalkers.Contains(planeswalker4.StaticId))
								{
									unreleased = true;
								}
							}
						}
						planeswalker4.Unreleased = unreleased;
						if (planeswalker4.Data.ThemeDecks == null)
						{
							// A playable planeswalker with no theme deck list is logged and left
							// out of the unowned list entirely.
							Debug.LogErrorFormat("Playable Planeswalker <{0}> has a null lsit of Theme Decks", new object[]
							{
								planeswalker4.Data.Name
							});
						}
						else
						{
							for (int l = 0; l < planeswalker4.Data.ThemeDecks.Count; l++)
							{
								Deck fakeThemeDeck = this.CreateFakeDeckData(planeswalker4, planeswalker4.Data.ThemeDecks[l]);
								if (fakeThemeDeck != null)
								{
									planeswalker4.ThemeDecks.Add(fakeThemeDeck);
								}
							}
							// Only the first default custom deck is used. If its entity is
							// missing, the planeswalker is still listed as unowned, just without a
							// custom deck.
							Entity deckEntity = iDeckDatabase.GetDeck(planeswalker4.Data.DefaultCustomDecks[0]);
							if (deckEntity == null)
							{
								Debug.LogErrorFormat("Missing deck for PW <{0}>", new object[]
								{
									planeswalker4.Name
								});
								this._unownedPlaneswalkers.Add(allPlaneswalkers[i]);
								continue;
							}
							DeckData component2 = deckEntity.GetComponent<DeckData>();
							DeckInfo deckInfo = new DeckInfo
							{
								Cards = new List<string>(),
								Wishlist = new List<string>(),
								IsThemeDeck = false,
								StaticId = deckEntity.Id,
								Completed = false,
								PlaneswalkerId = planeswalker4.StaticId
							};
							// Owned cards go to Cards and the rest to Wishlist; Completed holds
							// only when the owned count equals kMaxCardsInDeck, so one missing
							// card leaves the deck incomplete.
							for (int m = 0; m < component2.Cards.Count; m++)
							{
								string text = component2.Cards[m];
								if (this.OwnsCardWithStaticId(text))
								{
									deckInfo.Cards.Add(text);
								}
								else
								{
									deckInfo.Wishlist.Add(text);
								}
							}
							deckInfo.Completed = (deckInfo.Cards.Count == Constants.kMaxCardsInDeck);
							Deck fakeDeck = new Deck(deckEntity, deckInfo);
							fakeDeck.MarkAsFake(true);
							fakeDeck.SetPlaneswalker(planeswalker4);
							planeswalker4.CustomDecks.Add(fakeDeck);
							this._unownedPlaneswalkers.Add(allPlaneswalkers[i]);
						}
					}
				}
				// Links each saved deck to its owner's Info by Id, skipping ids already present so
				// repeated calls add nothing twice.
				if (this.Info.Decks != null)
				{
					for (int n = 0; n < this.Info.Decks.Count; n++)
					{
						DeckInfo deckInfo2 = this.Info.Decks[n];
						Planeswalker planeswalker5 = this._ownedPlaneswalkers.Find((Planeswalker pw) => pw.StaticId == deckInfo2.PlaneswalkerId);
						if (planeswalker5 != null)
						{
							if (deckInfo2.IsThemeDeck)
							{
								if (!planeswalker5.Info.ThemeDecks.Contains(deckInfo2.Id))
								{
									planeswalker5.Info.ThemeDecks.Add(deckInfo2.Id);
								}
							}
							else if (!planeswalker5.Info.CustomDecks.Contains(deckInfo2.Id))
							{
								planeswalker5.Info.CustomDecks.Add(deckInfo2.Id);
							}
						}
						else
						{
							Debug.LogWarning("Unknown planeswalker : " + deckInfo2.PlaneswalkerId + " in deck " + deckInfo2.Id);
						}
					}
				}
				// Deck models are dropped before being rebuilt from Info below.
				if (clearPlaneswalker)
				{
					this._decks.Clear();
					this.m_lFavoriteDecks.Clear();
				}
				for (int i = 0; i < this._ownedPlaneswalkers.Count; i++)
				{
					Planeswalker planeswalker6 = this._ownedPlaneswalkers[i];
					planeswalker6.ThemeDecks = new List<Deck>();
					if (planeswalker6.Info.ThemeDecks != null)
					{
						for (int j = 0; j < planeswalker6.Info.ThemeDecks.Count; j++)
						{
							// Saved theme decks are registered through AddOrUpdateDeckInfo and
							// then fetched by StaticId, so the planeswalker holds the same Deck
							// object as _decks.
							DeckInfo deckInfo3 = this.Info.Decks.Find((DeckInfo d) => d.Id == planeswalker6.Info.ThemeDecks[j]);
							if (deckInfo3 == null)
							{
								Debug.LogError(string.Concat(new object[]
								{
									"Couldn't find Theme Deck for ",
									planeswalker6.LocalizedName,
									", index = ",
									j,
									", id = ",
									planeswalker6.Info.ThemeDecks[j]
								}));
							}
							else
							{
								this.AddOrUpdateDeckInfo(deckInfo3, skipTracking);
								Deck deckByStaticId = this.GetDeckByStaticId(deckInfo3.StaticId);
								planeswalker6.ThemeDecks.Add(deckByStaticId);
							}
						}
					}
					// Static theme decks with no saved deck get fake ones; any deck in _decks
					// sharing the fake's Id is replaced by it.
					if (planeswalker6.Data.ThemeDecks != null)
					{
						for (int j = 0; j < planeswalker6.Data.ThemeDecks.Count; j++)
						{
							Deck deck3 = planeswalker6.ThemeDecks.Find((Deck d) => d.Id == planeswalker6.Data.ThemeDecks[j]);
							if (deck3 == null)
							{
								deck3 = this.CreateFakeDeckData(planeswalker6, planeswalker6.Data.ThemeDecks[j]);
								if (deck3 == null)
								{
									continue;
								}
								planeswalker6.ThemeDecks.Add(deck3);
								Deck deck4 = this._decks.Find((Deck d) => d.Id == deck3.Id);
								if (deck4 != null)
								{
									this._decks.Remove(deck4);
								}
								this._decks.Add(deck3);
							}
						}
					}
					// Ascending DeckTier order: tiers 3, 1, 2 end up as 1, 2, 3.
					planeswalker6.ThemeDecks.Sort((Deck l, Deck r) => l.DeckTier - r.DeckTier);
					planeswalker6.CustomDecks = new List<Deck>();
					if (planeswalker6.Info.CustomDecks != null)
					{
						for (int j = 0; j < planeswalker6.Info.CustomDecks.Count; j++)
						{
							DeckInfo deckInfo4 = this.Info.Decks.Find((DeckInfo d) => d.Id == planeswalker6.Info.CustomDecks[j]);
							if (deckInfo4 == null)
							{
								Debug.LogError("Couldn't find Custom Deck for " + planeswalker6.LocalizedName + ", index = " + j);
							}
							else
							{
								this.AddOrUpdateDeckInfo(deckInfo4, skipTracking);
								Deck deckByStaticId2 = this.GetDeckByStaticId(deckInfo4.StaticId);
								planeswalker6.CustomDecks.Add(deckByStaticId2);
							}
						}
					}
				}
			}
			// Favorite decks are merged whether or not createUnowned is set.
			if (info.FavoriteDecks != null)
			{
				for (int n = 0; n < info.FavoriteDecks.Count; n++)
				{
					this.AddOrUpdateFavoriteDeckInfo(info.FavoriteDecks[n]);
				}
			}
		}

		/// <summary>
		/// Builds a fake theme deck for a planeswalker from the database deck, splitting its cards
		/// into owned Cards and unowned Wishlist. Returns null when the deck entity is missing; a
		/// deck with no card list is logged and kept with empty lists.
		/// </summary>
		private Deck CreateFakeDeckData(Planeswalker planeswalker, string deckId)
		{
			IDeckDatabase iDeckDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IDeckDatabase>();
			Entity deckEntity = iDeckDatabase.GetDeck(deckId);
			if (deckEntity == null)
			{
				Debug.LogErrorFormat("Missing deck for PW <{0}>", new object[]
				{
					planeswalker.Name
				});
				return null;
			}
			DeckData component = deckEntity.GetComponent<DeckData>();
			if (component.Cards == null)
			{
				Debug.LogErrorFormat("Missing deck cards for PW <{0}> Deck: {1}", new object[]
				{
					planeswalker.Name,
					component.DefaultName
				});
			}
			DeckInfo deckInfo = new DeckInfo
			{
				Cards = new List<string>(),
				Wishlist = new List<string>(),
				IsThemeDeck = true,
				StaticId = deckEntity.Id,
				PlaneswalkerId = planeswalker.StaticId
			};
			if (component.Cards != null)
			{
				for (int i = 0; i < component.Cards.Count; i++)
				{
					string text = component.Cards[i];
					if (this.OwnsCardWithStaticId(text))
					{
						deckInfo.Cards.Add(text);
					}
					else
					{
						deckInfo.Wishlist.Add(text);
					}
				}
			}
			deckInfo.Completed = (deckInfo.Cards.Count == Constants.kMaxCardsInDeck);
			Deck fakeDeck = new Deck(deckEntity, deckInfo);
			fakeDeck.MarkAsFake(true);
			fakeDeck.SetPlaneswalker(planeswalker);
			return fakeDeck;
		}

		/// <summary>
		/// Unowned planeswalkers are marked Locked; no PlaneswalkerInfo is attached.
		/// </summary>
		private static Planeswalker CreateUnownedPlaneswalker(Entity e)
		{
			return new Planeswalker(e)
			{
				Locked = true
			};
		}

		/// <summary>
		/// Reading OwnedCardsMap settles pending ownership changes before the ids are copied.
		/// </summary>
		public List<string> GetOwnedCardStaticIds()
		{
			return new List<string>(this.OwnedCardsMap.Keys);
		}

		public List<string> GetAllCardStaticIds()
		{
			return new List<string>(this.AllCardsMap.Keys);
		}

		/// <summary>
		/// Reads through OwnedCardsMap, so it may run UpdateOwnedCardList first.
		/// </summary>
		public bool OwnsCardWithStaticId(string staticId)
		{
			CollectionCard collectionCard;
			return this.OwnedCardsMap.TryGetValue(staticId, out collectionCard);
		}

		/// <summary>
		/// Empty ids and unknown or unowned ids are skipped, so the result can be shorter than the
		/// input.
		/// </summary>
		public List<CollectionCard> GetOwnedCardsByStaticId(List<string> ids)
		{
			List<CollectionCard> list = new List<CollectionCard>();
			for (int i = 0; i < ids.Count; i++)
			{
				CollectionCard item;
				if (!string.IsNullOrEmpty(ids[i]) && this.OwnedCardsMap.TryGetValue(ids[i], out item))
				{
					list.Add(item);
				}
			}
			return list;
		}

		public List<CollectionCard> GetCardsByStaticId(List<string> ids)
		{
			List<CollectionCard> list = new List<CollectionCard>();
			for (int i = 0; i < ids.Count; i++)
			{
				CollectionCard item;
				if (!string.IsNullOrEmpty(ids[i]) && this.AllCardsMap.TryGetValue(ids[i], out item))
				{
					list.Add(item);
				}
			}
			return list;
		}

		/// <summary>
		/// Searches user-facing cards first, then unobtainable ones; returns null when neither
		/// holds the id or the id is empty.
		/// </summary>
		public CollectionCard GetCardByStaticId(string staticId)
		{
			if (string.IsNullOrEmpty(staticId))
			{
				return null;
			}
			CollectionCard result;
			if (!this.AllCardsMap.TryGetValue(staticId, out result))
			{
				this.UnobtainableCardsMap.TryGetValue(staticId, out result);
			}
			return result;
		}

		/// <summary>
		/// Linear scan that builds a description key from each card title and returns the first
		/// match, or null. Unobtainable cards are not searched here.
		/// </summary>
		public CollectionCard GetCardByDescription(string sDescriptionKey)
		{
			CollectionCard result = null;
			foreach (CollectionCard current in this._allCards)
			{
				string anotherLocKeyDesc = DescriptionGenerator.GenerateLocKeyDesc(current.Data.Title);
				if (anotherLocKeyDesc == sDescriptionKey)
				{
					result = current;
					break;
				}
			}
			return result;
		}

		public CollectionCard GetUnobtainableCardByDescription(string sDescriptionKey)
		{
			foreach (CollectionCard current in this.m_dUnobtainableCardsMap.Values)
			{
				string anotherLocKeyDesc = DescriptionGenerator.GenerateLocKeyDesc(current.Data.Title);
				if (string.Equals(anotherLocKeyDesc, sDescriptionKey))
				{
					return current;
				}
			}
			return null;
		}

		/// <summary>
		/// Adds to the caller's counters without resetting them. masterpiece counts distinct cards
		/// and totalMasterpieces sums quantities: two masterpieces held at 1 and 3 add 2 and 4.
		/// </summary>
		public void GetCardsRarityCount(ref int common, ref int uncommon, ref int rare, ref int mythic, ref int masterpiece, ref int totalMasterpieces)
		{
			List<CollectionCard> ownedCards = this.OwnedCards;
			for (int i = 0; i < ownedCards.Count; i++)
			{
				CardData data = ownedCards[i].Data;
				if (data != null)
				{
					if (data.Rarity == Rarity.Common)
					{
						common++;
					}
					if (data.Rarity == Rarity.Uncommon)
					{
						uncommon++;
					}
					if (data.Rarity == Rarity.Rare)
					{
						rare++;
					}
					if (data.Rarity == Rarity.Mythic)
					{
						mythic++;
					}
					if (data.Rarity == Rarity.Masterpiece)
					{
						masterpiece++;
						totalMasterpieces += ownedCards[i].Quantity;
					}
				}
			}
		}

		public bool HasPlaneswalkerWithStaticId(string staticId)
		{
			if (string.IsNullOrEmpty(staticId))
			{
				return false;
			}
			for (int i = 0; i < this._ownedPlaneswalkers.Count; i++)
			{
				if (this._ownedPlaneswalkers[i].StaticId.Equals(staticId))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// bPlayable filters owned planeswalkers only; the locked fallback from includeLocked
		/// matches by StaticId alone.
		/// </summary>
		public Planeswalker GetPlaneswalkerByStaticId(string staticId, bool includeLocked = false, bool? bPlayable = null)
		{
			if (string.IsNullOrEmpty(staticId))
			{
				return null;
			}
			Planeswalker result;
			if (bPlayable.HasValue)
			{
				result = this._ownedPlaneswalkers.Find((Planeswalker planeswalker) => planeswalker.Data.Playable == bPlayable.Value && planeswalker.StaticId == staticId);
			}
			else
			{
				result = this._ownedPlaneswalkers.Find((Planeswalker planeswalker) => planeswalker.StaticId == staticId);
			}
			if (result == null && includeLocked)
			{
				result = this._unownedPlaneswalkers.Find((Planeswalker planeswalker) => planeswalker.StaticId == staticId);
			}
			return result;
		}

		/// <summary>
		/// Matches on Id, not StaticId, and searches owned planeswalkers only.
		/// </summary>
		public Planeswalker GetPlaneswalker(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				return null;
			}
			return this._ownedPlaneswalkers.Find((Planeswalker planeswalker) => planeswalker.Id == id);
		}

		/// <summary>
		/// First owned planeswalker marked Playable, in list order; null if there is none.
		/// </summary>
		public Planeswalker GetDefaultPlaneswalker()
		{
			if (this._ownedPlaneswalkers.Count > 0)
			{
				Planeswalker result = null;
				foreach (Planeswalker current in this._ownedPlaneswalkers)
				{
					if (current.Data.Playable)
					{
						result = current;
						break;
					}
				}
				return result;
			}
			return null;
		}

		/// <summary>
		/// Starts from owned planeswalkers and, with bIncludeLocked, adds locked ones. Unreleased
		/// ones are hidden unless bIncludeUnreleased or Nicol.Bolas is set, and those whose product
		/// segment is not visible are dropped. The playable filter then runs over the combined
		/// list.
		/// </summary>
		public List<Planeswalker> GetPlaneswalkers(bool bIncludeLocked = false, bool bIncludeUnreleased = false, bool bIncludeNonPlayable = false, bool bFilterSegments = true)
		{
			List<Planeswalker> list = new List<Planeswalker>(this._ownedPlaneswalkers);
			if (bIncludeLocked)
			{
				List<Planeswalker> list2;
				if (bIncludeUnreleased || ApplicationContextProxy.Nicol.Bolas)
				{
					list2 = new List<Planeswalker>(this._unownedPlaneswalkers);
				}
				else
				{
					list2 = this._unownedPlaneswalkers.FindAll((Planeswalker p) => !p.Unreleased);
				}
				if (bFilterSegments)
				{
					// Walking backward keeps indexes valid while removing.
					for (int i = list2.Count - 1; i >= 0; i--)
					{
						Product product = list2[i].GetProduct();
						if (product != null && !GameUtility.IsProductSegmentVisible(product))
						{
							list2.RemoveAt(i);
						}
					}
				}
				list.AddRange(list2);
			}
			if (!bIncludeNonPlayable)
			{
				list = list.FindAll((Planeswalker obj) => obj.Data.Playable);
			}
			return list;
		}

		/// <summary>
		/// An existing entry with the same StaticId is replaced and its model updated. Otherwise a
		/// new model is created, its decks are built from Info.Decks with missing ones skipped, and
		/// the planeswalker leaves the unowned list.
		/// </summary>
		public void AddOrUpdatePlaneswalkerInfo(PlaneswalkerInfo planeswalker)
		{
			for (int i = 0; i < this.Info.Planeswalkers.Count; i++)
			{
				if (this.Info.Planeswalkers[i].StaticId == planeswalker.StaticId)
				{
					this.Info.Planeswalkers[i] = planeswalker;
					Planeswalker ownedPlaneswalker = this._ownedPlaneswalkers.Find((Planeswalker p) => p.StaticId == planeswalker.StaticId);
					if (ownedPlaneswalker != null)
					{
						ownedPlaneswalker.SetInfo(planeswalker);
					}
					return;
				}
			}
			Planeswalker planeswalker2 = new Planeswalker(ApplicationContextProxy.StaticDatabaseLocator.Get<IPlaneswalkerDatabase>().GetPlaneswalker(planeswalker.StaticId), planeswalker, false);
			this.Info.Planeswalkers.Add(planeswalker);
			this._ownedPlaneswalkers.Add(planeswalker2);
			planeswalker2.ThemeDecks = new List<Deck>();
			if (planeswalker2.Info.ThemeDecks != null)
			{
				for (int i = 0; i < planeswalker2.Info.ThemeDecks.Count; i++)
				{
					DeckInfo deckInfo = this.Info.Decks.Find((DeckInfo d) => d.Id == planeswalker2.Info.ThemeDecks[i]);
					if (deckInfo == null)
					{
						continue;
					}
					this.AddOrUpdateDeckInfo(deckInfo, false);
					Deck deckByStaticId = this.GetDeckByStaticId(deckInfo.StaticId);
					planeswalker2.ThemeDecks.Add(deckByStaticId);
				}
			}
			planeswalker2.CustomDecks = new List<Deck>();
			if (planeswalker2.Info.CustomDecks != null)
			{
				for (int i = 0; i < planeswalker2.Info.CustomDecks.Count; i++)
				{
					DeckInfo deckInfo2 = this.Info.Decks.Find((DeckInfo d) => d.Id == planeswalker2.Info.CustomDecks[i]);
					if (deckInfo2 == null)
					{
						continue;
					}
					this.AddOrUpdateDeckInfo(deckInfo2, false);
					Deck deckByStaticId2 = this.GetDeckByStaticId(deckInfo2.StaticId);
					planeswalker2.CustomDecks.Add(deckByStaticId2);
				}
			}
			int index = this._unownedPlaneswalkers.FindIndex((Planeswalker p) => p.StaticId == planeswalker2.StaticId);
			if (index >= 0)
			{
				this._unownedPlaneswalkers.RemoveAt(index);
			}
		}

		/// <summary>
		/// Counts owned planeswalkers at max level.
		/// </summary>
		public int GetMaxLevelPlaneswalkerCount()
		{
			return this._ownedPlaneswalkers.Count((Planeswalker p) => p.IsMaxLevel);
		}

		public Deck GetDeckByStaticId(string staticId)
		{
			return this._decks.Find((Deck d) => d.Id == staticId);
		}

		public Deck GetDeckByInventoryId(string sInventoryId)
		{
			return this._decks.Find((Deck d) => d.InventoryId == sInventoryId);
		}

		/// <summary>
		/// Updates an existing deck model, or creates one from the database. Theme deck completion
		/// is tracked only on a change from incomplete to complete, or for a new deck that arrives
		/// complete, unless skipTracking is set.
		/// </summary>
		public void AddOrUpdateDeckInfo(DeckInfo info, bool skipTracking = false)
		{
			if (info == null)
			{
				Debug.Log("aa");
			}
			Deck deckByStaticId = this.GetDeckByStaticId(info.StaticId);
			if (deckByStaticId != null)
			{
				bool isCompleted = deckByStaticId.IsCompleted;
				deckByStaticId.SetInfo(info);
				if (!skipTracking && deckByStaticId.IsCompleted && !isCompleted && deckByStaticId.IsThemeDeck)
				{
					SingletonBehaviour<MixpanelManager>.Instance.TrackThemeDeckComplete(deckByStaticId);
				}
				// A deck refreshed with real info stops being fake.
				deckByStaticId.MarkAsFake(false);
				// Fields are copied into the stored DeckInfo so the same object stays in
				// Info.Decks; it is added only when no entry has that StaticId.
				DeckInfo deckInfo = this.Info.Decks.Find((DeckInfo d) => d.StaticId == info.StaticId);
				if (deckInfo != null)
				{
					deckInfo.Cards = info.Cards;
					deckInfo.Completed = info.Completed;
					deckInfo.Id = info.Id;
					deckInfo.IsThemeDeck = info.IsThemeDeck;
					deckInfo.Name = info.Name;
					deckInfo.PlaneswalkerId = info.PlaneswalkerId;
					deckInfo.RewardClaimed = info.RewardClaimed;
					deckInfo.SourceDeckId = info.SourceDeckId;
					deckInfo.StaticId = info.StaticId;
					deckInfo.Wishlist = info.Wishlist;
				}
				else
				{
					this.Info.Decks.Add(info);
				}
				return;
			}
			IDeckDatabase iDeckDatabase = ApplicationContextProxy.StaticDatabaseLocator.Get<IDeckDatabase>();
			Deck deck = new Deck(iDeckDatabase.GetDeck(info.StaticId), info);
			this._decks.Add(deck);
			if (!skipTracking && deck.IsCompleted && deck.IsThemeDeck)
			{
				SingletonBehaviour<MixpanelManager>.Instance.TrackThemeDeckComplete(deck);
			}
			// Contains compares references here, so an equal but separate DeckInfo would still be
			// added.
			if (!this.Info.Decks.Contains(info))
			{
				this.Info.Decks.Add(info);
			}
		}

		public FavoriteDeck GetFavoriteDeckByStaticId(string staticId)
		{
			return this.m_lFavoriteDecks.Find((FavoriteDeck d) => d.GetStaticId() == staticId);
		}

		/// <summary>
		/// Null info is ignored; otherwise the favorite deck with that StaticId is updated or a new
		/// one is appended.
		/// </summary>
		public void AddOrUpdateFavoriteDeckInfo(FavoriteDeckInfo info)
		{
			if (info == null)
			{
				return;
			}
			FavoriteDeck favoriteDeck = this.GetFavoriteDeckByStaticId(info.StaticId);
			if (favoriteDeck != null)
			{
				favoriteDeck.SetDeckInfo(info);
			}
			else
			{
				favoriteDeck = new FavoriteDeck(info);
				this.m_lFavoriteDecks.Add(favoriteDeck);
			}
		}

		/// <summary>
		/// For a card already owned, the passed CardInfo's Quantity is reduced by the previous
		/// quantity after the update: held at 2 and sent with 5, the caller's object ends with 3. A
		/// newly owned card is added to Info.Cards, marked new and flagged for the next ownership
		/// refresh.
		/// </summary>
		public void AddOrUpdateCardInfo(CardInfo card, bool savePrefs)
		{
			if (string.IsNullOrEmpty(card.StaticId))
			{
				Debug.LogWarning("[Collection] AddCardInfo: Unable to add CardInfo, missing statidId");
				return;
			}
			CollectionCard collectionCard;
			if (this._allCardsMap.TryGetValue(card.StaticId, out collectionCard))
			{
				if (collectionCard.Owned)
				{
					int oldQuantity = collectionCard.Quantity;
					collectionCard.UpdateInfo(card);
					card.Quantity -= oldQuantity;
				}
				else
				{
					this.Info.Cards.Add(card);
					this.SetCardNew(card.StaticId, true, savePrefs);
					this._ownedCardsDirty = true;
					collectionCard.UpdateInfo(card);
				}
			}
			else
			{
				Debug.LogWarning("[Collection] AddCardInfo: Unable to add CardInfo, could not find collection card");
			}
		}

		/// <summary>
		/// Checks owned planeswalkers, then the _ownedCards list directly, which does not run a
		/// pending ownership refresh.
		/// </summary>
		public bool HasInventoryItemId(string sStaticId)
		{
			bool flag = false;
			if (!flag)
			{
				flag = this._ownedPlaneswalkers.Exists((Planeswalker obj) => obj.StaticId == sStaticId);
			}
			if (!flag)
			{
				flag = this._ownedCards.Exists((CollectionCard obj) => obj.StaticId == sStaticId);
			}
			return flag;
		}

		public void AddOrUpdateEditGuildTokenInfo(string tokenId)
		{
			for (int i = 0; i < this._editGuildTokenIds.Count; i++)
			{
				if (this._editGuildTokenIds[i] == tokenId)
				{
					return;
				}
			}
			this._editGuildTokenIds.Add(tokenId);
		}

		/// <summary>
		/// Returns the most recently added token, or null when none are held.
		/// </summary>
		public string GetAnyEditGuildTokenId()
		{
			if (this._editGuildTokenIds.Count > 0)
			{
				return this._editGuildTokenIds[this._editGuildTokenIds.Count - 1];
			}
			return null;
		}

		public void RemoveEditGuildTokenId(string tokenId)
		{
			this._editGuildTokenIds.Remove(tokenId);
		}

		public bool ContainsEditGuildToken()
		{
			return this._editGuildTokenIds.Count > 0;
		}

		public List<ClaimableRewardInfo> GetClaimableRewards()
		{
			return new List<ClaimableRewardInfo>(this.Info.ClaimableRewards);
		}

		/// <summary>
		/// Matches the reward's StaticId against the product id; null for an empty id or no match.
		/// </summary>
		public ClaimableRewardInfo GetClaimableRewardByProductId(string productId)
		{
			if (string.IsNullOrEmpty(productId))
			{
				return null;
			}
			return this.Info.ClaimableRewards.Find((ClaimableRewardInfo reward) => reward.StaticId == productId);
		}

		/// <summary>
		/// An entry with the same Id gets only its StaticId updated; otherwise the reward is
		/// appended.
		/// </summary>
		public void AddOrUpdateClaimableRewardInfo(ClaimableRewardInfo reward)
		{
			for (int i = 0; i < this.Info.ClaimableRewards.Count; i++)
			{
				if (this.Info.ClaimableRewards[i].Id == reward.Id)
				{
					this.Info.ClaimableRewards[i].StaticId = reward.StaticId;
					return;
				}
			}
			this.Info.ClaimableRewards.Add(reward);
		}

		public void RemoveClaimableReward(ClaimableRewardInfo claimableRewardInfo)
		{
			this.Info.ClaimableRewards.Remove(claimableRewardInfo);
		}

		public bool IsCardNew(string cardId)
		{
			return this._newCards.Contains(cardId);
		}

		/// <summary>
		/// Adds or removes the mark without duplicates, then rewrites the whole list to PlayerPrefs
		/// when a key is available. Disk writes happen only with save, so bulk callers pass false
		/// and save once.
		/// </summary>
		public void SetCardNew(string cardId, bool value, bool save = true)
		{
			if (value)
			{
				if (!this._newCards.Contains(cardId))
				{
					this._newCards.Add(cardId);
				}
			}
			else if (this._newCards.Contains(cardId))
			{
				this._newCards.Remove(cardId);
			}
			if (!string.IsNullOrEmpty(this.IsNewCardKey))
			{
				PlayerPrefs.SetString(this._isNewCardKey, JsonConvert.SerializeObject(this._newCards));
				if (save)
				{
					PlayerPrefs.Save();
				}
			}
		}

		/// <summary>
		/// Writes the current CollectionInfo as JSON to the given path.
		/// </summary>
		public void Save(string path)
		{
			ThriftHelper.SaveAsJSONTo(path, this.Info, false);
		}

		/// <summary>
		/// Clears planeswalker info, owned planeswalker models and card entries. Card, deck, token
		/// and reward lists stay as they are, and the dirty flag is not set.
		/// </summary>
		public void Clear()
		{
			this.Info.Planeswalkers.Clear();
			this._ownedPlaneswalkers.Clear();
			this.Info.Cards.Clear();
		}
	}
}
