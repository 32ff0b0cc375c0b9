/*
 * Groups the collection cards that belong to one series and reports totals by rarity and by
 * ownership. The constructor picks the matching cards from the collection, links each back to this
 * set and indexes them by static id. Counts are computed lazily: the first read after SetDirty
 * recomputes every total in UpdateSetInfo, so SetDirty must be called whenever ownership changes
 * or reads return stale numbers.
 */
using System.Collections.Generic;
using Lorrorio.Localization;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    public class CardSet
    {
        private readonly Entity _entity;
        private readonly CardSetData _data;
        private readonly List<CollectionCard> _cards;
        private readonly Dictionary<string, CollectionCard> _cardMap;
        /// <summary>
        /// Starts true so the first count read computes the totals.
        /// </summary>
        private bool _dirty = true;
        private int _ownedCount;
        private string _localizedName;

        /// <summary>
        /// Only these five rarities have keys; counting a card of any other rarity, or asking for
        /// one, throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Rarity, int> _rarityCounts = new Dictionary<Rarity, int>
                                                                     {
                                                                         {Rarity.Common, 0},
                                                                         {Rarity.Uncommon, 0},
                                                                         {Rarity.Rare, 0},
                                                                         {Rarity.Mythic, 0},
                                                                         {Rarity.Masterpiece, 0}
                                                                     };

        private readonly Dictionary<Rarity, int> _ownedRarityCounts = new Dictionary<Rarity, int>
                                                                          {
                                                                              {Rarity.Common, 0},
                                                                              {Rarity.Uncommon, 0},
                                                                              {Rarity.Rare, 0},
                                                                              {Rarity.Mythic, 0},
                                                                              {Rarity.Masterpiece, 0}
                                                                          };

        public CardSet(CardSetData data, Collection collection)
        {
            _data = data;
            _cards = new List<CollectionCard>();
            _cardMap = new Dictionary<string, CollectionCard>();
            // Series reads _data, so _data must be assigned before this loop filters cards by it.
            List<CollectionCard> allCards = collection.AllCards;
            for (int i = 0; i < allCards.Count; i++)
            {
                CollectionCard card = allCards[i];
                if (card.Data.Series == Series)
                {
                    card.SetCardSet(this);
                    _cards.Add(card);
                    // Dictionary.Add throws if two cards in the series share a StaticId.
                    _cardMap.Add(card.StaticId, card);
                }
            }
        }

        public string InternalName
        {
            get { return _data.InternalName; }
        }

        public string LocalizedName
        {
            get
            {
                // The lookup result is kept once it is non-empty; an empty result is not kept, so
                // the lookup repeats on the next read.
                if (string.IsNullOrEmpty(_localizedName))
                {
                    _localizedName = Localization.GetString(_data.NameLocalizationKey);
                }

                return _localizedName;
            }
        }

        public string Acronym
        {
            get { return _data.Acronym; }
        }

        public SeriesType Series
        {
            get { return _data.Series; }
        }

        public FormatType Format
        {
            get { return _data.Format; }
        }

        public CurrencyType CraftingCurrency
        {
            get { return _data.CraftingCurrency; }
        }

        public CurrencyType SalvagingCurrency
        {
            get { return _data.SalvagingCurrency; }
        }

        public List<CollectionCard> Cards
        {
            get
            {
                // Returns the internal list itself, so a caller that changes it changes the set
                // without marking it dirty.
                return _cards;
            }
        }

        public int OwnedCardsCount
        {
            get
            {
                if (_dirty)
                {
                    UpdateSetInfo();
                }

                return _ownedCount;
            }
        }

        public int GetOwnedRarityCount(Rarity rarity)
        {
            if (_dirty)
            {
                UpdateSetInfo();
            }

            return _ownedRarityCounts[rarity];
        }

        /// <summary>
        /// Like the owned counts this refreshes when dirty.
        /// </summary>
        public int GetRarityCount(Rarity rarity)
        {
            if (_dirty)
            {
                UpdateSetInfo();
            }

            return _rarityCounts[rarity];
        }

        public bool IsCardInSet(CollectionCard card)
        {
            return IsCardInSet(card.StaticId);
        }

        public bool IsCardInSet(string staticId)
        {
            // Uses the map built in the constructor, so membership is a key lookup rather than a
            // scan of Cards.
            return _cardMap.ContainsKey(staticId);
        }

        private void UpdateSetInfo()
        {
            // Resets every counter, then recounts each card: it adds to its rarity total, and an
            // owned card also adds to the owned count and owned rarity count. Example: two commons
            // with one owned, plus one owned rare, give Common 2, owned Common 1, Rare 1, owned
            // Rare 1 and owned count 2.
            _ownedCount = 0;
            _rarityCounts[Rarity.Common] = 0;
            _rarityCounts[Rarity.Uncommon] = 0;
            _rarityCounts[Rarity.Rare] = 0;
            _rarityCounts[Rarity.Mythic] = 0;
            _rarityCounts[Rarity.Masterpiece] = 0;
            _ownedRarityCounts[Rarity.Common] = 0;
            _ownedRarityCounts[Rarity.Uncommon] = 0;
            _ownedRarityCounts[Rarity.Rare] = 0;
            _ownedRarityCounts[Rarity.Mythic] = 0;
            _ownedRarityCounts[Rarity.Masterpiece] = 0;

            for (int i = 0; i < _cards.Count; i++)
            {
                CollectionCard card = _cards[i];
                _rarityCounts[card.Data.Rarity]++;
                if (_cards[i].Owned)
                {
                    _ownedCount++;
                    _ownedRarityCounts[card.Data.Rarity]++;
                }
            }

            _dirty = false;
        }

        public void SetDirty()
        {
            // Only raises the flag; the recount waits until a count is next read.
            _dirty = true;
        }
    }
}
