/*
 * Joins a deck entity's static DeckData and RewardsData components with the player's optional
 * DeckInfo inventory record; a deck is Owned only when that record exists. Most getters fall back
 * to empty lists, null, 0 or false when the record or data is missing. Card and wishlist edits
 * change the record's lists and reset the cached legacy flag, which is recomputed lazily from card
 * set formats in the user's collection. The source deck is looked up once at construction, and the
 * planeswalker comes from the collection unless a fake deck has one set.
 */
using System.Collections.Generic;

using UnityEngine;

using Lorrorio.Localization;

using PRIDEREN.Data;



namespace PRIDEREN.Model
{
    public class Deck
    {
        private readonly DeckInfo _info;

        private readonly DeckData _data;

        private readonly RewardsData _rewardsData;

        private readonly Entity _entity;

        /// <summary>
        /// Set only through SetPlaneswalker on decks marked fake; when present it overrides the
        /// collection lookup in GetPlaneswalker.
        /// </summary>
        private Planeswalker m_pFakePlaneswalker;

        public Deck(Entity entity, DeckInfo info)
        {
            _entity = entity;
            _data = entity.GetComponent<DeckData>();
            _rewardsData = entity.GetComponent<RewardsData>();

            _info = info;
            if (_info != null)
            {
                // Fills in missing lists on the passed record itself, so later list reads and
                // edits never see null.
                if (_info.Cards == null) _info.Cards = new List<string>();
                if (_info.Wishlist == null) _info.Wishlist = new List<string>();

                // The collection may have no deck for that id, in which case _sourceDeck stays
                // null and DeckHasSource is false.
                if (Owned && !string.IsNullOrEmpty(_info.SourceDeckId))
                {
                    _sourceDeck = ApplicationContextProxy.UserProfile.Collection.GetDeckByStaticId(_info.SourceDeckId);
                }
            }
        }

        public Entity Entity
        {
            get { return _entity; }
        }

        public DeckInfo Info
        {
            get { return _info; }
        }

        public RewardsData RewardsData
        {
            get { return _rewardsData; }
        }

        public List<string> Cards
        {
            // An unowned deck returns a new empty list on each call, so items added to it go
            // nowhere; an owned deck returns the live list.
            get { return (_info == null) ? new List<string>() : _info.Cards; }
        }

        public List<string> Wishlist
        {
            get { return (_info == null) ? new List<string>() : _info.Wishlist; }
        }

        public string Id
        {
            get { return _entity.Id; }
        }

        public string InventoryId
        {
            get { return _info == null ? null : _info.Id; }
        }

        public string Name
        {
            get { return _info == null ? null : _info.Name; }
        }

        public string DefaultName
        {
            // These read _data directly, so the entity must carry a DeckData component.
            get { return _data.DefaultName; }
        }

        public string Description
        {
            get { return _data.Description; }
        }

        public bool IsThemeDeck
        {
            get { return _info != null && _info.IsThemeDeck; }
        }

        public bool IsEventDeck
        {
            get { return _info != null && _info.IsEventDeck; }
        }

        public bool IsCompleted
        {
            get { return _info != null && _info.Completed; }
        }

        public bool IsRewardClaimed
        {
            get { return _info != null && _info.RewardClaimed; }
        }

        private Deck _sourceDeck;

        public bool DeckHasSource
        {
            get { return !(_sourceDeck == null); }
        }

        public Deck SourceDeck
        {
            get { return _sourceDeck; }
        }

        public bool IsSourceLinkBroken
        {
            // With no source deck this is true without touching _info, so it also holds for
            // unowned decks.
            get { return (SourceDeck == null || _info.SourceLinkIsBroken); }
        }

        public int LevelRequirement
        {
            get { return _data != null ? _data.UnlockLevel : 0; }
        }

        public bool LevelRequirementMet
        {
            // Resolves the planeswalker on each read and compares its level with UnlockLevel.
            get { return GetPlaneswalker().Level >= _data.UnlockLevel; }
        }

        public List<SegmentData> UnlockSegments
        {
            get { return _data != null ? _data.VisibleSegments : null; }
        }

        public bool SegmentRequirementMet
        {
            // True only when the user profile has a tag from the deck's VisibleSegments.
            get { return _data != null && (ApplicationContextProxy.UserProfile.HasTag(_data.VisibleSegments)); }
        }

        public bool IsDeckVIP
        {
            get { return _data != null && _data.IsVIP; }
        }

        public VIPType DeckVIPType
        {
            // Without DeckData the VIP type falls back to Pro.
            get { return _data != null ? _data.DeckVIPType : VIPType.Pro; }
        }

        public string ProductId
        {
            get { return _data != null ? _data.ProductId : null; }
        }

        public int DeckTier
        {
            get { return _data != null ? _data.DeckTier : 0; }
        }

        public int UnlockLevel
        {
            get { return _data != null ? _data.UnlockLevel : 0; }
        }

        public bool Owned
        {
            get { return _info != null; }
        }

        public bool IsFakeInfo { get; private set; }

        public void MarkAsFake(bool value)
        {
            IsFakeInfo = value;
        }

        private string _localizedName;

        public string LocalizedName
        {
            get
            {
                // Computed on first read and then cached; UpdateLocalizedName recomputes it.
                if (_localizedName == null)
                {
                    UpdateLocalizedName();
                }

                return _localizedName;
            }
        }

        public void UpdateLocalizedName()
        {
            // Event decks treat Name as a localization key; other decks show the player's Name as
            // is, or the localized DefaultName when Name is empty.
            if (IsEventDeck)
            {
                _localizedName = Localization.GetString(Name);
            }
            else
            {
                _localizedName = string.IsNullOrEmpty(Name) ? Localization.GetString(_data.DefaultName) : Name;
            }
        }

        public bool IsClaimable
        {
            get
            {
                // Adds planeswalker lock, level and segment checks to the theme, completed and
                // unclaimed rule that CanBeClaimed uses.
                if (!IsThemeDeck || IsRewardClaimed || GetPlaneswalker().Locked) return false;
                return IsCompleted && LevelRequirementMet && SegmentRequirementMet;
            }
        }

        public bool CanBeClaimed
        {
            // IsThemeDeck is false without a record, so Info is non-null whenever RewardClaimed is
            // read.
            get { return IsThemeDeck && (IsCompleted && !Info.RewardClaimed); }
        }

        /// <summary>
        /// Null means not yet computed; every change to the card lists sets it back to null.
        /// </summary>
        private bool? _isLegacy = null;

        public bool IsLegacy
        {
            get
            {
                if (!_isLegacy.HasValue)
                    _isLegacy = CheckForLegacy();
                return _isLegacy.Value;
            }
        }

        /// <summary>
        /// True as soon as one card found in the collection belongs to a Legacy format set; cards
        /// missing from the collection are skipped, and a card without a set is logged and skipped.
        /// </summary>
        private bool CheckForLegacy()
        {
            var collection = ApplicationContextProxy.UserProfile.Collection;
            for (int i = 0; i < Cards.Count; i++)
            {
                var card = collection.GetCardByStaticId(Cards[i]);
                if (card != null)
                {
                    if (card.CardSet == null)
                        UnityEngine.Debug.LogError("CardSet null for " + card.Entity.Name);
                    else if (card.CardSet.Format == FormatType.Legacy)
                        return true;
                }
            }

            return false;
        }

        public void Rename(string newName)
        {
            // Theme decks keep their name.
            if (!IsThemeDeck)
            {
                _info.Name = newName;
            }
        }

        /// <summary>
        /// This and the other edit methods use _info directly, so they need an owned deck.
        /// </summary>
        public void Clear()
        {
            _isLegacy = null;
            _info.Wishlist.Clear();
            _info.Cards.Clear();
        }

        public bool RemoveCardFromWishlist(string cardId)
        {
            _isLegacy = null;
            return _info.Wishlist.Remove(cardId);
        }

        public bool RemoveCard(string cardId)
        {
            _isLegacy = null;
            return _info.Cards.Remove(cardId);
        }

        /// <summary>
        /// The wishlist is searched only when includeWishlist is true; otherwise just the main card
        /// list counts.
        /// </summary>
        public bool ContainsCard(string id, bool includeWishlist = false)
        {
            if (includeWishlist && _info.Wishlist.Contains(id)) return true;
            return _info.Cards.Contains(id);
        }

        public void AddCard(string id)
        {
            _isLegacy = null;
            // List semantics apply: Add keeps duplicates, and Remove drops only the first matching
            // id.
            _info.Cards.Add(id);
        }

        public void AddCardToWishlist(string id)
        {
            _isLegacy = null;
            _info.Wishlist.Add(id);
        }


        public void OverrideSourceDeck(Deck newSource)
        {
            _sourceDeck = newSource;
        }

        public void RestoreSourceLink()
        {
            if (_info != null)
                _info.SourceLinkIsBroken = false;
        }

        public void BreakSourceLink()
        {
            if (_info != null)
                _info.SourceLinkIsBroken = true;
        }

        public Planeswalker GetPlaneswalker()
        {
            if (m_pFakePlaneswalker != null)
            {
                return m_pFakePlaneswalker;
            }

            // The inventory record's planeswalker id wins over the static data's.
            string id = _info != null ? _info.PlaneswalkerId : _data.PlaneswalkerId;
            return ApplicationContextProxy.UserProfile.Collection.GetPlaneswalkerByStaticId(id);
        }

        public void SetPlaneswalker(Planeswalker planeswalker)
        {
            if (IsFakeInfo)
            {
                m_pFakePlaneswalker = planeswalker;
            }
            else
            {
                // Real decks keep their planeswalker; the call only logs.
                Debug.LogError("Can't set planeswalker for real decks");
            }
        }

        /// <summary>
        /// Copies values into the existing record so anything holding it sees the update; a null
        /// incoming list keeps the current one, and fields not copied here, such as
        /// SourceLinkIsBroken, keep their values.
        /// </summary>
        public void SetInfo(DeckInfo info)
        {
            _info.Cards = info.Cards ?? _info.Cards;
            _info.Completed = info.Completed;
            _info.Id = info.Id;
            _info.IsThemeDeck = info.IsThemeDeck;
            _info.Name = info.Name;
            _info.PlaneswalkerId = info.PlaneswalkerId;
            _info.RewardClaimed = info.RewardClaimed;
            _info.SourceDeckId = info.SourceDeckId;
            _info.StaticId = info.StaticId;
            _info.Wishlist = info.Wishlist ?? _info.Wishlist;
            _isLegacy = null;
        }

        /// <summary>
        /// Needs a source deck. Compares counts, then checks each source card is present; source
        /// [a,a,b] against [a,b,b] has equal counts and every card found, so it returns false.
        /// </summary>
        public bool GetModifiedFromSource()
        {
            if (SourceDeck.Cards.Count != Cards.Count)
            {
                return true;
            }
            else
            {
                for (int i = 0; i < SourceDeck.Cards.Count; ++i)
                {
                    if (!Cards.Contains(SourceDeck.Cards[i]))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a new record, but both lists are the same objects as this deck's, so changing
        /// them through the clone changes this deck too.
        /// </summary>
        public DeckInfo GetInfoClone()
        {
            return new DeckInfo()
            {
                Cards = _info.Cards,
                Completed = _info.Completed,
                Id = _info.Id,
                IsThemeDeck = _info.IsThemeDeck,
                Name = _info.Name,
                PlaneswalkerId = _info.PlaneswalkerId,
                RewardClaimed = _info.RewardClaimed,
                SourceDeckId = _info.SourceDeckId,
                StaticId = _info.StaticId,
                Wishlist = _info.Wishlist,
            };
        }
    }
}
