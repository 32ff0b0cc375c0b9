/*
 * Validates, edits, saves and auto-fills a card deck for a planeswalker, whose creature, spell and
 * support maxima and mana colors bound what the deck may hold. Static checks such as
 * GetDeckValidity, GetManaValidity and GetCardCountByTypes, plus the instance check
 * GetCardValidity, decide legality without side effects. The coroutine methods wrap ProfileService
 * calls or the backend request queue, poll them once per frame, and raise UnityEvents when they
 * finish. The _isServerProcessing flag is shared by clear, add, remove and save, so a call that
 * starts while another request is in flight ends without doing anything. Auto-fill picks random
 * owned cards by rarity layer and adds each one through the add coroutine, waiting for each add to
 * finish before picking the next.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core;
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;
using UnityEngine;
using UnityEngine.Events;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// Reached through the lazily created Instance, but the constructor is public, so separately
    /// constructed instances keep their own busy flag and their own events.
    /// </summary>
    public class DeckManager
    {
        public class CardAddedToDeckEvent : UnityEvent<CollectionCard>
        {
        }

        public class CardRemovedFromDeckEvent : UnityEvent<CollectionCard>
        {
        }

        /// <summary>
        /// Raised with the rejected card when DoAddCardToDeck finds a category or size limit
        /// exceeded, surpassLimit is false, and allowReplace is true; no server call is made in
        /// that case.
        /// </summary>
        public class CardNeedToReplaceEvent : UnityEvent<CollectionCard>
        {
        }

        /// <summary>
        /// Carries true once a queued save request reports completion, and false when the deck is
        /// invalid or another request is already running.
        /// </summary>
        public class DeckSavedEvent : UnityEvent<bool>
        {
        }

        public class DeckClearedEvent : UnityEvent
        {
        }

        public class DeckAutoFilledEvent : UnityEvent
        {
        }

        /// <summary>
        /// GetDeckValidity tests these in a fixed order and returns only the first failure, so a
        /// deck can break several rules but report just one.
        /// </summary>
        public enum DeckValidity
        {
            Valid, 
            OverCards, 
            UnderCards, 
            OverCreatures, 
            OverSpells, 
            OverSupports, 
            InvalidColor
        }

        /// <summary>
        /// CopiesAtMax is returned whenever a card with the same entity id is already in the list,
        /// so a deck holds at most one copy of each card.
        /// </summary>
        public enum CardValidity
        {
            Valid, 
            DeckFull, 
            NoCreatures, 
            CreaturesFull, 
            NoSpells, 
            SpellsFull, 
            NoSupports, 
            SupportsFull, 
            CopiesAtMax, 
            InvalidColor
        }

        private static DeckManager _instance = null;

        /// <summary>
        /// Upper bound on the list GetPropositionCandidates returns when isLimited is true.
        /// </summary>
        private const int kMaxPropositions = 10;

        /// <summary>
        /// Set while a ProfileService or queued request is being polled; clear, add, remove and
        /// save all exit early while it is true.
        /// </summary>
        private bool _isServerProcessing;

        private CardAddedToDeckEvent _onCardAddedToDeck = new CardAddedToDeckEvent();

        private CardRemovedFromDeckEvent _onCardRemovedFromDeck = new CardRemovedFromDeckEvent();

        private CardNeedToReplaceEvent _onCardNeedToReplace = new CardNeedToReplaceEvent();

        private DeckSavedEvent _onDeckSaved = new DeckSavedEvent();

        private DeckClearedEvent _onDeckCleared = new DeckClearedEvent();

        private DeckAutoFilledEvent _onDeckAutoFilled = new DeckAutoFilledEvent();

        public static DeckManager Instance
        {
            get
            {
                // Created on first access only; later reads return the same object.
                if (_instance == null)
                {
                    _instance = new DeckManager();
                }

                return _instance;
            }
        }

        public DeckManager()
        {
        }

        /// <summary>
        /// Resolves the static ids to collection cards first, then applies the same rules as the
        /// list-based overload.
        /// </summary>
        public static bool IsDeckValid(Collection pCollection, List<string> deckCards, Planeswalker planeswalker)
        {
            var cardsWithId = pCollection.GetCardsByStaticId(deckCards);

            var validity = GetDeckValidity(cardsWithId, planeswalker);
            return validity == DeckValidity.Valid;
        }

        public static bool IsDeckValid(List<CollectionCard> deckCards, Planeswalker planeswalker)
        {
            var validity = GetDeckValidity(deckCards, planeswalker);
            return validity == DeckValidity.Valid;
        }

        /// <summary>
        /// Checks the upper bounds first, then color, and the lower bound last. Because of that
        /// order, if kMaxCardsInDeck were 30, a 25-card deck with too many creatures reports
        /// OverCreatures, not UnderCards. A deck is Valid only with exactly kMaxCardsInDeck cards.
        /// </summary>
        public static DeckValidity GetDeckValidity(List<CollectionCard> deckCards, Planeswalker planeswalker)
        {
            var count = deckCards.Count;
            if (count > Constants.kMaxCardsInDeck)
            {
                Debug.LogWarning("[DECK] Too many cards in deck");
                return DeckValidity.OverCards;
            }

            // GetCardCountByTypes adds one per matching type, so a card carrying two types from
            // the category list counts twice against the limit.
            count = GetCardCountByTypes(deckCards, FilterUtilities.CreatureCategoryTypes);
            if (count > planeswalker.CreaturesMax)
            {
                Debug.LogWarning("[DECK] Too many creatures");
                return DeckValidity.OverCreatures;
            }

            count = GetCardCountByTypes(deckCards, FilterUtilities.SpellCategoryTypes);
            if (count > planeswalker.SpellsMax)
            {
                Debug.LogWarning("[DECK] Too many spells");
                return DeckValidity.OverSpells;
            }

            count = GetCardCountByTypes(deckCards, FilterUtilities.SupportCategoryTypes);
            if (count > planeswalker.SupportsMax)
            {
                Debug.LogWarning("[DECK] Too many supports");
                return DeckValidity.OverSupports;
            }

            // Every card must share at least one color with the planeswalker unless either side is
            // colorless; the first card that fails stops the scan.
            var pwMana = planeswalker.Data.Mana;
            foreach (var currentCollectionCard in deckCards)
            {
                var cardMana = currentCollectionCard.ManaData;
                if (!GetManaValidity(cardMana, pwMana))
                {
                    Debug.LogWarning("[DECK] Invalid mana");
                    return DeckValidity.InvalidColor;
                }
            }

            // This runs last so that a partly built deck reports a rule it breaks, if it breaks
            // one, before it reports being short.
            count = deckCards.Count;
            if (count < Constants.kMaxCardsInDeck)
            {
                Debug.LogWarning("[DECK] Too few cards in deck");
                return DeckValidity.UnderCards;
            }

            return DeckValidity.Valid;
        }

        /// <summary>
        /// Returns true when either side is colorless or when both have a positive amount of the
        /// same color. For example, a planeswalker with Red 1 and Green 1 accepts a card with Blue
        /// 2 and Green 1 through the shared Green, and rejects a card with Blue only. The first
        /// matching branch decides the result, and the order of the branches does not change it.
        /// </summary>
        public static bool GetManaValidity(ManaData cardMana, ManaData planeswalkerMana)
        {
            var isValidMano = false;
            if (ManaUtilities.IsColorless(planeswalkerMana) || ManaUtilities.IsColorless(cardMana))
            {
                isValidMano = true;
            }
            else if (planeswalkerMana.Black > 0 && cardMana.Black > 0)
            {
                isValidMano = true;
            }
            else if (planeswalkerMana.Blue > 0 && cardMana.Blue > 0)
            {
                isValidMano = true;
            }
            else if (planeswalkerMana.Red > 0 && cardMana.Red > 0)
            {
                isValidMano = true;
            }
            else if (planeswalkerMana.Green > 0 && cardMana.Green > 0)
            {
                isValidMano = true;
            }
            else if (planeswalkerMana.White > 0 && cardMana.White > 0)
            {
                isValidMano = true;
            }

            return isValidMano;
        }

        /// <summary>
        /// Predicts whether adding the card keeps the list legal, so each count adds one for the
        /// card not yet in the list. The order is color, then duplicate, then one category branch,
        /// then total size. A zero maximum gives NoCreatures, NoSpells or NoSupports before any
        /// Full result. For example, with SpellsMax 8 and 8 spells already in the list, a sorcery
        /// gives 9 &gt; 8 and returns SpellsFull.
        /// </summary>
        public CardValidity GetCardValidity(CollectionCard card, List<CollectionCard> deckCards, Planeswalker planeswalker)
        {
            var cardData = card.Data;
            var count = deckCards.Count;
            var cardMana = card.ManaData;
            var manaValid = GetManaValidity(cardMana, planeswalker.Data.Mana);
            if (!manaValid)
            {
                return CardValidity.InvalidColor;
            }

            if (IsCardPartOfDeck(card, deckCards))
            {
                return CardValidity.CopiesAtMax;
            }

            // Only the first matching branch runs, so a card that is both a creature and a support
            // is checked against the creature limit alone.
            if (cardData.Types.Contains(CardType.Creature))
            {
                count = GetCardCountByTypes(deckCards, FilterUtilities.CreatureCategoryTypes) + 1;
                if (planeswalker.CreaturesMax == 0)
                {
                    return CardValidity.NoCreatures;
                }

                if (count > planeswalker.CreaturesMax)
                {
                    return CardValidity.CreaturesFull;
                }
            }
            else if (cardData.Types.Contains(CardType.Instant) || cardData.Types.Contains(CardType.Sorcery) || cardData.Types.Contains(CardType.Spell))
            {
                // Instant, Sorcery and Spell all count against the spell maximum in this branch.
                count = GetCardCountByTypes(deckCards, FilterUtilities.SpellCategoryTypes) + 1;
                if (planeswalker.SpellsMax == 0)
                {
                    return CardValidity.NoSpells;
                }

                if (count > planeswalker.SpellsMax)
                {
                    return CardValidity.SpellsFull;
                }
            }
            else if (cardData.Types.Contains(CardType.Enchantment) || cardData.Types.Contains(CardType.Artifact) ||
                     cardData.Types.Contains(CardType.Land) || cardData.Types.Contains(CardType.Support))
            {
                count = GetCardCountByTypes(deckCards, FilterUtilities.SupportCategoryTypes) + 1;
                if (planeswalker.SupportsMax == 0)
                {
                    return CardValidity.NoSupports;
                }

                if (count > planeswalker.SupportsMax)
                {
                    return CardValidity.SupportsFull;
                }
            }

            // The total size is checked after the category checks, so a full deck whose category
            // is also full reports the category result.
            count = deckCards.Count + 1;
            if (count > Constants.kMaxCardsInDeck)
            {
                return CardValidity.DeckFull;
            }

            return CardValidity.Valid;
        }

        public bool IsCardPartOfDeck(CollectionCard card, List<CollectionCard> deckCards)
        {
            // The match is by Entity.Id. A null card gives false, and every entry in deckCards
            // must be non-null.
            return card != null && deckCards.Any(dc => dc.Entity.Id == card.Entity.Id);
        }

        /// <summary>
        /// Builds add suggestions from a copy of the collection, so the caller's list is left
        /// unchanged. The copy is filtered to the planeswalker's colors and to categories with a
        /// nonzero maximum. Any card sharing a Name with a deck card is then dropped, and the rest
        /// are sorted by rarity, highest first. With 25 survivors and isLimited set, the 10 rarest
        /// are returned. OrderByDescending is stable, so cards of equal rarity keep their filtered
        /// order.
        /// </summary>
        public List<CollectionCard> GetPropositionCandidates(List<CollectionCard> deck, List<CollectionCard> collection, Planeswalker planeswalker, bool isLimited)
        {
            var cartesWithoutDuplicates = new List<CollectionCard>(collection);


            var cardFilter = new CollectionCardFilter();
            var categories = new List<CardType>();
            // A category whose maximum is zero is left out of the filter, so none of its cards are
            // offered.
            if (planeswalker.CreaturesMax > 0)
            {
                categories.Add(CardType.Creature);
            }

            if (planeswalker.SpellsMax > 0)
            {
                categories.Add(CardType.Spell);
            }

            if (planeswalker.SupportsMax > 0)
            {
                categories.Add(CardType.Support);
            }

            cardFilter.Colors = planeswalker.Data.Mana;
            cardFilter.CardTypes = categories;
            FilterUtilities.ApplyFilterOnCollectionCards(cartesWithoutDuplicates, cardFilter, true);

            foreach (var currentCollectionCard in deck)
            {
                // Removal is by name, not by id, so every entity with a deck card's name is
                // excluded.
                cartesWithoutDuplicates.RemoveAll((CollectionCard st) => st.Entity.Name == currentCollectionCard.Entity.Name);
            }

            cartesWithoutDuplicates = cartesWithoutDuplicates.OrderByDescending((CollectionCard st) => st.Data.Rarity).ToList();

            if (isLimited && cartesWithoutDuplicates.Count > kMaxPropositions)
            {
                return cartesWithoutDuplicates.GetRange(0, kMaxPropositions);
            }

            return cartesWithoutDuplicates;
        }

        /// <summary>
        /// Chooses candidates from the deck list itself, not from the collection. If the card's
        /// category would exceed its maximum with the card added, only that category is kept. For
        /// example, with CreaturesMax 10, 10 creatures in the deck and a creature card, 11 &gt; 10
        /// leaves only creatures. Otherwise every category with a nonzero maximum is kept.
        /// </summary>
        public List<CollectionCard> GetReplacementCandidates(CollectionCard card, List<CollectionCard> deck, Planeswalker planeswalker)
        {
            var collectionWithoutDuplicates = new List<CollectionCard>(deck);
            var cardFilter = new CollectionCardFilter();
            var categories = new List<CardType>();

            var cardData = card.Data;
            var filterOn = false;

            // Tests the Creature, Spell and Support types directly, and the first full category
            // that matches sets the flag.
            if (cardData.Types.Contains(CardType.Creature)
                && GetCardCountByTypes(deck, FilterUtilities.CreatureCategoryTypes) + 1 > planeswalker.CreaturesMax)
            {
                filterOn = true;
            }
            else if (cardData.Types.Contains(CardType.Spell)
                && GetCardCountByTypes(deck, FilterUtilities.SpellCategoryTypes) + 1 > planeswalker.SpellsMax)
            {
                filterOn = true;
            }
            else if (cardData.Types.Contains(CardType.Support)
                && GetCardCountByTypes(deck, FilterUtilities.SupportCategoryTypes) + 1 > planeswalker.SupportsMax)
            {
                filterOn = true;
            }

            var hasSpecialCase = filterOn;

            if (planeswalker.CreaturesMax > 0)
            {
                if (!hasSpecialCase || cardData.Types.Contains(CardType.Creature))
                {
                    categories.Add(CardType.Creature);
                }
            }

            if (planeswalker.SpellsMax > 0)
            {
                if (!hasSpecialCase || cardData.Types.Contains(CardType.Spell))
                {
                    categories.Add(CardType.Spell);
                }
            }

            if (planeswalker.SupportsMax > 0)
            {
                if (!hasSpecialCase || cardData.Types.Contains(CardType.Support))
                {
                    categories.Add(CardType.Support);
                }
            }

            cardFilter.Colors = planeswalker.Data.Mana;
            cardFilter.CardTypes = categories;

            FilterUtilities.ApplyFilterOnCollectionCards(collectionWithoutDuplicates, cardFilter, true);

            // The card being replaced is excluded by name, along with any deck entry that shares
            // its name.
            collectionWithoutDuplicates.RemoveAll((CollectionCard st) => st.Entity.Name == card.Entity.Name);

            collectionWithoutDuplicates = collectionWithoutDuplicates.OrderByDescending((CollectionCard st) => st.Data.Rarity).ToList();
            return collectionWithoutDuplicates;
        }

        public IEnumerator DoClearDeck(Deck deckModel)
        {
            // Resolves the planeswalker from the deck model and forwards with the event enabled.
            return this.DoClearDeck(deckModel.GetPlaneswalker(), deckModel);
        }

        /// <summary>
        /// Returns at once if another request is running. Otherwise it drives the ProfileService
        /// enumerator by hand and raises OnDeckCleared only on success with invokeCallback set. No
        /// local card list is touched here, so callers must empty their own lists.
        /// </summary>
        public IEnumerator DoClearDeck(Planeswalker planeswalker, Deck deckModel, bool invokeCallback = true)
        {
            if (_isServerProcessing)
            {
                yield break;
            }

            var request = ProfileService.ClearDeck(deckModel);
            _isServerProcessing = true;
            // Each MoveNext advances the request one step with a frame between steps, and the
            // final status is then read from Current.
            while (request.MoveNext())
            {
                yield return null;
            }

            _isServerProcessing = false;

            if (request.Current.State == ServiceRequestStatusState.Success && invokeCallback)
            {
                OnDeckCleared.Invoke();
            }
        }

        public IEnumerator DoAddCardToDeck(List<CollectionCard> deck, Deck deckModel, CollectionCard card, bool allowReplace, bool surpassLimit = true, bool invokeCallback = true)
        {
            return DoAddCardToDeck(deck, deckModel.GetPlaneswalker(), deckModel, card, allowReplace, surpassLimit, invokeCallback);
        }

        /// <summary>
        /// The card loses its "new" mark before any other check, so even a card that is then
        /// rejected is no longer new. Cards already in the deck model, and cards with CopiesAtMax
        /// or InvalidColor, always stop here. Otherwise the request is sent when the card is Valid
        /// or surpassLimit is true. surpassLimit defaults to true, so by default category and size
        /// limits do not block the add.
        /// </summary>
        public IEnumerator DoAddCardToDeck(List<CollectionCard> deck, Planeswalker planeswalker, Deck deckModel, CollectionCard card, bool allowReplace, bool surpassLimit = true, bool invokeCallback = true)
        {
            if (_isServerProcessing)
            {
                yield break;
            }

            if (ApplicationContextProxy.UserProfile.Collection.IsCardNew(card.Entity.Id))
            {
                ApplicationContextProxy.UserProfile.Collection.SetCardNew(card.Entity.Id, false);
            }

            // Checks the deck model by entity id, while GetCardValidity below checks the passed
            // list.
            var doesDeckAlreadyContainCard = deckModel.ContainsCard(card.Entity.Id);
            if (doesDeckAlreadyContainCard)
            {
                yield break;
            }

            var validity = GetCardValidity(card, deck, planeswalker);
            if (validity == CardValidity.CopiesAtMax || validity == CardValidity.InvalidColor)
            {
                yield break;
            }

            if (validity == CardValidity.Valid || surpassLimit)
            {
                var request = ProfileService.AddCardToDeck(card.Entity.Id, deckModel);
                _isServerProcessing = true;
                while (request.MoveNext())
                {
                    yield return null;
                }

                _isServerProcessing = false;
                if (request.Current.State == ServiceRequestStatusState.Success)
                {
                    // The local list grows only after the server reports success, which keeps it
                    // in step with the deck model.
                    deck.Add(card);
                    if (invokeCallback)
                    {
                        OnCardAddedToDeck.Invoke(card);
                    }
                }
            }
            else if (allowReplace)
            {
                // Reached only when a limit blocks the add with surpassLimit false; the card is
                // not sent or added.
                if (invokeCallback)
                {
                    OnCardNeedToReplace.Invoke(card);
                }
            }

            yield break;
        }

        public IEnumerator DoRemoveCardFromDeck(Deck deck, CollectionCard card, bool invokeCallback = true)
        {
            return this.DoRemoveCardFromDeck(deck.GetPlaneswalker(), deck, card, invokeCallback);
        }

        /// <summary>
        /// Unlike the add path, this does not change any local card list. OnDeckCleared fires
        /// whenever the model's Cards count is zero after a successful request, even when
        /// invokeCallback is false.
        /// </summary>
        public IEnumerator DoRemoveCardFromDeck(Planeswalker planeswalker, Deck deck, CollectionCard card, bool invokeCallback = true)
        {
            if (_isServerProcessing)
            {
                yield break;
            }

            var request = ProfileService.RemoveCardFromDeck(card.Entity.Id, deck);
            _isServerProcessing = true;
            while (request.MoveNext())
            {
                yield return null;
            }

            _isServerProcessing = false;

            if (request.Current.State == ServiceRequestStatusState.Success)
            {
                if (invokeCallback)
                {
                    OnCardRemovedFromDeck.Invoke(card);
                }

                if (deck.Cards.Count == 0)
                {
                    OnDeckCleared.Invoke();
                }

                yield break;
            }
        }

        public IEnumerator DoSaveDeck(List<CollectionCard> deck, Deck deckModel)
        {
            return this.DoSaveDeck(deck, deckModel.GetPlaneswalker(), deckModel);
        }

        /// <summary>
        /// Validates the local list first. An invalid deck, or a call made while busy, raises false
        /// without yielding. A valid deck is saved through the shared backend queue with a factory
        /// and a localized label. The method then polls completion by request id, records a
        /// deck-edit analytics event, clears the busy flag and raises true.
        /// </summary>
        public IEnumerator DoSaveDeck(List<CollectionCard> deck, Planeswalker planeswalker, Deck deckModel)
        {
            var isValid = IsDeckValid(deck, planeswalker);
            if (isValid && !_isServerProcessing)
            {
                var serviceRequestFactory = ServiceRequestFactory.CreateFactory(() => ProfileService.SaveDeck(planeswalker, deckModel));

                var requestId = ApplicationContextProxy.BackendServiceRequestRepo.QueueBackendServiceRequest(Localization.GetString("profileservice_savedeck"),
                    serviceRequestFactory);

                _isServerProcessing = true;

                // Polling uses the id returned by the queue, not the request itself, and yields
                // one frame per check.
                while (!ApplicationContextProxy.BackendServiceRequestRepo.IsBackendServiceRequestCompleted(requestId))
                {
                    yield return null;
                }

                var planeswalkerID = planeswalker.Name;
                var planeswalkerLevel = planeswalker.Level;

                SingletonBehaviour<MixpanelManager>.Instance.TrackDeckEdit(MixpanelManager.DeckEditAction.Saved, planeswalkerID, planeswalkerLevel, deckModel);

                _isServerProcessing = false;

                OnDeckSaved.Invoke(true);
            }
            else
            {
                OnDeckSaved.Invoke(false);
            }
        }

        /// <summary>
        /// Starts from the passed cards and groups candidates into five rarity layers, whose target
        /// counts come from game configuration. Layers are filled from Masterpiece down to Common.
        /// After each pick, a category that is now full is removed from every layer, and a layer
        /// that runs out passes its shortfall down to the next rarer-to-commoner layer. Filling
        /// stops once the deck reaches kMaxCardsInDeck or every layer is done, and then
        /// OnDeckAutoFilled is raised.
        /// </summary>
        public IEnumerator DoAutoFill(List<CollectionCard> cards, List<CollectionCard> collection, Deck deckModel, bool triggerAdd = false)
        {
            var planeswalker = deckModel.GetPlaneswalker();
            var gameConfigDb = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();

            var tempDict = new Dictionary<Rarity, AutoFillLayer>()
            {
                { Rarity.Common, new AutoFillLayer(cards, Rarity.Common, gameConfigDb.GetConfigurationValue<int>("auto_deck_common")) },
                { Rarity.Uncommon, new AutoFillLayer(cards, Rarity.Uncommon, gameConfigDb.GetConfigurationValue<int>("auto_deck_uncommon")) },
                { Rarity.Rare, new AutoFillLayer(cards, Rarity.Rare, gameConfigDb.GetConfigurationValue<int>("auto_deck_rare")) },
                { Rarity.Mythic, new AutoFillLayer(cards, Rarity.Mythic, gameConfigDb.GetConfigurationValue<int>("auto_deck_mythic")) },
                { Rarity.Masterpiece, new AutoFillLayer(cards, Rarity.Masterpiece, gameConfigDb.GetConfigurationValue<int>("auto_deck_masterpiece")) }
            };

            var lCollectionCopy = new List<CollectionCard>(collection);
            // The copy is shuffled, so the reverse loop below visits cards in random order and the
            // caller's collection is not reordered.
            lCollectionCopy.Shuffle();

            // These counts match single types rather than the category lists used by
            // GetCardCountByTypes.
            var remainingCreatures = planeswalker.CreaturesMax - cards.Count(c => c.Data.Types.Contains(CardType.Creature));
            var remainingSpells = planeswalker.SpellsMax - cards.Count(c => c.Data.Types.Contains(CardType.Spell));
            var remainingSupports = planeswalker.SupportsMax - cards.Count(c => c.Data.Types.Contains(CardType.Support));

            var creaturesRemain = remainingCreatures > 0;
            var spellsRemain = remainingSpells > 0;
            var supportsRemain = remainingSupports > 0;

            for (var i = lCollectionCopy.Count - 1; i >= 0; i--)
            {
                var currentCollectionCard = lCollectionCopy[i];
                var cardValidity = GetCardValidity(currentCollectionCard, cards, planeswalker);

                // Skips unowned cards, cards of the wrong color, and cards whose Data.Id is
                // already in the deck.
                if (!currentCollectionCard.Owned || cardValidity == CardValidity.InvalidColor || cards.Find(c => c.Data.Id == currentCollectionCard.Data.Id) != null)
                {
                    continue;
                }

                if (!creaturesRemain && currentCollectionCard.Data.Types.Contains(CardType.Creature))
                {
                    continue;
                }

                if (!spellsRemain && currentCollectionCard.Data.Types.Contains(CardType.Spell))
                {
                    continue;
                }

                if (!supportsRemain && currentCollectionCard.Data.Types.Contains(CardType.Support))
                {
                    continue;
                }

                // Only the five rarities in tempDict are keys, so a card with any other rarity
                // would throw KeyNotFoundException.
                tempDict[currentCollectionCard.Data.Rarity].ValidCards.Add(currentCollectionCard);
            }

            var autoFillLayers = new List<AutoFillLayer>()
            {
                tempDict[Rarity.Common],
                tempDict[Rarity.Uncommon],
                tempDict[Rarity.Rare],
                tempDict[Rarity.Mythic],
                tempDict[Rarity.Masterpiece],
            };

            // Index 4 is the Masterpiece layer, so the rarest layers are filled first.
            int layerIndex = autoFillLayers.Count - 1;
            while (layerIndex >= 0)
            {
                while (true)
                {
                    var currentLayer = autoFillLayers[layerIndex];

                    // InDeck includes cards that were already in the deck, so a layer that already
                    // meets its target adds nothing.
                    if (currentLayer.InDeck >= currentLayer.TargetCount)
                    {
                        break;
                    }

                    // Recounted on every pick because the previous add may have filled a category.
                    remainingCreatures = planeswalker.CreaturesMax - cards.Count(c => c.Data.Types.Contains(CardType.Creature));
                    remainingSpells = planeswalker.SpellsMax - cards.Count(c => c.Data.Types.Contains(CardType.Spell));
                    remainingSupports = planeswalker.SupportsMax - cards.Count(c => c.Data.Types.Contains(CardType.Support));

                    // The remain flag makes the purge run once per category.
                    if (creaturesRemain && remainingCreatures <= 0)
                    {
                        for (var i = 0; i < autoFillLayers.Count; i++)
                        {
                            autoFillLayers[i].ValidCards.RemoveAll((CollectionCard c) => c.Data.Types.Contains(CardType.Creature));
                        }

                        creaturesRemain = false;
                    }

                    if (spellsRemain && remainingSpells <= 0)
                    {
                        for (var i = 0; i < autoFillLayers.Count; i++)
                        {
                            autoFillLayers[i].ValidCards.RemoveAll((CollectionCard c) => c.Data.Types.Contains(CardType.Spell));
                        }

                        spellsRemain = false;
                    }

                    if (supportsRemain && remainingSupports <= 0)
                    {
                        for (var i = 0; i < autoFillLayers.Count; i++)
                        {
                            autoFillLayers[i].ValidCards.RemoveAll((CollectionCard c) => c.Data.Types.Contains(CardType.Support));
                        }

                        supportsRemain = false;
                    }

                    if (currentLayer.ValidCards.Count <= 0) // not enough cards in this layer, take from next
                    {
                        if (layerIndex > 0) // except if bottom layer
                        {
                            var nextLayer = autoFillLayers[layerIndex - 1];
                            // For example, a Mythic target of 3 with 1 in the deck and no
                            // candidates left adds 2 to the Rare target.
                            nextLayer.TargetCount += currentLayer.TargetCount - currentLayer.InDeck;
                        }

                        break;
                    }

                    // The integer overload excludes the upper bound, so any index in the list can
                    // be picked.
                    var rIndex = UnityEngine.Random.Range(0, currentLayer.ValidCards.Count);
                    var rCard = currentLayer.ValidCards[rIndex];
                    var cardRemoved = currentLayer.ValidCards.Remove(rCard);
                    if (!cardRemoved)
                    {
                        Debug.LogWarning("Couldn't remove card from stuff... Why?!!!!");
                    }

                    // Counted before the add result is known, so a pick that the add rejects or
                    // the server refuses still uses up a slot in the layer.
                    currentLayer.InDeck++;

                    // Waits for the nested add to finish, with allowReplace and surpassLimit off,
                    // so only a Valid card is sent. triggerAdd decides whether OnCardAddedToDeck
                    // fires.
                    yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(DoAddCardToDeck(cards, deckModel, rCard, false, false, triggerAdd));
                    if (cards.Count >= Constants.kMaxCardsInDeck)
                    {
                        break;
                    }
                }

                // Ends every layer once the deck is full, not just the current one.
                if (cards.Count >= Constants.kMaxCardsInDeck)
                {
                    break;
                }

                layerIndex--;
            }

            OnDeckAutoFilled.Invoke();
        }

        public IEnumerator DoClearAndAutoFill(List<CollectionCard> collection, Deck deckModel, bool triggerAdd = false)
        {
            // Clears without raising OnDeckCleared. Auto-fill then starts from an empty list
            // whether or not the clear succeeded or was skipped while busy.
            yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(DoClearDeck(deckModel.GetPlaneswalker(), deckModel, false));
            yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(DoAutoFill(new List<CollectionCard>(), collection, deckModel, triggerAdd));
        }

        /// <summary>
        /// Sums, for each listed type, the cards having that type after dropping any card that has
        /// a reject type. For example, with types Creature and Artifact, one artifact creature adds
        /// 2. The result is 0 when cards fails IsNotNull.
        /// </summary>
        public static int GetCardCountByTypes(List<CollectionCard> cards, List<CardType> types, List<CardType> rejectTypes = null)
        {
            var count = 0;
            if (rejectTypes == null)
            {
                rejectTypes = new List<CardType>();
            }

            if (cards.IsNotNull())
            {
                foreach (var type in types)
                {
                    // Copied so each lambda below captures this iteration's type.
                    var currentType = type;

                    var filteredCards = cards.FindAll(cs => cs.Data.Types.Contains(currentType));
                    foreach (var rejectType in rejectTypes)
                    {
                        var currentRejectType = rejectType;
                        filteredCards.RemoveAll(cs => cs.Data.Types.Contains(currentRejectType));
                    }

                    count += filteredCards.Count;
                }
            }

            return count;
        }

        /// <summary>
        /// Listeners subscribe through these getters; each event object is created once per
        /// DeckManager instance and never replaced.
        /// </summary>
        public CardAddedToDeckEvent OnCardAddedToDeck
        {
            get { return this._onCardAddedToDeck; }
        }

        public CardRemovedFromDeckEvent OnCardRemovedFromDeck
        {
            get { return this._onCardRemovedFromDeck; }
        }

        public CardNeedToReplaceEvent OnCardNeedToReplace
        {
            get { return this._onCardNeedToReplace; }
        }

        public DeckSavedEvent OnDeckSaved
        {
            get { return this._onDeckSaved; }
        }

        public DeckClearedEvent OnDeckCleared
        {
            get { return this._onDeckCleared; }
        }

        public DeckAutoFilledEvent OnDeckAutoFilled
        {
            get { return this._onDeckAutoFilled; }
        }

        /// <summary>
        /// One rarity bucket for DoAutoFill, holding its remaining candidates, how many cards it
        /// has placed and how many it should place.
        /// </summary>
        private class AutoFillLayer
        {
            public readonly List<CollectionCard> ValidCards;

            public int InDeck;

            public int TargetCount;

            public AutoFillLayer(List<CollectionCard> deckCards, Rarity rarity, int targetCount)
            {
                // Cards of this rarity already in the deck count toward the target from the start,
                // and ValidCards is filled later by DoAutoFill.
                InDeck = deckCards.Count(c => c.Data.Rarity == rarity);
                TargetCount = targetCount;
                ValidCards = new List<CollectionCard>();
            }
        }
    }
}
