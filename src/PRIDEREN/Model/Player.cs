/*
 * Models one side of a match as a Unity component that owns the player's card zones, mana,
 * planeswalker and per-turn counters. Init must run once before the other calls. It creates each
 * zone as a child object, records the controller and user flag, builds the library through
 * GenerateLibraryCards and attaches the Mana component. Draws move cards from the library into the
 * hand, and the library is refilled whenever it runs empty. Encounter special rules can fix the
 * deck, limit copies, block shuffling or block refilling. UpkeepStep resets the swap and land
 * allowances each turn, and match results can add to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core;
using PRIDEREN.Service;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Controller;
using PRIDEREN.Utilities;
using PRIDEREN.Events;
using PRIDEREN.Effects;
using UnityEngine;

namespace PRIDEREN.Model
{
    public class Player : CoreMonoBehaviour
    {
		#region Public

        public Player()
        {
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public bool Locked
        {
            get { return _locked; }
            set { _locked = value; }
        }

        public PlayerDefinition PlayerDefinition { get; private set; }

        public Phase Phase
        {
            get { return _phase;}
            set { _phase = value; }
        }

        /// <summary>
        /// Reads straight from the planeswalker, so this and DamageTaken work only after Init has
        /// set _planeswalker.
        /// </summary>
        public int Health
        {
            get { return _planeswalker.CurrentHp; }
        }

        public int DamageTaken
        {
            get { return _planeswalker.DamageTaken; }
        }

        public int SwapsRemaining
        {
            get { return _swapsRemaining; }
        }

        /// <summary>
        /// Kept one below SwapsRemaining whenever swaps are reset or granted, and decremented on
        /// its own by ConsumeSwapPopup.
        /// </summary>
        public int SwapPopupsRemaining
        {
            get { return m_iSwapsPopupRemaining; }
        }

        public int LandsRemaining
        {
            get { return _landsRemaining; }
        }

        public Library Library
        {
            get { return _library; }
        }

        public Hand Hand
        {
            get { return _hand; }
        }

        public Graveyard Graveyard
        {
            get { return _graveyard; }
        }

        public Battlefield Battlefield
        {
            get { return _battlefield; }
        }

        public Backboard Backboard
        {
            get { return _backboard; }
        }

        public Exile Exile
        {
            get { return _exile; }
        }

        public OutOfGame OutOfGame
        {
            get { return _outOfGame; }
        }

        public Sideboard Sideboard
        {
            get { return _sideboard; }
        }

        public Staging Staging
        {
            get { return _staging; }
        }

        public Swap Swap
        {
            get { return _swap; }
        }

        public Mana Mana
        {
            get { return _mana; }
        }

        public Planeswalker Planeswalker
        {
            get { return _planeswalker; }
        }


        public bool CanReplenishDeck
        {
            get { return _canReplenish; }
            set { _canReplenish = value; }
        }

        /// <summary>
        /// Holds one instance per created deck entry from the first copy pass of the latest
        /// GenerateLibraryCards run, and is null until that method gets past its early returns.
        /// </summary>
        public List<Card> BaseDeck
        {
            get { return _baseDeck; }
        }

        /// <summary>
        /// Guarded by _initialized, so a second call only logs an error. The order of steps
        /// matters. _controller and _isUser must be set, and every zone created, before
        /// GenerateLibraryCards runs. That method returns early on a null controller, branches on
        /// _isUser and adds double-sided partner cards to the Sideboard.
        /// </summary>
        public void Init(PlayerDefinition definition, PlayerController owner, bool user)
        {
            // prevent double initialization
            if (_initialized)
            {
                Debug.LogError(string.Format("[Player] Init called twice on Player object '{0}'", _name));
                return;
            }

            PlayerDefinition = definition;

            // Ids come from a static generator shared by every Player instance, so two players in
            // the same run get different ids.
            _id = _idGenerator.Next().ToString();
            _name = definition.Name;
            _username = definition.Username;

			// create library
            _library = Library.Create();
            _library.transform.SetParent(transform);
            _library.transform.localPosition = Vector3.zero;
            _library.transform.localRotation = Quaternion.identity;
			_deck = definition.Deck;
			_planeswalker = definition.Planeswalker;

            // Because && binds tighter than ||, damage is reset in three cases. The first is any
            // non-user player. The second is a user in a tutorial before the Nissa trials are
            // completed. The third is a user in a tutorial or DoNotConsiderPlaneswalker encounter
            // that also has a StaticPlaneswalker rule. In every other case the planeswalker keeps
            // its DamageTaken.
            if (!user || (
                (ApplicationContextProxy.Encounter.IsTutorial &&
                  !ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials) ||
                (ApplicationContextProxy.Encounter.IsTutorial || ApplicationContextProxy.Encounter.Data.DoNotConsiderPlaneswalker) &&
                    ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.StaticPlaneswalker) != null))
            {
                _planeswalker.ResetDamageTaken();
            }

            _controller = owner;
            _isUser = user;

            _hand = Hand.Create();
            // Every zone is parented to this player's transform at its local origin, so the zones
            // move with the player object.
            _hand.transform.SetParent(transform);
            _hand.transform.localPosition = Vector3.zero;
            _hand.transform.localRotation = Quaternion.identity;

            _graveyard = Graveyard.Create();
            _graveyard.transform.SetParent(transform);
            _graveyard.transform.localPosition = Vector3.zero;
            _graveyard.transform.localRotation = Quaternion.identity;

            _battlefield = Battlefield.Create();
            _battlefield.transform.SetParent(transform);
            _battlefield.transform.localPosition = Vector3.zero;
            _battlefield.transform.localRotation = Quaternion.identity;

            _backboard = Backboard.Create();
            _backboard.transform.SetParent(transform);
            _backboard.transform.localPosition = Vector3.zero;
            _backboard.transform.localRotation = Quaternion.identity;

            _exile = Exile.Create();
            _exile.transform.SetParent(transform);
            _exile.transform.localPosition = Vector3.zero;
            _exile.transform.localRotation = Quaternion.identity;

            _sideboard = Sideboard.Create();
            _sideboard.transform.SetParent(transform);
            _sideboard.transform.localPosition = Vector3.zero;
            _sideboard.transform.localRotation = Quaternion.identity;

            _staging = Staging.Create();
            _staging.transform.SetParent(transform);
            _staging.transform.localPosition = Vector3.zero;
            _staging.transform.localRotation = Quaternion.identity;

            _outOfGame = OutOfGame.Create();
            _outOfGame.transform.SetParent(transform);
            _outOfGame.transform.localPosition = Vector3.zero;
            _outOfGame.transform.localRotation = Quaternion.identity;

            _swap = Swap.Create();
            _swap.transform.SetParent(transform);
            _swap.transform.localPosition = Vector3.zero;
            _swap.transform.localRotation = Quaternion.identity;

            // Passing true lets the first library build happen even when replenishing is disabled
            // or a CannotReplenishLibrary rule applies.
            GenerateLibraryCards(true);


            // Mana is added as a component on this object rather than created as a child object
            // like the zones.
            _mana = this.gameObject.AddComponent<Mana>();
            // Simulation builds take fixed colours from Constants instead of the planeswalker's
            // mana data.
            if (Constants.kSimulation)
            {
                _mana.SetData(Constants.kSimulationColors);
            }
            else
            {
                _mana.SetData(definition.Planeswalker.Data.Mana);
            }

            _initialized = true;
        }

        /// <summary>
        /// Hand size starts at Constants.kMinHandSize. When a CannotDrawCard rule names this side,
        /// it is replaced by the rule's Count for the human or OpponentCount for the AI. A
        /// starting-hand rule with card ids replaces the count entirely: PlayerStartingHand applies
        /// to the human and StartingHand to the AI, and each listed card is drawn ignoring the max
        /// hand size. Count-based draws go through DrawCard, which returns null on a full hand, so
        /// the returned list can hold null entries.
        /// </summary>
        public List<Card> DrawStartingHand(PlayerController pController)
        {
            // draw the appropriate amount of starting cards, if enabled by special rules
            List<Card> StartingCards = new List<Card>();
            int HandSize = Constants.kMinHandSize;
            EncounterSpecialRuleData SpecialCannotDrawData = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.CannotDrawCard);
            // Both halves check for null first, so the rule only counts when it names this
            // controller's side: Player for the human, Opponent for the AI.
            if (SpecialCannotDrawData != null && (SpecialCannotDrawData.Player && pController.IsHumanPlayer()) ||
                (SpecialCannotDrawData != null && SpecialCannotDrawData.Opponent && !pController.IsHumanPlayer()))
            {
                if (pController.IsHumanPlayer())
                {
                    HandSize = SpecialCannotDrawData.Count;
                }
                else
                {
                    HandSize = SpecialCannotDrawData.OpponentCount;
                }
            }           

            if (pController.IsHumanPlayer()) // player
            {
                EncounterSpecialRuleData specialData = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.PlayerStartingHand);
                if (specialData != null && specialData.CardIds != null && specialData.CardIds.Count > 0)
                {
                    for (int i = 0; i < specialData.CardIds.Count; ++i)
                    {
                        StartingCards.Add(DrawCard(specialData.CardIds[i], true));
                    }
                }
                else
                {
                    for (int i = 0; i < HandSize; ++i)
                    {
                        StartingCards.Add(DrawCard());
                    }
                }

            }
            else
            {
                EncounterSpecialRuleData specialData = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.StartingHand);
                if (specialData != null && specialData.CardIds != null && specialData.CardIds.Count > 0)
                {
                    for (int i = 0; i < specialData.CardIds.Count; ++i)
                    {
                        StartingCards.Add(DrawCard(specialData.CardIds[i], true));
                    }
                }
                else
                {
                    for (int i = 0; i < HandSize; ++i)
                    {
                        StartingCards.Add(DrawCard());
                    }
                }
            }

            return StartingCards;

        }

        public void UntapStep()
        {
            this.Battlefield.UntapCreatures();
        }

        /// <summary>
        /// Resets the per-turn allowances. Popups are set one below swaps, so with N swaps per turn
        /// only N - 1 popups are offered.
        /// </summary>
        public void UpkeepStep()
        {
            _swapsRemaining = Constants.kSwapsPerTurn;
            m_iSwapsPopupRemaining = _swapsRemaining - 1;
            _landsRemaining = Constants.kLandsPerTurn;
        }

        public void ConsumeSwap()
        {
            _swapsRemaining--;
        }

        public void ConsumeSwapPopup()
        {
            m_iSwapsPopupRemaining--;
        }

        /// <summary>
        /// Grants kBonusSwapsGain at most once per match result, however many matches reach
        /// kBonusMatchCount gems. For example, three qualifying matches still add the bonus only
        /// once. The popup count is re-synced only when a bonus was given.
        /// </summary>
        public bool GainSwapsFromMatchResult(MatchResult matchResult)
        {
            bool bFoundEnoughCards = false;
            for (int i = 0; i < matchResult.Matches.Count; ++i)
            {
                Match match = matchResult.Matches[i];
                if (match.Gems.Count >= Constants.kBonusMatchCount)
                {
                    if (!bFoundEnoughCards)
                    {
                        _swapsRemaining += Constants.kBonusSwapsGain;
                        bFoundEnoughCards = true;
                    }
                }
            }

            if (bFoundEnoughCards)
            {
                m_iSwapsPopupRemaining = _swapsRemaining - 1;
            }

            return bFoundEnoughCards;
        }

        public void ConsumeLand()
        {
            _landsRemaining--;
        }

        /// <summary>
        /// Unlike swaps, lands are granted per qualifying match, so two matches that reach
        /// kBonusMatchCount gems add kBonusLandsGain twice.
        /// </summary>
        public void GainLandsFromMatchResult(MatchResult matchResult)
        {
            for (int i = 0; i < matchResult.Matches.Count; i++)
            {
                if (matchResult.Matches[i].Gems.Count >= Constants.kBonusMatchCount)
                {
                    _landsRemaining += Constants.kBonusLandsGain;
                }
            }
        }

        public void SetPhase(Phase phase)
        {
            _phase = phase;
        }

        public void LockPlayer()
        {
            _locked = true;
        }

        public void UnlockPlayer()
        {
            _locked = false;
        }

        public void TakeDamage(int amount)
        {
            _planeswalker.TakeDamage(amount);
        }

        public void MoveCardToLibrary(Card card, StackPosition position = StackPosition.Last)
        {
            // Skipping the update for Staging means a card routed through staging keeps the
            // location it had before it was staged. The other MoveCardTo methods below repeat this
            // rule.
            if (card.Location != LocationType.Staging)
            {
                card.PreviousLocation = card.Location;
            }

            _library.AddCard(card, position);
        }

        public void MoveCardToHand(Card card)
        {
            if (card.Location != LocationType.Staging)
            {
                card.PreviousLocation = card.Location;
            }

            _hand.AddCard(card, StackPosition.Last);
        }

        public void MoveCardToGraveyard(Card card, StackPosition position = StackPosition.Last)
        {
            if (card.Location != LocationType.Staging)
            {
                card.PreviousLocation = card.Location;
            }

            _graveyard.AddCard(card, position);
        }

        public void MoveCardToExile(Card card)
        {
            if (card.Location != LocationType.Staging)
            {
                card.PreviousLocation = card.Location;
            }

            _exile.AddCard(card, StackPosition.Last);
        }

        public void MoveCardToSwap(Card card)
        {
            if (card.Location != LocationType.Staging)
            {
                card.PreviousLocation = card.Location;
            }

            _swap.AddCard(card, StackPosition.Last);
        }

        /// <summary>
        /// PreviousLocation is not updated here, unlike in the other MoveCardTo methods.
        /// </summary>
        public void MoveCardToOutOfGame(Card card)
        {
            _outOfGame.AddCard(card, StackPosition.Last);
        }

        /// <summary>
        /// Returns null without touching the library when the hand already holds kMaxHandSize
        /// cards, unless bIgnoreMaxHandSize is set. With a cardID, the method looks up the matching
        /// card in the library by static id, or clones a new one for this controller if the library
        /// has none. Without a cardID it takes the library's first card. The drawn card is added to
        /// the end of the hand and logged.
        /// </summary>
        public Card DrawCard(string cardID = null, bool bIgnoreMaxHandSize = false)
        {
            if (this.Hand.Count >= Constants.kMaxHandSize && !bIgnoreMaxHandSize)
            {
                return null;
            }

            // GenerateLibraryCards can still return without adding anything, for example when a
            // replenish rule blocks it. In that case the draw may find no card, and only the
            // warning below runs.
            if (_library.Count <= 0)
            {
                // Unless we're tutorial player is asking for specific cards from library that have persisted for the encounter,
                // something bad happened, we need regenerate library
                GenerateLibraryCards();
            }

            Card card;
            if (cardID != null)
            {
                // the caller requested a specific card to be drawn
                card = _library.FindCardByStaticID(cardID);
                if ((null == card))
                {
                    card = GameUtility.CloneCard(cardID, _controller, true, true);
                }

            }
            else
            {
                card = _library.GetFirst();

            }

            if (card != null)
            {
                // Auto-cast is set from the global constant on every draw, overriding whatever
                // value the card carried.
                card.Castable.AutoCastEnabled = Constants.kAutoCast;
                _hand.AddCard(card, StackPosition.Last);
                CombatLog.Instance.LogDrawCard(this, card);
            }
            else
            {
                Debug.LogWarning("Tried to draw a null card");
            }
            

            // The same refill check runs after the draw, so a library emptied by this draw is
            // rebuilt for the next one.
            if (_library.Count <= 0)
            {
                // do this after successful draw so we don't cause fatigue
                GenerateLibraryCards();
            }

            return card;
        }

        /// <summary>
        /// Picks a candidate from the hand's discardable cards by priority without moving it.
        /// Returns null when no card is discardable or the priority is not one of the three handled
        /// values.
        /// </summary>
        public Card GetCardToDiscard(TargetPriority priority = TargetPriority.LastToFirst)
        {
            Card card = null;
            var cardsInHand = _hand.GetDiscardableCards();
            if (cardsInHand.Count > 0)
            {
                switch (priority)
                {
                    case TargetPriority.LastToFirst:
                        card = cardsInHand[cardsInHand.Count - 1];
                        break;
                    case TargetPriority.FirstToLast:
                        card = cardsInHand[0];
                        break;
                    case TargetPriority.Random:
                        card = cardsInHand[RandomEngine.Range(0, cardsInHand.Count)];
                        break;
                }
            }

            return card;
        }

        /// <summary>
        /// Makes the same choice as GetCardToDiscard, then adds the chosen card to the end of the
        /// graveyard; a null result means nothing was discarded.
        /// </summary>
        public Card DiscardCard(TargetPriority priority = TargetPriority.LastToFirst)
        {
            Card card = null;
            var cardsInHand = _hand.GetDiscardableCards();
            if (cardsInHand.Count > 0)
            {
                switch (priority)
                {
                    case TargetPriority.LastToFirst:
                        card = cardsInHand[cardsInHand.Count - 1];
                        break;
                    case TargetPriority.FirstToLast:
                        card = cardsInHand[0];
                        break;
                    case TargetPriority.Random:
                        card = cardsInHand[RandomEngine.Range(0, cardsInHand.Count)];
                        break;
                }
            }

            if (card != null)
            {
                _graveyard.AddCard(card, StackPosition.Last);
            }

            return card;
        }

        public void ShuffleLibrary()
        {
            _library.Shuffle();
        }

        public void GainLife(int amount)
        {
            // The log entry is written before the planeswalker applies the gain, so it records the
            // requested amount.
            CombatLog.Instance.LogGainLife(this, amount);
            _planeswalker.GainLife(amount);
        }

        /// <summary>
        /// Unlike UpkeepStep, this adds to the current count and then re-syncs popups. For example,
        /// 2 swaps left plus 1 gives 3 swaps and 2 popups.
        /// </summary>
        public void GainSwaps(int amount)
        {
            _swapsRemaining += amount;
            m_iSwapsPopupRemaining = _swapsRemaining - 1;
        }

        /// <summary>
        /// Searches the hand, the library, battlefield creatures and then battlefield supports, and
        /// returns the first match. Cards in the graveyard, exile, sideboard and other zones are
        /// not searched and give null.
        /// </summary>
        public Card FindCard(string id)
        {
            Card card;
            if (Hand.TryFindCard(id, out card))
            {
                return card;
            }

            if (Library.TryFindCard(id, out card))
            {
                return card;
            }

            if (Battlefield.Creatures.TryFindCard(id, out card))
            {
                return card;
            }

            if (Battlefield.Supports.TryFindCard(id, out card))
            {
                return card;
            }

            return null;
        }

        /// <summary>
        /// Uses the same search order as FindCard, keyed on card.Id. Both battlefield lists report
        /// Battlefield, and any card outside these four places reports None.
        /// </summary>
        public LocationType GetCardLocation(Card card)
        {
            Card dummyCard;
            if (this.Hand.TryFindCard(card.Id, out dummyCard))
            {
                return LocationType.Hand;
            }

            if (this.Library.TryFindCard(card.Id, out dummyCard))
            {
                return LocationType.Library;
            }

            if (this.Battlefield.Creatures.TryFindCard(card.Id, out dummyCard))
            {
                return LocationType.Battlefield;
            }

            if (this.Battlefield.Supports.TryFindCard(card.Id, out dummyCard))
            {
                return LocationType.Battlefield;
            }
            else
            {
                return LocationType.None;
            }

        }

        public bool IsCardInBattlefield(Card card)
        {
            Card dummyCard;

            if (this.Battlefield.Creatures.TryFindCard(card.Id, out dummyCard))
            {
                return true;
            }

            if (this.Battlefield.Supports.TryFindCard(card.Id, out dummyCard))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Try-pattern wrapper over FindCard, with the same search scope.
        /// </summary>
        public bool TryFindCard(string id, out Card card)
        {
            card = FindCard(id);
            return null != card;
        }


        /// <summary>
        /// Generates the cards for the library by reading from the deck and the planeswalker data
        /// which combined specify the number of copies each player receives, depending whether or not 
        /// if it's a human or AI.  Cards are shuffled before being placed into the Library unless a special rule prevents it
        /// </summary>
        public void GenerateLibraryCards(bool init = false)
        {
            // A missing controller, planeswalker or deck only logs which of the three are present
            // and leaves the library untouched.
            if (_controller == null || _planeswalker == null || _deck == null)
            {
                Debug.LogWarningFormat(
                    "[Player] Couldn't generate cards in the library because a necessary element was null\n" +
                    "Controller: {0} | Planeswalker: {1} | Deck: {2}"
                    , _controller != null, _planeswalker != null, _deck != null);
                return;
            }

            EncounterSpecialRuleData SpecialCannotReplenish = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.CannotReplenishLibrary);

            // With init true this check never returns, so the first build always happens. Outside
            // init, the method stops when replenishing is off, or when a CannotReplenishLibrary
            // rule names this side (Opponent for the AI, Player for the user).
            if (!_canReplenish && !init || (!init && SpecialCannotReplenish != null && !_isUser && SpecialCannotReplenish.Opponent) || (!init && SpecialCannotReplenish != null && SpecialCannotReplenish.Player && _isUser))
            {
                return;
            }

            // A new list is made on each run, so BaseDeck reflects only the latest build.
            _baseDeck = new List<Card>();

            var deck = _deck.Cards;
            EncounterSpecialRuleData specialData = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.StaticDeck);
            // For the user only, a StaticDeck rule replaces the deck's card list with the rule's
            // card ids.
            if(specialData != null && _isUser)
            {
                deck = specialData.CardIds;
            }

            int playerCreatureCopies = 1;
            int playerSupportCopies = 1;
            int playerSpellCopies = 1;
            EncounterSpecialRuleData SpecialCopyData = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.LimitCardCopies);
            // Copy counts come from the LimitCardCopies rule when it names this side, and any
            // non-positive value falls back to Constants.kCardCopies. Otherwise they come from the
            // planeswalker, so the starting values of 1 are always overwritten.
            if (SpecialCopyData != null && (!_isUser && SpecialCopyData.Opponent) || (SpecialCopyData != null && SpecialCopyData.Player && _isUser))
            {
                if (_isUser)
                {
                    playerCreatureCopies = SpecialCopyData.PlayerCardCopies.Creatures > 0 ? SpecialCopyData.PlayerCardCopies.Creatures : Constants.kCardCopies;
                    playerSupportCopies = SpecialCopyData.PlayerCardCopies.Supports > 0 ? SpecialCopyData.PlayerCardCopies.Supports : Constants.kCardCopies;
                    playerSpellCopies = SpecialCopyData.PlayerCardCopies.Spells > 0 ? SpecialCopyData.PlayerCardCopies.Spells : Constants.kCardCopies;
                }
                else
                {
                    playerCreatureCopies = SpecialCopyData.OpponentCardCopies.Creatures > 0 ? SpecialCopyData.OpponentCardCopies.Creatures : Constants.kCardCopies;
                    playerSupportCopies = SpecialCopyData.OpponentCardCopies.Supports > 0 ? SpecialCopyData.OpponentCardCopies.Supports : Constants.kCardCopies;
                    playerSpellCopies = SpecialCopyData.OpponentCardCopies.Spells > 0 ? SpecialCopyData.OpponentCardCopies.Spells : Constants.kCardCopies;
                }
            }
            else 
            {
                playerCreatureCopies = _planeswalker.CreatureCardCopies;
                playerSupportCopies = _planeswalker.SupportCardCopies;
                playerSpellCopies = _planeswalker.SpellCardCopies;
            }

            List<Card> cards = new List<Card>();

            // Pass i runs while any category still needs copies, and each card is skipped once i
            // reaches its category's limit. For example, with creatures 3, supports 1 and spells 2
            // there are three passes: every card on pass 0, creatures and spells on pass 1, and
            // creatures only on pass 2. A card of any other category is never skipped, so it gets
            // one instance per pass.
            for (int i = 0; i < playerCreatureCopies || i < playerSupportCopies || i < playerSpellCopies; ++i)
            {
                for (int j = 0; j < deck.Count; ++j)
                {

                    CardCategory currCat = SingletonBehaviour<CardFactory>.Instance.GetCardCategory(deck[j]);

                    if ((currCat == CardCategory.Creature && i >= playerCreatureCopies)  || 
                        (currCat == CardCategory.Support && i >= playerSupportCopies) || 
                        (currCat == CardCategory.Spell && i >=  playerSpellCopies) )
                    {
                        continue;
                    }

                    // When CreateCard returns null the entry is skipped, so an id the factory
                    // cannot build just leaves the library smaller.
                    Card card = SingletonBehaviour<CardFactory>.Instance.CreateCard(deck[j]);

                    if (null != card)
                    {
                        // set player as owner and add to library pile
                        card.Owner = _controller;

                        card.transform.localPosition = Vector3.zero;
                        card.transform.localRotation = Quaternion.identity;

                        cards.Add(card);

                        // Only the first pass feeds BaseDeck, so it holds one instance per deck
                        // entry that was created.
                        if (i == 0)
                        {
                            _baseDeck.Add(card);
                        }

                        // A double-sided card gets its transformed partner created from
                        // TransformId. The two cards reference each other through SourceCard, and
                        // the partner goes to the Sideboard rather than the library.
                        DoubleSidedBase doubleBase = card.GetComponent<DoubleSidedBase>();
                        if (null != doubleBase)
                        {
                            var extraCard = SingletonBehaviour<CardFactory>.Instance.CreateCard(card.Data.TransformId);
                            if (null != extraCard)
                            {
                                // set player as owner and add to library pile
                                extraCard.Owner = _controller;

                                extraCard.transform.localPosition = Vector3.zero;
                                extraCard.transform.localRotation = Quaternion.identity;

                                doubleBase.SourceCard = extraCard;

                                extraCard.GetComponent<DoubleSidedBase>().SourceCard = card;

                                Sideboard.AddCard(extraCard, StackPosition.Last);
                            }
                        }


                    }
                }
            }

            EncounterSpecialRuleData SpecialCannotShuffle = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.CannotShuffleDeck);
            // Shuffling is skipped only when a CannotShuffleDeck rule names this side; with no
            // rule, or a rule for the other side, the cards are shuffled.
            if (SpecialCannotShuffle == null || (!_isUser && !SpecialCannotShuffle.Opponent) || (!SpecialCannotShuffle.Player && _isUser))
            {
                RandomEngine.Shuffle(cards);
            }

            // The new cards are appended to the end of the library.
            for(int i = 0; i < cards.Count; i++)
            {
                _library.AddCard(cards[i], StackPosition.Last);
            }
        }

		#endregion

		#region Backing Data

		private bool _initialized;

        private static AutoNumber _idGenerator = new AutoNumber(0);
        private string _id;
        private string _name;
        private string _username;

        private bool _locked;

        private Phase _phase;

        private int _swapsRemaining;
        private int m_iSwapsPopupRemaining;

        private int _landsRemaining;

        private Library _library;
        private Hand _hand;
        private Graveyard _graveyard;
        private Battlefield _battlefield;
        private Backboard _backboard;
        private Exile _exile;
        private Sideboard _sideboard;
        private Staging _staging;
        private OutOfGame _outOfGame;
        private Swap _swap;


        private Mana _mana;
        private Planeswalker _planeswalker;
	    /// <summary>
	    /// The definition's deck, read again on every library rebuild.
	    /// </summary>
	    private Deck _deck;
        private PlayerController _controller;
        private bool _isUser;
        /// <summary>
        /// Starts true, so refills are allowed until CanReplenishDeck is set to false.
        /// </summary>
        private bool _canReplenish = true;

        private List<Card> _baseDeck;

		#endregion
    }
}
