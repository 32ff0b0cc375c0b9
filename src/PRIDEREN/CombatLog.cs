/*
 * Records a two-player match in two forms: formatted text pushed to LogCallback subscribers, and a
 * list of BattleLogTurn objects whose BattleLogPhase objects collect BattleLogEntry items.
 * LogStartGame must run first, because it creates the per-player GameStats, turn 1 and an Idle
 * phase, and many other methods dereference _currentPhase or index the stats dictionary without a
 * guard. LogNextTurn and LogStartPhase move the turn and phase cursors, and each new entry is
 * appended to the current phase. When the newest entry in that phase already describes the same
 * event, the method increments its Stack instead of appending, so runs of identical events
 * collapse into one entry. Combat entries are filled in place between LogStartCombat and
 * LogEndCombat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Service;
using PRIDEREN.Controller;

namespace PRIDEREN
{
    public class CombatLog : MonoBehaviour
    {
        /// <summary>
        /// Subscribers receive only the plain text lines; the structured entries are read back
        /// through GetTurn and LastEntry instead.
        /// </summary>
        public delegate void CombatLogCallback ( string message );
        /// <summary>
        /// Public multicast field; DispatchCombatLogCallback checks it for null, so logging works
        /// with no subscribers.
        /// </summary>
        public CombatLogCallback LogCallback;
        
        /// <summary>
        /// Set by the first instance to run Awake; later instances destroy their GameObject and
        /// leave this pointing at the first.
        /// </summary>
        public static CombatLog Instance = null;
        /// <summary>
        /// Null until LogStartGame and then keyed by exactly the two players passed there, so
        /// indexing with any other Player throws KeyNotFoundException. Some methods check it for
        /// null first, others index it directly.
        /// </summary>
        private Dictionary<Player, GameStats> _currentGameStatByPlayer;
        
        /// <summary>
        /// Reset to 0 by LogStartGame and incremented once per LogNextTurn; after the first
        /// LogNextTurn it equals the Turn number of the current turn.
        /// </summary>
        private int _turnsCount;

        /// <summary>
        /// Assigned only in LogStartGame, to the first player.
        /// </summary>
        private Player _currentPlayer;
       
        // Data structure
        private List<BattleLogTurn> _battleLog = new List<BattleLogTurn>();
        /// <summary>
        /// Cursors into _battleLog: the turn, phase and combat entry that new log calls write into.
        /// </summary>
        private BattleLogTurn _currentTurn;
        /// <summary>
        /// Replaced by LogStartPhase; LastEntry and every entry-adding method read it, so it must
        /// not be null when they run.
        /// </summary>
        private BattleLogPhase _currentPhase;
        /// <summary>
        /// Non-null only between LogStartCombat and LogEndCombat; both LogCombatDamage overloads
        /// write into it.
        /// </summary>
        private BattleLogEntry _currentCombat;

        /// <summary>
        /// Unity creates MonoBehaviours itself, so no setup happens here; state comes from field
        /// initializers and LogStartGame.
        /// </summary>
        public CombatLog()
        {
        }

        /// <summary>
        /// Exposes the live dictionary, so callers see counts change as logging continues; null
        /// before LogStartGame.
        /// </summary>
        public Dictionary<Player, GameStats> CurrentGameStatByPlayer
        {
            get { return _currentGameStatByPlayer; }
        }

        public int TurnsCount
        {
            get
            {
                return _turnsCount;
            }
        }

        /// <summary>
        /// Rounds are pairs of turns rounded up: 5 turns gives 5/2 + 5%2 = 2 + 1 = 3 rounds, and 4
        /// turns gives 2 + 0 = 2.
        /// </summary>
        public int RoundsCount
        {
            get
            {
                return _turnsCount / 2 + _turnsCount % 2;
            }
        }

        public Player CurrentPlayer
        {
            get
            {
                return _currentPlayer;
            }
        }

        /// <summary>
        /// Looks only at the current phase, so stacking merges events within one phase and never
        /// across phases; throws if no phase has been started yet.
        /// </summary>
        public BattleLogEntry LastEntry
        {
            get { return _currentPhase.Entries.Count > 0 ? _currentPhase.Entries[_currentPhase.Entries.Count - 1] : null; }
        }

        /// <summary>
        /// The first Awake claims Instance, and any later copy destroys its entire GameObject, not
        /// just this component.
        /// </summary>
        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }

        /// <summary>
        /// Free-form text goes only to subscribers; no BattleLogEntry is created.
        /// </summary>
        public void Log( string message )
        {
            DispatchCombatLogCallback(message);
        }

        /// <summary>
        /// Resets the turn counter, builds fresh stats for both players, opens turn 1 for player1
        /// and starts an Idle phase, so later calls have a turn and phase to write into.
        /// </summary>
        public void LogStartGame  ( Player player1, Player player2 )
        {
            _currentPlayer = player1;

            string text = string.Format( "{0} versus {1}", GetPlayerString( player1 ), GetPlayerString( player2 ) );

            _turnsCount = 0;
            // The opening line is dispatched before the stats dictionary is replaced, so a
            // subscriber reading CurrentGameStatByPlayer during this callback still sees the
            // previous value.
            DispatchCombatLogCallback(text);

            _currentGameStatByPlayer = new Dictionary<Player, GameStats>();
            _currentGameStatByPlayer[player1] = CreateAndInitGameStats();
            _currentGameStatByPlayer[player2] = CreateAndInitGameStats();

            // Turn 1 is created here; LogNextTurn skips creating a turn while _turnsCount is still
            // 0, so its first call reuses this one.
            _currentTurn = new BattleLogTurn();
            _currentTurn.Player = player1;
            _currentTurn.Turn = _turnsCount + 1;
            _currentTurn.PlaneswalkerHealth = player1.Health;
            // _battleLog is not cleared here, so a second game on the same component appends its
            // turns after the first game's.
            _battleLog.Add(_currentTurn);

            LogStartPhase(Phase.Idle);
        }

        /// <summary>
        /// Create a block of start of game stats with default value set to 0.
        /// </summary>
        /// <returns>The and init game stats.</returns>
        GameStats CreateAndInitGameStats()
        {
            // Each call builds new dictionaries, so the two players' counters never share a
            // collection.
            return new GameStats
            {
                Progress = new Dictionary<string, bool>()
                , XEvergreen = new Dictionary<EvergreenType, int>()
                , XSubTypeCast = new Dictionary<CardSubType, int>()
                , XSpellCast = 0
                , DamagesHealed = 0
                , DamagesTaken = 0
                , DamagesTakenCreature= 0
                , ExtraSwap = 0
                , ManaGain = 0
                , XCreatureCast = 0
                , XCreatureDead = 0
                , XCreatureKilled = 0
                , XEnergizedGems = 0
                , XHpRemaining = 0
                , XRound = 0
                , XSupportCast = 0
                , XCardsCycled = 0
                , XSupportSubtypeCast = new Dictionary<CardSubType, int> ()
            };
        }

        /// <summary>
        /// Called when starting a phase.
        /// </summary>
        /// <param name="phase">Phase.</param>
        public void LogStartPhase(Phase phase)
        {
            // The new phase is appended to the current turn and receives all later entries until
            // the next LogStartPhase.
            BattleLogPhase logPhase = new BattleLogPhase{ Phase = phase};
            _currentTurn.Phases.Add(logPhase);
            _currentPhase = logPhase;
        }

        /// <summary>
        /// turnIndex is zero-based, so the turn whose Turn is 1 sits at index 0; out-of-range
        /// indices return null instead of throwing.
        /// </summary>
        public BattleLogTurn GetTurn(int turnIndex)
        {
            if(turnIndex < 0 || turnIndex >= _battleLog.Count)
            {
                return null;
            }
            return _battleLog[turnIndex];
        }

        /// <summary>
        /// Logs the draw card.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="card">Card.</param>
        public void LogDrawCard ( Player player, Card card )
        {
            // A null card is ignored entirely: no text, no stat and no entry.
            if(null == card)
            {
                return;
            }

            string text = string.Empty;
            // Only draws by the player returned from GetHumanPlayer show the card title; other
            // draws are reported without naming the card.
            if (player == GameController.Instance.GetHumanPlayer().Player)
            {
                text = string.Format( "{0} draw's {1}", GetPlayerString( player ), card.Data.Title );
            }
            else
            {
                //Player is an Ai
                text = string.Format( "{0} draw's a card", GetPlayerString( player ));
            }

            // The stat is skipped when LogStartGame has not run; the text below is still
            // dispatched.
            if(_currentGameStatByPlayer != null)
            {
                _currentGameStatByPlayer[player].FetchedCards ++;
            }

            DispatchCombatLogCallback(text);

            BattleLogEntry lastEntry = LastEntry;
            // Draws merge into the previous CardDrawn entry of the same player when the StaticID
            // matches, or, for the AI player, whatever the card is. Three different AI draws in a
            // row therefore give one entry whose Stack is incremented twice and whose SourceCard
            // stays the first card.
            if(null != lastEntry && BattleLogEntryType.CardDrawn == lastEntry.EntryType
                && (lastEntry.SourceCard.StaticID == card.StaticID || player == GameController.Instance.GetAIPlayer().Player)
                && lastEntry.SourcePlayer == player)
            {
                lastEntry.Stack++;
            }
            else
            {
                _currentPhase.Entries.Add(new BattleLogEntry{ SourceCard = card, SourcePlayer = player, EntryType = BattleLogEntryType.CardDrawn });
            }
            
        }

        /// <summary>
        /// Logs the transform creature.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="fromCard">From card.</param>
        /// <param name="toCard">To card.</param>
        public void LogTransformCreature( Player player, Card fromCard, Card toCard )
        {
            // Only emits text, and only after LogStartGame; no stat or entry is recorded for a
            // transform.
            if(_currentGameStatByPlayer != null)
            {
                string text = string.Format( "{0} transforms into {1}", fromCard.Data.Title, toCard.Data.Title );
                DispatchCombatLogCallback(text);
            }
        }

        /// <summary>
        /// Energies the gems.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="count">Count.</param>
        public void EnergizeGems ( Player player, int count )
        {
            // Adds count rather than 1; nothing happens before LogStartGame.
            if(_currentGameStatByPlayer != null)
            {
                _currentGameStatByPlayer[player].XEnergizedGems += count;
            }
        }

        /// <summary>
        /// Logs the cycle card.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="card">Card.</param>
        public void LogCycleCard ( Player player, Card card )
        {
            // Only a stat counter is updated; cycling creates no entry.
            if(_currentGameStatByPlayer != null)
            {
                _currentGameStatByPlayer[player].XCardsCycled ++;
            }
        }

        /// <summary>
        /// Logs the cast creature.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="card">Card.</param>
        public void LogCastCreature ( Player player, Card card )
        {
            // Cards without an owner and event cards are not logged at all.
            if(null == card.Owner)
            {
                return;
            }

            if(card.IsEventCard)
            {
                return;
            }

            // Text and stats need LogStartGame; the entry below is added even when this block is
            // skipped.
            if(_currentGameStatByPlayer != null)
            {
                string text = string.Format( "{0} summons {1}", GetPlayerString( player ), card.Data.Title );
                DispatchCombatLogCallback(text);

                _currentGameStatByPlayer[player].XCreatureCast++;

                // If the creature has a supported evergreen
                // Add it to the XEvergreen dictionnary in game stat.
                IEvergreenBase[] abilities = card.GetComponents<IEvergreenBase>();
                // Counts one per evergreen component, so a card with two components of the same
                // EvergreenType adds 2; a type seen for the first time is inserted with 1.
                foreach(IEvergreenBase ability in abilities )
                {
                    if(!_currentGameStatByPlayer[player].XEvergreen.ContainsKey(ability.EvergreenType))
                    {
                        _currentGameStatByPlayer[player].XEvergreen.Add(ability.EvergreenType, 1);
                    }
                    else 
                    {
                        _currentGameStatByPlayer[player].XEvergreen[ability.EvergreenType]++;
                    }
                }

                List<CardSubType> types = card.SubTypes;
                // Each subtype of the card is counted once per cast; the first cast of a subtype
                // inserts 1, and later casts increment it.
                foreach(CardSubType subtype in types)
                {
                    if(!_currentGameStatByPlayer[player].XSubTypeCast.ContainsKey(subtype))
                    {
                        _currentGameStatByPlayer[player].XSubTypeCast.Add(subtype, 1);
                    }
                    else
                    {
                        _currentGameStatByPlayer[player].XSubTypeCast[subtype]++;
                    }
                }


            }

            BattleLogEntry lastEntry = LastEntry;
            // Uses the same CardCast type as LogCastSpell and LogCastSupport, so back-to-back
            // casts of the same StaticID by the same player stack whichever of these methods
            // logged them.
            if(null != lastEntry && BattleLogEntryType.CardCast == lastEntry.EntryType && lastEntry.SourceCard.StaticID == card.StaticID && player == lastEntry.SourcePlayer)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourceCard = card, SourcePlayer = player, EntryType = BattleLogEntryType.CardCast });
        }

        /// <summary>
        /// Logs the summon card.
        /// </summary>
        /// <param name="pPlayer">P player.</param>
        /// <param name="pCard">P card.</param>
        public void LogSummonCard(Player pPlayer, Card pCard)
        {
            // Unlike LogCastCreature, this only records an entry: no text and no stats.
            if(null == pCard.Owner || pCard.IsEventCard)
            {
                return;
            }

            BattleLogEntry lastEntry = LastEntry;
            // CardSummon entries stack separately from CardCast entries, so a cast followed by a
            // summon of the same card gives two entries.
            if(null != lastEntry && BattleLogEntryType.CardSummon == lastEntry.EntryType && lastEntry.SourceCard.StaticID == pCard.StaticID && pPlayer == lastEntry.SourcePlayer)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourceCard = pCard, SourcePlayer = pPlayer, EntryType = BattleLogEntryType.CardSummon });
        }

        public void LogCastSpell ( Player player, Card card )
        {
            // Ownerless cards are ignored.
            if(null == card.Owner)
            {
                return;
            }

            // Event card are casted by other ability.
            // We do not want the player to see the event itself
            // in the log.
            if(card.IsEventCard)
            {
                // This entry bypasses the stacking check, so each event cast gets its own entry,
                // and no text or stats are recorded for it.
                _currentPhase.Entries.Add(new BattleLogEntry{ SourceCard = card,
                                                              SourcePlayer = player, 
                                                              EntryType = BattleLogEntryType.CardCastByEvent});
                return;
            }

            // Log event
            string text = string.Format( "{0} casts {1}", GetPlayerString( player ), card.Data.Title );

            DispatchCombatLogCallback(text);

            // Indexes the stats directly, so LogStartGame must have run and player must be one of
            // its two players.
            _currentGameStatByPlayer[player].XSpellCast++;

            // If the spell as a supported evergreen
            // Add it to the XEvergreen dictionnary in game stat.
            IEvergreenBase[] abilities = card.GetComponents<IEvergreenBase>();
            foreach(IEvergreenBase ability in abilities )
            {
                if(!_currentGameStatByPlayer[player].XEvergreen.ContainsKey(ability.EvergreenType))
                {
                    _currentGameStatByPlayer[player].XEvergreen.Add(ability.EvergreenType, 1);
                }
                else 
                {
                    _currentGameStatByPlayer[player].XEvergreen[ability.EvergreenType]++;
                }
            }

            // Combat Log.
            // For now we need to check if we do not have the same card already in the log.
            // In that case we need to put the log in the same entry. WE DO NOT DISPLAY SAME CARD
            // 3V3V3 TIMES.
            BattleLogEntry lastEntry = LastEntry;
            if(null != lastEntry && BattleLogEntryType.CardCast == lastEntry.EntryType && lastEntry.SourceCard.StaticID == card.StaticID && player == lastEntry.SourcePlayer)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourceCard = card, SourcePlayer = player, EntryType = BattleLogEntryType.CardCast });
            
        }

        public void LogCastSupport ( Player player, Card card )
        {
            if(null == card.Owner)
            {
                return;
            }

            if(card.IsEventCard)
            {
                return;
            }

            // Text is dispatched for every owned, non-event support before any stat is touched.
            string text = string.Format( "{0} casts {1}", GetPlayerString( player ), card.Data.Title );
            DispatchCombatLogCallback(text);

            // This prevent double card cast record for transform
            if(CardTransformType.DoubleSidedBack != card.Data.TransformType && !card.IsEventCard)
            {
                _currentGameStatByPlayer[player].XSupportCast++;
            }

            // If the spell as a supported evergreen
            // Add it to the XEvergreen dictionnary in game stat.
            IEvergreenBase[] abilities = card.GetComponents<IEvergreenBase>();
            foreach(IEvergreenBase ability in abilities )
            {
                if(!_currentGameStatByPlayer[player].XEvergreen.ContainsKey(ability.EvergreenType))
                {
                    _currentGameStatByPlayer[player].XEvergreen.Add(ability.EvergreenType, 1);
                }
                else 
                {
                    _currentGameStatByPlayer[player].XEvergreen[ability.EvergreenType]++;
                }
            }

            // Each subtype feeds two counters: XSubTypeCast, which LogCastCreature also updates,
            // and XSupportSubtypeCast, which only this method updates.
            List<CardSubType> types = card.SubTypes;
            foreach(CardSubType subtype in types)
            {
                // XSubtype
                if(!_currentGameStatByPlayer[player].XSubTypeCast.ContainsKey(subtype))
                {
                    _currentGameStatByPlayer[player].XSubTypeCast.Add(subtype, 1);
                }
                else
                {
                    _currentGameStatByPlayer[player].XSubTypeCast[subtype]++;
                }

                // X Support SubType
                if(!_currentGameStatByPlayer[player].XSupportSubtypeCast.ContainsKey(subtype))
                {
                    _currentGameStatByPlayer[player].XSupportSubtypeCast.Add(subtype, 1);
                }
                else
                {
                    _currentGameStatByPlayer[player].XSupportSubtypeCast[subtype]++;
                }
            }

            // Combat Log.
            // For now we need to check if we do not have the same card already in the log.
            // In that case we need to put the log in the same entry. WE DO NOT DISPLAY SAME CARD
            // 3V3V3 TIMES.
            BattleLogEntry lastEntry = LastEntry;
            if(null != lastEntry && BattleLogEntryType.CardCast == lastEntry.EntryType && lastEntry.SourceCard.StaticID == card.StaticID && player == lastEntry.SourcePlayer)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourceCard = card, SourcePlayer = player, EntryType = BattleLogEntryType.CardCast });
        }

        /// <summary>
        /// Token spawns record only an entry, with no text or stats, and event cards are not
        /// filtered out here.
        /// </summary>
        public void LogSpawnToken ( Player player, Card card )
        {
            if(null == card.Owner)
            {
                return;
            }

            BattleLogEntry lastEntry = LastEntry;
            // Consecutive spawns of the same token StaticID by the same player stack into one
            // SpawnToken entry.
            if(null != lastEntry && BattleLogEntryType.SpawnToken == lastEntry.EntryType && lastEntry.SourceCard.StaticID == card.StaticID && player == lastEntry.SourcePlayer)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourceCard = card, SourcePlayer = player, EntryType = BattleLogEntryType.SpawnToken });
        }

        /// <summary>
        /// Abilities are identified only by player and index, with no card, so two uses of ability
        /// index 2 by the same player in a row stack.
        /// </summary>
        public void LogCastAbility ( Player player, int ability )
        {
            BattleLogEntry lastEntry = LastEntry;
            if(null != lastEntry && BattleLogEntryType.AbilityUse == lastEntry.EntryType
                 && lastEntry.SourcePlayer == player 
              && lastEntry.AbilityIndex == ability)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourcePlayer = player
                                                             , EntryType = BattleLogEntryType.AbilityUse
                                                             , AbilityIndex = ability});
        }

        /// <summary>
        /// Adds the DamageInstance's FinalAmount to the player's stats; no text or entry is
        /// produced.
        /// </summary>
        public void LogTakeDamage ( Player player, DamageInstance damage )
        {
            _currentGameStatByPlayer[player].DamagesTaken += damage.FinalAmount;
        }

        /// <summary>
        /// A life gain feeds the text, the stats, the current turn's health snapshot and a
        /// LifeGained entry.
        /// </summary>
        public void LogGainLife ( Player player, int amount )
        {
            // Log event
            string text = string.Format( "{0} gains {1} life", GetPlayerString( player ), amount );

            DispatchCombatLogCallback(text);

            _currentGameStatByPlayer[player].DamagesHealed += amount;

            // The turn's PlaneswalkerHealth only tracks the player whose turn it is; healing the
            // other player leaves the snapshot untouched.
            if(_currentTurn.Player == player)
                _currentTurn.PlaneswalkerHealth = player.Health;

            // Combat Log.
            // For now we need to check if we do not have the same card already in the log.
            // In that case we need to put the log in the same entry. WE DO NOT DISPLAY SAME CARD
            // 3V3V3 TIMES.
            BattleLogEntry lastEntry = LastEntry;
            // Stacks only when the same player gains the same amount: gaining 2 and then 2
            // increments one entry's Stack, while 2 then 3 gives two entries.
            if(null != lastEntry && BattleLogEntryType.LifeGained == lastEntry.EntryType
                && lastEntry.TargetPlayer == player 
                && lastEntry.TargetHealed == amount)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ TargetPlayer = player, EntryType = BattleLogEntryType.LifeGained, TargetHealed = amount });
        }

        /// <summary>
        /// Logs the deal ability damage.
        /// Player to player case.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="target">Target.</param>
        /// <param name="damage">Damage.</param>
        public void LogDealAbilityDamage (Player source, Player target, int damage)
        {
            // The four overloads cover player or card sources and targets. This one stacks when
            // the previous DealDamage entry came from the same player to the same player for the
            // same amount.
            BattleLogEntry lastEntry = LastEntry;
            if( null != lastEntry && BattleLogEntryType.DealDamage == lastEntry.EntryType 
                && null != lastEntry.SourcePlayer && lastEntry.SourcePlayer == source
                && lastEntry.TargetPlayer == target
                && lastEntry.TargetDamage == damage)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourcePlayer = source
                                                            , TargetPlayer = target
                                                            , EntryType = BattleLogEntryType.DealDamage
                                                            , TargetDamage = damage });
        }

        /// <summary>
        /// Logs the deal ability damage. 
        /// Card to player case.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="target">Target.</param>
        /// <param name="damage">Damage.</param>
        public void LogDealAbilityDamage (Card source, Player target, int damage)
        {
            // Cards match by StaticID, so two copies of one card hitting the same player for the
            // same amount in a row stack together.
            BattleLogEntry lastEntry = LastEntry;
            if( null != lastEntry && BattleLogEntryType.DealDamage == lastEntry.EntryType 
                && null != lastEntry.SourceCard 
                && lastEntry.SourceCard.StaticID == source.StaticID
                && null != lastEntry.TargetPlayer 
                && lastEntry.TargetPlayer == target
                && lastEntry.TargetDamage == damage)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourceCard = source
                    , TargetPlayer = target
                    , EntryType = BattleLogEntryType.DealDamage
                    , TargetDamage = damage });
        }

        /// <summary>
        /// Logs the deal ability damage.
        /// Player to card case.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="target">Target.</param>
        /// <param name="damage">Damage.</param>
        public void LogDealAbilityDamage (Player source, Card target, int damage)
        {
            // The target card matches by StaticID, and the SourcePlayer null check keeps
            // card-sourced entries from matching.
            BattleLogEntry lastEntry = LastEntry;
            if( null != lastEntry && BattleLogEntryType.DealDamage == lastEntry.EntryType 
                && null != lastEntry.TargetCard
                && lastEntry.TargetCard.StaticID == target.StaticID 
                && null != lastEntry.SourcePlayer
                && lastEntry.SourcePlayer == source
                && lastEntry.TargetDamage == damage)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourcePlayer = source
                    , TargetCard = target
                    , EntryType = BattleLogEntryType.DealDamage
                    , TargetDamage = damage });
        }

        /// <summary>
        /// Logs the deal ability damage.
        /// Card to card case.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="target">Target.</param>
        /// <param name="damage">Damage.</param>
        public void LogDealAbilityDamage (Card source, Card target, int damage)
        {
            // Both sides match by StaticID: two copies of one card each dealing 1 to copies of one
            // target card give one entry with Stack incremented once.
            BattleLogEntry lastEntry = LastEntry;
            if( null != lastEntry && BattleLogEntryType.DealDamage == lastEntry.EntryType 
                && null != lastEntry.TargetCard 
                && lastEntry.TargetCard.StaticID == target.StaticID
                && null != lastEntry.SourceCard 
                && lastEntry.SourceCard.StaticID == source.StaticID
                && lastEntry.TargetDamage == damage)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourceCard = source
                    , TargetCard = target
                    , EntryType = BattleLogEntryType.DealDamage
                    , TargetDamage = damage });
        }

        /// <summary>
        /// Credits the damage to the owner of the damaged creature's card, for stats only.
        /// </summary>
        public void LogTakeDamage ( Creature creature, int damage, Creature attacker )
        {
            _currentGameStatByPlayer[creature.Card.Owner.Player].DamagesTakenCreature += damage;
        }

        /// <summary>
        /// Logs the start combat.
        /// </summary>
        public void LogStartCombat ()
        {
            // Combat entries never stack; each combat gets its own entry, held in _currentCombat
            // so later LogCombatDamage calls fill it in.
            _currentCombat = new BattleLogEntry { EntryType = BattleLogEntryType.Combat };
            _currentPhase.Entries.Add(_currentCombat);
        }

        /// <summary>
        /// Requires LogStartCombat first, since it writes into _currentCombat; a null attacker is
        /// ignored.
        /// </summary>
        public void LogCombatDamage (Creature attacker, Player target, int damage)
        {
            if (null != attacker)
            {
                _currentCombat.SourceCard = attacker.Card;
                _currentCombat.TargetPlayer = target;
                // Damage accumulates across calls, while power, toughness and health are
                // overwritten with the latest values: calls dealing 2 and then 3 add 5 to
                // TargetDamage.
                _currentCombat.TargetDamage += damage;
                _currentCombat.AttackerPower = attacker.CurrentPower;
                _currentCombat.AttackerToughness = attacker.CurrentToughness;
                // Records the target's Health at the moment of this call.
                _currentCombat.AttackedPlaneswalkerHealth = target.Health;

                // Unblockable wins over Trample; if neither is active, any AttackerEvergreen
                // already on the entry is kept.
                if (attacker.IsUnblockableActive)
                {
                    _currentCombat.AttackerEvergreen = EvergreenType.Unblockable;
                }
                else if (attacker.IsTrampleActive)
                {
                    _currentCombat.AttackerEvergreen = EvergreenType.Trample;
                }
            }
        }

        /// <summary>
        /// Like the player overload, this needs an open combat entry; attacker and blocker are
        /// dereferenced without a null check.
        /// </summary>
        public void LogCombatDamage (Creature attacker, Creature blocker, int attackerDamage, int blockerDamage)
        {
            _currentCombat.SourceCard = attacker.Card;
            _currentCombat.TargetCard = blocker.Card;
            // Attacker and blocker damage are summed over calls; power and toughness keep only the
            // latest values.
            _currentCombat.AttackerDamage += attackerDamage;
            _currentCombat.AttackerPower = attacker.CurrentPower;
            _currentCombat.AttackerToughness = attacker.CurrentToughness;

            // Trample takes precedence over Berserker when both are active.
            if (attacker.IsTrampleActive)
            {
                _currentCombat.AttackerEvergreen = EvergreenType.Trample;
            }
            else if (attacker.IsBerserkerActive)
            {
                _currentCombat.AttackerEvergreen = EvergreenType.Berserker;
            }

            _currentCombat.BlockerDamage += blockerDamage;
            _currentCombat.BlockerPower = blocker.CurrentPower;
            _currentCombat.BlockerToughness = blocker.CurrentToughness;

            // Defender is checked before Reach, so a blocker with both is recorded as Defender.
            if (blocker.IsDefenderActive)
            {
                _currentCombat.BlockerEvergreen = EvergreenType.Defender;
            }
            else if (blocker.IsReachActive)
            {
                _currentCombat.BlockerEvergreen = EvergreenType.Reach;
            }
            else if (blocker.IsReachActive)
            {
                _currentCombat.BlockerEvergreen = EvergreenType.Vigilance;
            }
        }

        /// <summary>
        /// Only drops the reference; the combat entry stays in its phase, and a LogCombatDamage
        /// call before the next LogStartCombat would dereference null.
        /// </summary>
        public void LogEndCombat()
        {
            _currentCombat = null;
        }

        /// <summary>
        /// Increments the source player's kill count only; no text or entry is produced.
        /// </summary>
        public void LogCreatureKilled ( Player targetPlayer, Creature targetCreature, Player sourcePlayer, Creature sourceCreature )
        {
            _currentGameStatByPlayer[sourcePlayer].XCreatureKilled ++;
        }

        /// <summary>
        /// Records a creature's death as text, a death stat for its controller, a kill stat for the
        /// killer and a CardDestroyed entry.
        /// </summary>
        public void LogCreatureDied ( Player pCreatureController, Creature pCreature
                                     , Player pPlayerDestroyer, Card pSourceCard = null )
        {
            // Combat Log
            string text = string.Format( "{0} died.", pCreature.Card.Data.Title );

            DispatchCombatLogCallback(text);

            // Game stats.
            _currentGameStatByPlayer[pCreatureController].XCreatureDead++;

            // Check who did it to increment kill stat.
            Player killer = pPlayerDestroyer;
            // When a source card is given, its controller counts as the killer instead of
            // pPlayerDestroyer.
            if(null != pSourceCard)
            {
                killer = pSourceCard.Controller.Player;
            }

            // If we are not the same player we increment kill count.
            if(killer != pCreatureController)
            {
                // Deaths caused by the creature's own controller do not count as kills; only
                // XCreatureDead rises then.
                _currentGameStatByPlayer[killer].XCreatureKilled ++;
            }
			
            BattleLogEntry lastEntry = LastEntry;
            // Stacks when the previous entry destroyed a card with the same StaticID, whoever the
            // killer was; the entry keeps the first killer.
            if(null != lastEntry && BattleLogEntryType.CardDestroyed == lastEntry.EntryType && lastEntry.TargetCard.StaticID == pCreature.Card.StaticID)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ TargetCard = pCreature.Card, EntryType = BattleLogEntryType.CardDestroyed, SourcePlayer = killer });
        }

        /// <summary>
        /// Mirrors LogCreatureDied for supports, using XSupportDead for the controller and
        /// XSupportDestroyed for the destroyer.
        /// </summary>
        public void LogSupportDestroyed ( Player pSupportController, Support pSupport , Player pPlayerDestroyer, Card pSourceCard = null )
        {
            // Combat Log
            string text = string.Format( "{0} was destroyed.", pSupport.Card.Data.Title );

            DispatchCombatLogCallback(text);

            // Game stats.
            _currentGameStatByPlayer[pSupportController].XSupportDead++;

            // Check who did it to increment kill stat.
            Player destroyer = pPlayerDestroyer;
            if(null != pSourceCard)
            {
                destroyer = pSourceCard.Controller.Player;
            }

            // If we are not the same player we increment kill count.
            if(destroyer != pSupportController)
            {
                // Only destroying another player's support counts toward XSupportDestroyed.
                _currentGameStatByPlayer[destroyer].XSupportDestroyed ++;
            }

            BattleLogEntry lastEntry = LastEntry;
            // Shares the CardDestroyed entry type and match rule with LogCreatureDied; this entry
            // is built without a SourcePlayer.
            if(null != lastEntry && BattleLogEntryType.CardDestroyed == lastEntry.EntryType && lastEntry.TargetCard.StaticID == pSupport.Card.StaticID)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ TargetCard = pSupport.Card, EntryType = BattleLogEntryType.CardDestroyed});
        }

        public void LogManaPlaneswalkerManaGain ( Player player, int quantity )
        {
            // Same lookup as LastEntry, written out inline.
            BattleLogEntry lastEntry = _currentPhase.Entries.Count > 0 ? _currentPhase.Entries[_currentPhase.Entries.Count-1] : null;
            // Shares the ManaGain entry with LogManaGain, so one entry can hold both colored gains
            // and planeswalker gain for the same player.
            if(null != lastEntry && BattleLogEntryType.ManaGain == lastEntry.EntryType && lastEntry.SourcePlayer == player)
            {
                // Amounts are summed rather than stacked: gains of 1 and then 2 leave
                // PlaneswalkerManaGain at 3 and Stack unchanged.
                lastEntry.PlaneswalkerManaGain += quantity;
            }
            else
            {
                BattleLogEntry newEntry = new BattleLogEntry{ SourcePlayer = player, EntryType = BattleLogEntryType.ManaGain} ;
                newEntry.PlaneswalkerManaGain = quantity;
                _currentPhase.Entries.Add(newEntry);
            }
            
        }

        public void LogManaGain ( Player player, int quantity, ManaColor color )
        {
            // Stats are indexed with no null check, so LogStartGame must have run.
            _currentGameStatByPlayer[player].ManaGain += quantity;

            BattleLogEntry lastEntry = LastEntry;
            if(null != lastEntry && BattleLogEntryType.ManaGain == lastEntry.EntryType && lastEntry.SourcePlayer == player)
            {
                // Merges per color: a color gained 1 then 2 ends at 3, and a different color
                // logged next gets its own key in the same entry.
                if(lastEntry.ManaGains.ContainsKey(color))
                {
                    lastEntry.ManaGains[color] += quantity;
                }
                else
                    lastEntry.ManaGains.Add(color, quantity);
            }
            else
            {
                BattleLogEntry newEntry = new BattleLogEntry{ SourcePlayer = player, EntryType = BattleLogEntryType.ManaGain} ;
                newEntry.ManaGains.Add(color, quantity);
                _currentPhase.Entries.Add(newEntry);
            }
        }

        /// <summary>
        /// Logs the move card.
        /// </summary>
        /// <param name="card">Card.</param>
        /// <param name="player">Player.</param>
        /// <param name="source">Source.</param>
        /// <param name="destination">Destination.</param>
        public void LogMoveCard ( Card card, Player player, LocationType source, LocationType destination )
        {
            if(_currentGameStatByPlayer != null)
            {
                // Any move out of the Library counts as a fetched card, the same counter
                // LogDrawCard increments.
                if(source == LocationType.Library)
                {
                    _currentGameStatByPlayer[player].FetchedCards ++;
                }
            }

            BattleLogEntry lastEntry = LastEntry;
            // Stacks only if the card StaticID, player, source and destination all match the
            // previous MoveCard entry.
            if(null != lastEntry 
                && BattleLogEntryType.MoveCard == lastEntry.EntryType 
                && lastEntry.SourceCard.StaticID == card.StaticID
                && lastEntry.SourcePlayer == player
                && lastEntry.SourceLocation == source
                && lastEntry.DestinationLocation == destination)
            {
                lastEntry.Stack ++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourceCard = card
                                                             , SourcePlayer = player
                                                             , SourceLocation = source
                                                             , DestinationLocation = destination
                                                             , EntryType = BattleLogEntryType.MoveCard});
        }

        public void LogTrigger ( Card card )
        {
            // Cards still in the AI player's hand are logged as null so the entry does not reveal
            // them.
            if(LocationType.Hand == card.Location && card.Controller == GameController.Instance.GetAIPlayer())
            {
                card = null;
            }

            BattleLogEntry lastEntry = LastEntry;
            // A null card never matches, so each hidden trigger gets its own entry; visible
            // triggers stack on a matching StaticID.
            if(null != lastEntry && BattleLogEntryType.CardTriggered == lastEntry.EntryType 
                && null != card
                && null != lastEntry.SourceCard 
                && lastEntry.SourceCard.StaticID == card.StaticID)
            {
                lastEntry.Stack ++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourceCard = card, EntryType = BattleLogEntryType.CardTriggered});
        }

        /// <summary>
        /// Logs the extra swap.
        /// </summary>
        /// <param name="player">Player.</param>
        public void LogExtraSwap ( Player player )
        {
            // Log event
            string text = string.Format( "{0} got a extra swap", player.Name );

            // The name is not passed through GetPlayerString, so this message carries no color
            // markup.
            DispatchCombatLogCallback(text);

            _currentGameStatByPlayer[player].ExtraSwap ++ ;

            BattleLogEntry lastEntry = LastEntry;
            // Consecutive extra swaps by the same player stack.
            if(null != lastEntry && lastEntry.EntryType == BattleLogEntryType.ExtraSwap && lastEntry.SourcePlayer == player)
            {
                lastEntry.Stack ++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourcePlayer = player, EntryType = BattleLogEntryType.ExtraSwap});
        }

        /// <summary>
        /// The first call after LogStartGame only logs text, because turn 1 already exists; later
        /// calls snapshot the outgoing player's health and open a new turn. For example, the first
        /// call prints "Starting turn : 0" and sets _turnsCount to 1; the second creates Turn 2,
        /// prints "Starting turn : 1" and sets it to 2.
        /// </summary>
        public void LogNextTurn(Player currentPlayer)
        {
            if(_turnsCount > 0)
            {
                _currentTurn.PlaneswalkerHealth = _currentTurn.Player.Health;
                _currentTurn = new BattleLogTurn();
                _currentTurn.Player = currentPlayer;
                _currentTurn.Turn = _turnsCount + 1;
                _currentTurn.PlaneswalkerHealth = currentPlayer.Health;
                // No phase is started here, so _currentPhase still points at the previous turn's
                // last phase until LogStartPhase is called, and entries logged in between land
                // there.
                _battleLog.Add(_currentTurn);
            }

            // Post-increment: the number printed is the count before this call, one less than the
            // new value.
            string text = string.Format( "Starting turn : {0}", _turnsCount++ );
            DispatchCombatLogCallback(text);
        }

        public void LogCardGainReinforcement ( Player pPlayer, Card pTargetCard )
        {
            BattleLogEntry lastEntry = LastEntry;
            // The target card is compared with == rather than by StaticID, so only the same card
            // object stacks, not another copy.
            if(null != lastEntry && BattleLogEntryType.CardGainReinforce == lastEntry.EntryType
                && lastEntry.TargetCard == pTargetCard
                && lastEntry.SourcePlayer == pPlayer)
            {
                lastEntry.Stack ++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourcePlayer = pPlayer, TargetCard = pTargetCard, EntryType = BattleLogEntryType.CardGainReinforce});
        }

        public void LogCardLoseReinforcement ( Player pPlayer, Card pTargetCard )
        {
            BattleLogEntry lastEntry = LastEntry;
            // Same rule as LogCardGainReinforcement but with its own entry type, so gains and
            // losses never stack together.
            if(null != lastEntry && BattleLogEntryType.CardLoseReinforce == lastEntry.EntryType
                && lastEntry.TargetCard == pTargetCard
                && lastEntry.SourcePlayer == pPlayer)
            {
                lastEntry.Stack ++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ SourcePlayer = pPlayer, TargetCard = pTargetCard, EntryType = BattleLogEntryType.CardLoseReinforce});
        }

        /// <summary>
        /// Logs the game over.
        /// </summary>
        /// <param name="pWinner">P winner.</param>
        public void LogGameOver ( Player pWinner )
        {
            // The winner is stored as TargetPlayer in a WinGame entry.
            BattleLogEntry lastEntry = LastEntry;
            if(null != lastEntry && BattleLogEntryType.WinGame == lastEntry.EntryType && lastEntry.SourcePlayer == pWinner)
            {
                lastEntry.Stack++;
            }
            else
                _currentPhase.Entries.Add(new BattleLogEntry{ TargetPlayer = pWinner, EntryType = BattleLogEntryType.WinGame});
        }

        /// <summary>
        /// The null check lets logging run with no subscribers.
        /// </summary>
        void DispatchCombatLogCallback(string message)
        {
            if (LogCallback != null)
            {
                LogCallback(message);
            }
        }

        /// <summary>
        /// Wraps the name in a TextMeshPro rich-text color tag, always green: a player named P1
        /// becomes &lt;color=green&gt;P1&lt;/color&gt;.
        /// </summary>
        private String GetPlayerString ( Player player )
        {
            return string.Format( "<color={1}>{0}</color>", player.Name, "green" );
        }
    }
}
