/*
 * Drives one player's side of the board: it reads and changes that player's Battlefield model and
 * pushes the result to a UGUIBattlefieldView. Query helpers count or look up creatures and
 * supports. DoCombat is the main flow. It picks the first creature that can attack and offers the
 * defender flash casts. It runs attack triggers, then up to two ProcessCombatRound calls, and
 * repeats until no creature can attack. Only then does it lift PreventDestroyedCreatureDiscard on
 * both sides and loop DoDiscardDestroyedCreatures. After most trigger steps, creatures are looked
 * up again through CheckForTransform, because a double-sided creature may have been swapped. The
 * "LoopPreventionLock" countdown is stopped around waits for input or animation and started again
 * afterwards.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using Lorrorio.Core;

using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Actions;
using PRIDEREN.Conditions;
using PRIDEREN.Effects;
using PRIDEREN.View;
using PRIDEREN.Service;
using PRIDEREN.Selectors;
using PRIDEREN.Abilities;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// A controller to manipulate the Battlefield Model
    /// Will be generic enough to manage battlefield and creature cards which are already active
    /// </summary>
    public class BattlefieldController : ControllerBase 
    {
        /// <summary>
        /// Cached PlayerController from the same GameObject, filled lazily by the PlayerController
        /// property.
        /// </summary>
        private PlayerController _playerController;
        /// <summary>
        /// Raid counters. m_iRaidCount goes up by one for each damage result dealt by this side's
        /// attackers in ProcessCombatRound. ClearRaidsCurrentTurn moves that count into
        /// m_iRaidCountPreviousTurn, which ConsumeRaidPreviousTurn then draws down.
        /// </summary>
        private int m_iRaidCountPreviousTurn;
        private int m_iRaidCount;

        /// <summary>
        /// Sets nothing. Battlefield and BattlefieldView have public setters and stay null until
        /// something assigns them, and every query below dereferences Battlefield.
        /// </summary>
        public BattlefieldController()
        {
        }

        /// <summary>
        /// Gets or sets the model
        /// </summary>
        public Battlefield Battlefield { get; set; }
        /// <summary>
        /// Gets or sets the view
        /// </summary>
        public UGUIBattlefieldView BattlefieldView { get; set; }
        /// <summary>
        /// Gets PreventDestroyedCreatureDiscard
        /// </summary>
        public bool PreventDestroyedCreatureDiscard { get; set; }

        /// <summary>
        /// Gets the associated player controller
        /// </summary>
        public PlayerController PlayerController 
        {
            // Resolves the component on first use rather than at construction, so it works
            // whenever the PlayerController is added to the same GameObject.
            get
            {
                // If GetComponent finds no PlayerController, the field stays null and the lookup
                // is repeated on every later access.
                if ( null == _playerController )
                {
                    _playerController = this.GetComponent<PlayerController>();
                }

                return _playerController;
            }
        }

        /// <summary>
        /// Refreshes the view with the owning player and the model's current creature list. It
        /// needs PlayerController, BattlefieldView and Battlefield to be non-null.
        /// </summary>
        protected override void OnUpdateView()
        {
            BattlefieldView.SetPlayer(PlayerController.Player);
            BattlefieldView.SetCreatures(Battlefield.GetCreatures());
        }

        /// <summary>
        /// Checks if there are creatures available to attack
        /// </summary>
        /// <returns>true if there are available creatures</returns>
        public bool HasCreaturesToAttack() 
        {
            // Returns at the first creature whose CanAttack is true. It relies on CanAttack alone,
            // without the IsDestroyed test that GetCanAttackCreatureCount adds. An empty
            // battlefield gives false.
            List<Creature> creatures = GetCreatures();

            for (int i = 0; i < creatures.Count; ++i) 
            {
                if (creatures[i].CanAttack() == true) 
                {
                    return true;
                }
            }

            return false;
        }

        public bool HasDestroyedCreatures()
        {
            // A destroyed creature stays in the list until DoDiscardDestroyedCreatures removes it.
            // This reports whether any such creature is still waiting, for example during combat
            // while discard is held back.
            List<Creature> creatures = GetCreatures();

            for (int i = 0; i < creatures.Count; ++i) 
            {
                if ( creatures[i].IsDestroyed )
                {
                    return true;
                }
            }

            return false;
        }

        public bool HasCreaturesInPlay()
        {
            // Creatures flagged destroyed but not yet discarded do not count as in play. An empty
            // list, or a list holding only destroyed creatures, gives false.
            List<Creature> creatures = GetCreatures();

            for (int i = 0; i < creatures.Count; ++i) 
            {
                if ( false == creatures[i].IsDestroyed )
                {
                    return true;
                }
            }

            return false;
        }

        public bool HasMaxCreaturesInPlay()
        {
            List<Creature> creatures = GetCreatures();
            // The loop adds one for every entry with no filter, so iNumCreatures always equals
            // creatures.Count. Destroyed-but-undiscarded creatures count toward the cap. For
            // example, 2 live creatures plus 1 destroyed one give 3.
            int iNumCreatures = 0;

            for (int i = 0; i < creatures.Count; ++i) 
            {
                ++iNumCreatures;
            }

            return (iNumCreatures >= Constants.kMaxCreatures);
        }

        /// <summary>
        /// Counts only creatures not flagged destroyed. A list of 4 with one destroyed gives 3,
        /// while HasMaxCreaturesInPlay would count 4 for the same list.
        /// </summary>
        public int GetCreatureCount()
        {
            List<Creature> creatures = GetCreatures();
            int iCount = 0;

            for (int i = 0; i < creatures.Count; ++i) 
            {
                if ( false == creatures[i].IsDestroyed )
                {
                    ++iCount;
                }
            }

            return iCount;
        }

        /// <summary>
        /// Counts live creatures for which HasAnyEvergreens returns true for the given type list. A
        /// creature matching several listed types still adds only one.
        /// </summary>
        public int GetCreatureWithEvergreensCount(List<EvergreenType> evergreenTypes)
        {
            List<Creature> creatures = GetCreatures();
            int iCount = 0;

            for (int i = 0; i < creatures.Count; ++i) 
            {
                if ( ( false == creatures[i].IsDestroyed ) && ( creatures[i].HasAnyEvergreens(evergreenTypes) ) )
                {
                    ++iCount;
                }
            }

            return iCount;
        }

        /// <summary>
        /// Counts creatures that are both not destroyed and able to attack. HasCreaturesToAttack
        /// performs no destroyed check, so the two can disagree.
        /// </summary>
        public int GetCanAttackCreatureCount()
        {
            List<Creature> creatures = GetCreatures();
            int iCount = 0;

            for (int i = 0; i < creatures.Count; ++i) 
            {
                if ( ( false == creatures[i].IsDestroyed ) && ( creatures[i].CanAttack() ) )
                {
                    ++iCount;
                }
            }

            return iCount;
        }

        /// <summary>
        /// Gets a creature associated with an instance ID
        /// </summary>
        /// <param name="id">the instance ID of the creature</param>
        /// <returns>a creature null if not found</returns>
        public Creature GetCreature(string id)
        {
            // Looks the card up by instance ID in the battlefield's creature stack. A missing card
            // gives null, and so does a found card that carries no Creature component.
            Card card = Battlefield.Creatures.FindCard(id);
            if ( null == card )
            {
                return null;
            }

            return card.GetComponent<Creature>();
        }

        /// <summary>
        /// Gets a creature associated with a static ID
        /// </summary>
        /// <param name="id">the static ID of the creature</param>
        /// <returns>a creature null if not found</returns>
        public Creature GetCreatureByStaticID(string id)
        {
            // Same lookup by static ID. Which copy comes back when several cards share a static ID
            // is decided by FindCardByStaticID.
            Card card = Battlefield.Creatures.FindCardByStaticID(id);
            if ( null == card )
            {
                return null;
            }
            
            return card.GetComponent<Creature>();
        }

        /// <summary>
        /// Gets all creatures in the battlefield
        /// </summary>
        /// <returns>a list of creatures</returns>
        public List<Creature> GetCreatures()
        {
            // List order matters to callers. IsCreatureVulnerable looks only at index 0, and
            // DoCombat and DeclareAttacker take the first creature that can attack. DoCombat
            // fetches the list again after every attack instead of reusing an older one.
            return Battlefield.GetCreatures();
        }

        /// <summary>
        /// Checks if there are supports available to attack
        /// </summary>
        /// <returns>true if there are available supports</returns>
        public bool HasSupportsInPlay() 
        {
            // Support counts include every entry in the model's support list; there is no
            // destroyed filter as there is for creatures.
            List<Support> supports = GetSupports();

            return ( supports.Count > 0 );
        }

        public bool HasMaxSupportsInPlay() 
        {
            // True once the support count reaches Constants.kMaxSupports. A count above the cap
            // also gives true.
            List<Support> supports = GetSupports();

            return ( supports.Count >= Constants.kMaxSupports );
        }

        public int GetSupportCount() 
        {
            List<Support> supports = GetSupports();

            return supports.Count;
        }

        /// <summary>
        /// Checks presence by static ID, so any copy of that card in the support stack makes it
        /// true.
        /// </summary>
        public bool HasSupportInPlay(string staticId) 
        {
            Card card = Battlefield.Supports.FindCardByStaticID(staticId);
            return ( null != card );
        }

        /// <summary>
        /// Gets a support associated with an instance ID
        /// </summary>
        /// <param name="id">the instance ID of the support</param>
        /// <returns>a support null if not found</returns>
        public Support GetSupport(string id)
        {
            // Instance-ID lookup in the support stack. It gives null when the card is missing or
            // has no Support component.
            Card card = Battlefield.Supports.FindCard(id);
            if ( null == card )
            {
                return null;
            }

            return card.GetComponent<Support>();
        }

        /// <summary>
        /// Gets a support associated with a static ID
        /// </summary>
        /// <param name="id">the static ID of the support</param>
        /// <returns>a support null if not found</returns>
        public Support GetSupportByStaticID(string id)
        {
            // Static-ID lookup in the support stack, with the same null rules as GetSupport.
            Card card = Battlefield.Supports.FindCardByStaticID(id);
            if ( null == card )
            {
                return null;
            }

            return card.GetComponent<Support>();
        }

        /// <summary>
        /// Gets all supports in the battlefield
        /// </summary>
        /// <returns>a list of supports</returns>
        public List<Support> GetSupports()
        {
            return Battlefield.GetSupports();
        }

        /// <summary>
        /// Checks if a creature target is vulnerable because of other creatures we control
        /// </summary>
        /// <param name="creature">the target creature we wish to attack</param>
        /// <returns>true if the creature can be targeted</returns>
        public bool IsCreatureVulnerable(Creature creature)
        {
            // IndexOf gives -1 when the creature is not on this battlefield, which also fails the
            // index-0 test below.
            List<Creature> creatures = GetCreatures();

            int index = creatures.IndexOf(creature);

            // The creature can only be targeted if it is the first one in the stack
            if ( index != 0 )
            {
                return false;
            }

            // Always should be at least one berserker
            int iBerserkerCount = GameController.Instance.GetNextPlayerController(PlayerController.Player.Id).BattlefieldController.Battlefield.GetBerserkers().Count;

            // Even the front creature is vulnerable only while the next player's battlefield (from
            // GetNextPlayerController on this player's Id) has at least one berserker. With zero
            // berserkers the result is false.
            return ( iBerserkerCount > 0 );
        }

        /// <summary>
        /// Declares an attacker among other creature from the same battlefield
        /// </summary>
        /// <param name="player">the player that is currently attacking</param>
        /// <returns>an attacking creature</returns>
        public Creature DeclareAttacker(Player player)
        {
            // Reads the given player's battlefield, not this controller's Battlefield, and returns
            // the first creature in list order that can attack, or null. DoCombat runs its own
            // equivalent search.
            List<Creature> creatures = player.Battlefield.GetCreatures();

            for (int i = 0; i < creatures.Count; ++i) 
            {
                if ( creatures[i].CanAttack() ) 
                {
                    return creatures[i];
                }

            }

            return null;
        }

        /// <summary>
        /// Declares a blocker among other creature from the same battlefield
        /// </summary>
        /// <param name="player">the player that is currently blocking</param>
        /// <param name="attacker">the attacking creature</param>
        /// <returns>a blocking creature or null if all the creatures can't block</returns>
        public Creature DeclareBlocker(Player player, Creature attacker)
        {
            // The first pass counts every creature that CanBlock the attacker. That count is
            // passed to CanBlockMenace, so the menace rule can depend on how many blockers are
            // available. For example, if only one of three creatures can block, each creature is
            // tested with a count of 1.
            int iPossibleBlockerCount = 0;
            List<Creature> creatures = player.Battlefield.GetCreatures();

            for (int i = 0; i < creatures.Count; ++i) 
            {
                if ( creatures[i].CanBlock(attacker) )
                {
                    ++iPossibleBlockerCount;
                }
            }

            // The second pass returns the first creature in list order that either passes
            // CanBlockMenace or can be hit by an attacker whose berserker is active. Null means
            // the attacker goes unblocked.
            for (int i = 0; i < creatures.Count; ++i) 
            {
                // First check for unblockable menace creatures
                if ( creatures[i].CanBlockMenace(attacker, iPossibleBlockerCount) )
                {
                    return creatures[i];
                }

                // Create our berserkers can hit the enraged player's creatures
                if ( (attacker.IsBerserkerActive) && (attacker.CanHit(creatures[i])) )
                {
                    return creatures[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Clears the number of raids for the current turn
        /// </summary>
        public void ClearRaidsCurrentTurn()
        {
            // The copy must happen before the reset. A turn with 3 raids leaves previous at 3 and
            // current at 0. A second call in the same turn would overwrite previous with 0.
            m_iRaidCountPreviousTurn = m_iRaidCount;
            m_iRaidCount = 0;
        }

        /// <summary>
        /// Gets the number of raids for the previous turn for the opponent
        /// </summary>
        public int GetRaidsPreviousTurn() 
        {
            // Returns the value left by the last ClearRaidsCurrentTurn, minus whatever
            // ConsumeRaidPreviousTurn has taken since.
            return m_iRaidCountPreviousTurn;
        }

        /// <summary>
        /// Gets the number of raids for the current turn for the player
        /// </summary>
        public int GetRaidsCurrentTurn() 
        {
            // Counts damage results dealt by this side's attackers since the last
            // ClearRaidsCurrentTurn.
            return m_iRaidCount;
        }

        public bool IsRaidReadyCurrentTurn() 
        {
            // Ready while any previous-turn raid remains unconsumed.
            return ( m_iRaidCountPreviousTurn > 0 );
        }

        public void ConsumeRaidPreviousTurn(int iConsumeCount) 
        {
            // Clamped at zero. With 2 stored and a consume of 5, the result is 0, not -3.
            m_iRaidCountPreviousTurn = Mathf.Max( 0, m_iRaidCountPreviousTurn - iConsumeCount );
        }

        /// <summary>
        /// Do summon the creature
        /// </summary>
        /// <param name="creature">the creature to add to the battlefield</param>
        /// <returns>a coroutine indicating the process is complete</returns>
        public IEnumerator DoSummonCreature(Creature creature)
        {
            // Add the new creature to the battlefield
			this.Battlefield.AddCreature(creature);
            
            // Assign the next age to the creature
            creature.Age = _ageGenerator.Next();
            // Clears per-turn flags a returning card might carry. DestroyedThisTurn must be false,
            // or DoDiscardDestroyedCreatures would skip this creature if it is destroyed later
            // this turn. SummonedThisTurn is cleared later by DoRemoveSummonedThisTurnFlag.
            creature.IsReclaimed = false;
            creature.SummonedThisTurn = true;
            creature.DestroyedThisTurn = false;
                
            // A newly summoned creature enters untapped. The Age above comes from the static
            // _ageGenerator, shared by every BattlefieldController.
            creature.Untap();

            // Reordering runs only after the creature is added and its Age and flags are set. It
            // is started as a coroutine only when Prime succeeds.
            CoreTask task = CoreTask.Wrap(DoReorderCreatures());
            if ( task.Prime() )
            {
                yield return StartCoroutine(task);
            }
        }

        public IEnumerator DoTransformCreature(Creature originalCreature, Creature transformedCreature)
        {
            // The sibling index is captured before any card moves, so the transformed creature can
            // take the original's slot in the hierarchy.
            int iSourceSiblingIndex = originalCreature.transform.GetSiblingIndex();

            // Keep the old card in the sideboard
            this.PlayerController.Player.Sideboard.AddCard(originalCreature.Card, StackPosition.Last);

            // Add the new creature to the battlefield
			this.Battlefield.AddCreature(transformedCreature);

            // Keep old values
            transformedCreature.Age = originalCreature.Age;
            // Age, IsReclaimed and SummonedThisTurn carry over to the new form. Tap state and
            // DestroyedThisTurn are not touched, and no reorder runs.
            transformedCreature.IsReclaimed = originalCreature.IsReclaimed;
            transformedCreature.SummonedThisTurn = originalCreature.SummonedThisTurn;

            // Set position
            transformedCreature.transform.SetSiblingIndex(iSourceSiblingIndex);
            // All the work is synchronous; the method is a coroutine only so callers can wrap it
            // like the others.
            yield break;
        }
        
        /// <summary>
        /// Reorders cached creatures.
        /// </summary>
        public IEnumerator DoReorderCreatures()
        {
            // Wraps the model's synchronous reorder as a coroutine so DoSummonCreature can run it
            // through CoreTask.
            this.Battlefield.ReorderCreatures();
            yield break;
        }         

        /// <summary>
        /// Do combat against a target
        /// </summary>
        /// <param name="pTargetController">the controller of the player this player wants to hit</param>
        /// <returns>a coroutine indicating the process is complete</returns>
        public IEnumerator DoCombat(PlayerController pTargetController)
        {
            // Lockdown the game
            GameController.Instance.LoopPreventionSystem.ResetCountdown();
            // The countdown is reset, then started with true at the start of combat. Every restart
            // later in combat passes false.
            GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock", true);
            
            // A null target stops combat before any flags or discard holds are set.
            if ( null == pTargetController )
            {
                Debug.LogError("[PlayerController] Unable to attack a null player!");
                yield break;
            }

			// Combat flags are cleared on both battlefields before any attacker is chosen, so
			// state from an earlier combat cannot leak in.
			this.Battlefield.ResetCombatFlags();
			pTargetController.BattlefieldController.Battlefield.ResetCombatFlags();
            // Both sides hold back discarding destroyed creatures for the whole combat.
            // DoDiscardDestroyedCreatures returns at once while this is true, so destroyed
            // creatures stay in the lists until the clean-up after the attack loop.
            PreventDestroyedCreatureDiscard = true;
            pTargetController.BattlefieldController.PreventDestroyedCreatureDiscard = true;

            // Find the attacker
            bool bAttackerDeclared = false;
			// Picks the first creature in list order that can attack. bAttackerDeclared stops the
			// loop at that first match.
			List< Creature > creatures = this.GetCreatures();
			Creature attacker = null;
			for (int i = 0; i < creatures.Count && false == bAttackerDeclared; ++i) 
			{
                if ( creatures[i].CanAttack() )
                {
					attacker = creatures[i];
                    bAttackerDeclared = true;
                }
			}

            // The begin-combat tutorial event runs once, before the first attacker resolves, and
            // only when there is an attacker.
            if ( attacker != null )
            {
                CoreTask pTask = CoreTask.Wrap(GameController.Instance.TutorialController.OnBeginCombatTutorialEvent(this.PlayerController));
                if ( pTask.IsValid() && pTask.Prime() )
                {
                    // Outside tutorial encounters the countdown is paused while the tutorial task
                    // runs and restarted afterwards. In a tutorial it is neither stopped nor
                    // restarted here.
                    if ( ( false == ApplicationContextProxy.Encounter.IsTutorial ) && ( GameController.Instance.LoopPreventionSystem.IsCountdownRunning() ) )
                    {
                        GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
                    }

                    yield return StartCoroutine(pTask);

                    if ( false == ApplicationContextProxy.Encounter.IsTutorial )
                    {
                        GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock", false);
                    }
                }
            }

            // Resolving attacks
			while (attacker != null)
			{
                // The attacker is both the trigger card and the source card. ContextController and
                // ContextCard are filled in only on the normal path, once a blocker is known.
                AbilityEventData data = new AbilityEventData();
                data.TriggerController = this.PlayerController;
                data.TriggerCard = attacker.Card;
                data.SourceCard = attacker.Card;
                data.SourceController = this.PlayerController;

                // An active WouldAttack replacement takes the place of the whole normal attack.
                // Its Instead actions run in order, each only if its conditions pass. There is no
                // flash offer, no attack triggers and no combat rounds.
                WouldAttackReplacementTrigger replacement = attacker.GetActiveReplacementTrigger<WouldAttackReplacementTrigger>();
                // Replacement has priority over default
                if ( null != replacement )
                {
                    foreach ( ActionData action in replacement.Instead ) 
                    {
                        if ( ConditionRunner.Check(data, action.Conditions, action.HasOptionalConditions) )
                        {
                            ActionRunner pRunner = new ActionRunner(data, action);
                            CoreTask pTask = CoreTask.Wrap(pRunner.DoExecute(this.PlayerController.Selector));
                            if ( pTask.Prime() )
                            {
                                yield return StartCoroutine(pTask);
                            }
                        }
                    }

                    // The replacement actions may have transformed the attacker, so it is looked
                    // up again before it is tapped.
                    attacker = CheckForTransform(attacker);
                    attacker.Tap();
                }
                else
                {
                    // Offer the defender to cast flash cards before the attack
                    List<Card> handCards = pTargetController.Player.Hand.GetCards();
                    foreach ( Card pCard in handCards )
                    {
                        // The Flash check and CheckValidTarget run on the ability card returned by
                        // GetAbilityCard, not on the hand card itself. CheckValidTarget runs
                        // before ShowFlashPopup is read.
                        Card pAbilityCard = pCard.GetAbilityCard();
                        if ( pAbilityCard.HasAnyEvergreens(new EvergreenType[] { EvergreenType.Flash }) )
                        {
                            pAbilityCard.Controller.CardController.CheckValidTarget(pAbilityCard);
                        }

                        if ( pAbilityCard.ShowFlashPopup )
                        {
                            // A fresh SelectionRequest is created for each card; the popup writes
                            // the player's choice into it.
                            SelectionRequest pSelectionRequest = new SelectionRequest();
                            CoreTask pPopupTask = CoreTask.Wrap(DoShowPreCastPopup(pSelectionRequest, pTargetController, pAbilityCard));
                            // The countdown is paused while the defender decides, because the
                            // popup waits on player input.
                            if ( pPopupTask.IsValid() && pPopupTask.Prime() )
                            {
                                if ( ( false == ApplicationContextProxy.Encounter.IsTutorial ) && ( GameController.Instance.LoopPreventionSystem.IsCountdownRunning() ) )
                                {
                                    GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
                                }

                                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pPopupTask);

                                if ( false == ApplicationContextProxy.Encounter.IsTutorial )
                                {
                                    GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock", false);
                                }
                            }

                            // The cast happens only when the defender confirmed, and it goes
                            // through the defender's CardController. Both the popup and the cast
                            // run on the CoroutineHelper singleton rather than this component.
                            if ( pSelectionRequest.ConfirmedCasting )
                            {
                                CoreTask pCastTask = CoreTask.Wrap(pTargetController.CardController.DoCastCard(pAbilityCard, true, true, true, -1, false, false, null));
                                if ( pCastTask.Prime() )
                                {
                                    yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pCastTask);
                                }
                            }
                        }
                    }

                    // Pre-attack triggers fire before any blocker is chosen, so they can still
                    // change either board.
                    CoreTask pPreAttackTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(data, TriggerType.OnPreCreatureAttack));
                    if ( pPreAttackTask.Prime() )
                    {
                        yield return StartCoroutine(pPreAttackTask);
                    }

                    // A provisional blocker is chosen so that OnCreatureAttack triggers see it as
                    // ContextCard. ContextController is always the defender, and ContextCard is
                    // left unset when nobody blocks.
                    Creature blockingCreature = DeclareBlocker(pTargetController.Player, attacker);
                    data.ContextController = pTargetController;
                    if ( null != blockingCreature )
                    {
                        data.ContextCard = blockingCreature.Card;
                    }

                    CoreTask pAttackTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(data, TriggerType.OnCreatureAttack));
                    if ( pAttackTask.Prime() )
                    {
                        yield return StartCoroutine(pAttackTask);
                    }

                    // Attack triggers may have transformed the attacker, so it is looked up again
                    // before its own additional attack actions run.
                    attacker = CheckForTransform(attacker);

                    // Runs the attacker's AdditionalCreatureAttackActionTrigger components after
                    // the general attack triggers.
                    CoreTask pAdditionalTask = CoreTask.Wrap(ProcessAdditionalTriggers<AdditionalCreatureAttackActionTrigger>(attacker));
                    if ( pAdditionalTask.Prime() )
                    {
                        yield return StartCoroutine(pAdditionalTask);
                    }

                    // Looked up again, since the additional actions can transform the attacker
                    // too.
                    attacker = CheckForTransform(attacker);

                    // The attacker fights only if, after all triggers, it is not destroyed,
                    // reclaimed or disabled and is still on the battlefield. It must also be owned
                    // by this controller, or carry HasCharmed while owned by someone else. If it
                    // fails, the combat rounds, Tap and post-attack triggers for it are all
                    // skipped.
                    bool bCanAttack = false;
                    if ( ( false == attacker.IsDestroyed ) &&
                         ( false == attacker.IsReclaimed ) &&
                         ( false == attacker.IsDisabled ) && ( LocationType.Battlefield == attacker.Card.Location ) )
                    {
                        if ( ( attacker.Card.Owner == this.PlayerController ) ||
                             ( attacker.HasCharmed && ( attacker.Card.Owner != this.PlayerController ) ) )
                        {
                            bCanAttack = true;
                        }
                    }

                    if ( bCanAttack ) 
                    {
                        // The blocker is chosen again because the triggers above may have changed
                        // the defender's board since the provisional pick.
                        blockingCreature = DeclareBlocker(pTargetController.Player, attacker);

                        // The countdown is paused for the tutorial prompts and both combat rounds.
                        // It is restarted after the attacker is tapped, although
                        // ProcessCombatRound starts and stops it on its own.
                        if ( ( false == ApplicationContextProxy.Encounter.IsTutorial ) && 
                             ( GameController.Instance.LoopPreventionSystem.IsCountdownRunning() ) )
                        {
                            GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
                        }

                        // Contextual Tutorial for Attacking
                        {
                            // The berserker tip is shown only when a berserker attack actually
                            // meets a blocker.
                            if ( ( attacker.IsBerserkerActive ) && ( null != blockingCreature ) )
                            {
                                CoreTask pTask = CoreTask.Wrap(GameController.Instance.TutorialController.OnBerserkerAttackContextualTutorial());
                                if ( pTask.Prime() )
                                {
                                    
                                    yield return StartCoroutine(pTask);
                                }
                            }

                            // Run through the tutorial requirements for attacks
                            {
                                // Passes the blocker's card, or null when the attack is unblocked.
                                CoreTask pTask = CoreTask.Wrap(GameController.Instance.TutorialController.OnCreatureAttackTutorialEvent(attacker.Card, ( null == blockingCreature ? null : blockingCreature.Card ) ));
                                if ( pTask.Prime() )
                                {
                                    
                                    yield return StartCoroutine(pTask);
                                }
                            }
                        
                            // The defender tip is shown only when the chosen blocker has its
                            // defender ability active.
                            if ( ( null != blockingCreature ) && ( blockingCreature.IsDefenderActive ) )
                            {
                                CoreTask pTask = CoreTask.Wrap(GameController.Instance.TutorialController.OnDefenderDefendContextualTutorial());
                                if ( pTask.Prime() )
                                {
                                    
                                    yield return StartCoroutine(pTask);
                                }
                            }
                        }
                    
                         // Round one (CombatRound.First) runs only if the attacker survived the
                         // tutorial and trigger steps and is not disabled.
                         if ( ( false == attacker.IsDestroyed ) && ( false == attacker.IsDisabled ) )
                         {
                             // Combat round 1
                             {
							    CoreTask pTask = CoreTask.Wrap(ProcessCombatRound(pTargetController, attacker, blockingCreature, CombatRound.First));
						        if ( pTask.Prime() )
						        {
							        yield return StartCoroutine(pTask);
						        }
                             }
                         }

                        // Round one can transform either creature, so both are looked up again
                        // before round two is decided.
                        attacker = CheckForTransform(attacker);
                        blockingCreature = CheckForTransform(blockingCreature);

                         if ( ( false == attacker.IsDestroyed ) && ( false == attacker.IsDisabled ) )
                         {
                             // Combat round 2
                            if ( ( null == blockingCreature ) || ( false == blockingCreature.IsDestroyed ) || ( ( attacker.CanAttackDuringRound(CombatRound.Normal) ) && ( attacker.IsTrampleActive ) ) ) 
    				        {
                                // A blocker destroyed in round one is replaced by null, so round
                                // two treats the attack as unblocked.
                                Creature secondRoundBlocker = ( ( null != blockingCreature ) && ( false == blockingCreature.IsDestroyed ) ? blockingCreature : null );

                                // A creature does not fight a blocker of the same owner
                                bCanAttack = true;
                                // For example, a charmed attacker whose owner also owns the
                                // surviving blocker skips round two.
                                if ( ( null != secondRoundBlocker ) && ( attacker.Card.Owner == secondRoundBlocker.Card.Owner ) )
                                {
                                    bCanAttack = false;
                                }

                                if ( bCanAttack )
                                {
                                    // Will not execute for berserker because they can hit twice (if AttackOnce is checked) or if normal round has completed.
						            CoreTask pTask = CoreTask.Wrap(ProcessCombatRound(pTargetController, attacker, secondRoundBlocker, CombatRound.Normal ) );
						            if ( pTask.Prime() )
						            {
							            yield return StartCoroutine(pTask);
						            }
                                }
                            }
                        }

                        // Attacker can't be null at this point
                        attacker.Tap();

                        // Restarts the countdown that was stopped before the tutorial prompts,
                        // unless this is a tutorial encounter.
                        if ( false == ApplicationContextProxy.Encounter.IsTutorial )
                        {
                            GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock", false);
                        }

                        // Post-attack additional actions run first, then OnCreatureAttackPost
                        // triggers. Both reuse the data built at the start of this attacker's
                        // turn.
                        CoreTask pPostAdditionalTask = CoreTask.Wrap(ProcessAdditionalTriggers<AdditionalCreatureAttackPostActionTrigger>(attacker));
                        if ( pPostAdditionalTask.Prime() )
                        {
                            yield return StartCoroutine(pPostAdditionalTask);
                        }

                        CoreTask pPostAttackTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(data, TriggerType.OnCreatureAttackPost));
                        if ( pPostAttackTask.Prime() )
                        {
                            yield return StartCoroutine(pPostAttackTask);
                        }
                    }
                }


				// The list is fetched again because combat and discards can add, remove or reorder
				// creatures. The loop ends when no creature can attack.
				creatures = this.GetCreatures();
				attacker = null;
				for (int i = 0; i < creatures.Count; ++i) 
				{
                    if ( creatures[i].CanAttack() )
                    {
					    attacker = creatures[i];
                        break;
                    }

                 }

			}

			// Waits on the base Wait(false) before any destroyed creature is discarded.
			CoreTask pLastTask = CoreTask.Wrap( Wait(false) );
			if ( pLastTask.Prime() )
			{
                yield return StartCoroutine(pLastTask);
			}

			// The holds must be lifted before the discard calls, or DoDiscardDestroyedCreatures
			// would return immediately on both sides.
			PreventDestroyedCreatureDiscard = false;
			pTargetController.BattlefieldController.PreventDestroyedCreatureDiscard = false;

			do
			{
				// Each pass discards this side's destroyed creatures first, then the defender's.
				pLastTask = CoreTask.Wrap(this.DoDiscardDestroyedCreatures());
				if ( pLastTask.Prime() )
				{
	                yield return StartCoroutine(pLastTask);
				}

				pLastTask = CoreTask.Wrap(pTargetController.BattlefieldController.DoDiscardDestroyedCreatures());
				if ( pLastTask.Prime() )
				{
	                yield return StartCoroutine(pLastTask);
				}

				// Do again is one is still true, since removing a creature could destroy another (via imprint)
			}while ( this.Battlefield.HasCreatureToDiscard() || pTargetController.BattlefieldController.Battlefield.HasCreatureToDiscard()  );

            // A final stop for the countdown outside tutorial encounters, once all discards are
            // done.
            if ( ( false == ApplicationContextProxy.Encounter.IsTutorial ) && ( GameController.Instance.LoopPreventionSystem.IsCountdownRunning() ) )
            {
                GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
            }
        }

        /// <summary>
        /// Static, so it runs its popup on the CoroutineHelper singleton rather than on a
        /// controller instance. The caller reads the confirmation from pSelectionRequest after this
        /// completes.
        /// </summary>
        public static IEnumerator DoShowPreCastPopup(SelectionRequest pSelectionRequest, PlayerController pPlayerController, Card pCard)
        {
            // Display of title and description
            string sTitle = DescriptionGenerator.GetTitleLocalized(pCard) + System.Environment.NewLine;
            // Cards with stored mana get a second title line: the localized stored-mana label, a
            // colon, and the Accumulated.StoredMana value.
            if ( pCard.Mana.HasStoredMana )
            {
                sTitle += Lorrorio.Localization.Localization.GetString("CardAbilities_StoredMana_Title") + ": " + pCard.Mana.Accumulated.StoredMana;
            }

            string sDescription = DescriptionGenerator.GetDescriptionLocalized(pCard);
            // Shows a confirmation popup through the deciding player's Selector. The title and
            // description are built above, and the remaining arguments are empty or null.
            CoreTask pTask = CoreTask.Wrap(pPlayerController.Selector.DoShowConfirmationPopup(pSelectionRequest, sTitle, sDescription, string.Empty, pCard, null, null));
            if ( pTask.Prime() )
            {
                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pTask);
            }
        }

        /// <summary>
        /// For every T component on the attacker, runs each AdditionalAction whose conditions pass,
        /// one after another, with this controller's Selector. Each trigger gets a fresh
        /// AbilityEventData in which the attacker is both trigger and source. GetComponents yields
        /// an empty array when there are none, and then nothing runs.
        /// </summary>
        private IEnumerator ProcessAdditionalTriggers<T>(Creature attacker) where T : AdditionalTriggerBase
        {
            T[] additionalTriggers = attacker.GetComponents<T>();
            if ( additionalTriggers != null )
            {
                for ( int i = 0; i < additionalTriggers.Length; ++i )
                {
                    // Check additional actions
                    AbilityEventData additionalAbilityEventData = new AbilityEventData();
                    additionalAbilityEventData.TriggerController = this.PlayerController;
                    additionalAbilityEventData.TriggerCard = attacker.Card;
                    additionalAbilityEventData.SourceCard = attacker.Card;
                    additionalAbilityEventData.SourceController = this.PlayerController;

                    foreach ( ActionData additionalAction in additionalTriggers[i].AdditionalActions ) 
                    {
                        if ( ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions) )
                        {
                            ActionRunner runner = new ActionRunner(additionalAbilityEventData, additionalAction);
                            CoreTask task = CoreTask.Wrap(runner.DoExecute(this.PlayerController.Selector));
                            if ( task.Prime() ) 
                            {
                                yield return StartCoroutine(task);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves one combat round. First comes a block phase of blocked and block triggers or
        /// their replacements, and it can end the round early. Then both sides' damage is computed;
        /// the attacker's damage is applied, then a death check, then the blocker's counter-damage,
        /// then a second death check. Each side is marked as having attacked in this round so it
        /// does not act twice.
        /// </summary>
        private IEnumerator ProcessCombatRound(PlayerController targetController, Creature attackingCreature, Creature blockingCreature, CombatRound round)
        {
            // Started with false on every call; it is stopped again around animations and
            // unconditionally at the end.
            if ( false == ApplicationContextProxy.Encounter.IsTutorial )
            {
                GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock", false);
            }
            
            // The block phase runs only when there is a blocker and the attacker may act this
            // round and has not acted in it yet. Otherwise the method goes straight to damage.
            if ( ( null != blockingCreature ) && ( attackingCreature.CanAttackDuringRound(round) ) && ( false == attackingCreature.GetDidAttackDuringRound(round) ) ) 
            {
                {
                    {
                        // The attacker's WouldBlocked replacement, if active, takes the place of
                        // both the OnCreatureBlocked triggers and the attacker's additional
                        // blocked actions.
                        WouldBlockedReplacementTrigger replacement = attackingCreature.GetActiveReplacementTrigger<WouldBlockedReplacementTrigger>();
                        if ( null != replacement ) 
                        {
                            AbilityEventData data = new AbilityEventData();
                            data.TriggerController = this.PlayerController;
                            data.TriggerCard = attackingCreature.Card;
                            data.ContextController = targetController;
                            data.ContextCard = blockingCreature.Card;
                            data.SourceCard = attackingCreature.Card;
                            data.SourceController = this.PlayerController;

                            foreach ( ActionData action in replacement.Instead ) 
                            {
                                if ( ConditionRunner.Check(data, action.Conditions, action.HasOptionalConditions) )
                                {
                                    ActionRunner pRunner = new ActionRunner(data, action);
                                    CoreTask pTask = CoreTask.Wrap(pRunner.DoExecute(this.PlayerController.Selector));
                                    if ( pTask.Prime() )
                                    {
                                        yield return StartCoroutine(pTask);
                                    }
                                }
                            }
                        }

                        else 
                        {

                            // Do triggered ability check
                            AbilityEventData data = new AbilityEventData();
                            // This trigger data leaves SourceCard and SourceController unset,
                            // unlike the replacement and additional-action data.
                            data.TriggerController = this.PlayerController;
                            data.TriggerCard = attackingCreature.Card;
                            data.ContextController = targetController;
                            data.ContextCard = blockingCreature.Card;

                            // Fires OnCreatureBlocked with the attacker as trigger and the blocker
                            // as context.
                            CoreTask pTriggerAbilitiesTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(data, TriggerType.OnCreatureBlocked));
						    if ( pTriggerAbilitiesTask.Prime() )
						    {
							    yield return StartCoroutine(pTriggerAbilitiesTask);
						    }
                    
                            // Triggers may transform either creature, so both are looked up again
                            // before the attacker's additional blocked actions are gathered.
                            attackingCreature = CheckForTransform(attackingCreature);
                            blockingCreature = CheckForTransform(blockingCreature);

                            // Do additional triggered actions from the blocked creature
                            AdditionalCreatureBlockedActionTrigger[] additionalTriggers = attackingCreature.GetComponents<AdditionalCreatureBlockedActionTrigger>();
                            // Each AdditionalCreatureBlockedActionTrigger on the attacker runs its
                            // actions that pass their conditions, using this controller's
                            // Selector.
                            for ( int i = 0; i < additionalTriggers.Length; ++i )
                            {
                                AbilityEventData additionalAbilityEventData = new AbilityEventData();
                                additionalAbilityEventData.TriggerController = this.PlayerController;
                                additionalAbilityEventData.TriggerCard = attackingCreature.Card;
                                additionalAbilityEventData.ContextCard = ( null != blockingCreature ? blockingCreature.Card : null );
                                additionalAbilityEventData.ContextController = targetController;
                                additionalAbilityEventData.SourceCard = attackingCreature.Card;
                                additionalAbilityEventData.SourceController = this.PlayerController;


                                foreach ( ActionData action in additionalTriggers[i].AdditionalActions ) 
                                {
                                    if ( ConditionRunner.Check(additionalAbilityEventData, action.Conditions, action.HasOptionalConditions) )
                                    {
                                        ActionRunner runner = new ActionRunner(additionalAbilityEventData, action);
                                        CoreTask task = CoreTask.Wrap(runner.DoExecute(this.PlayerController.Selector));
                                        if ( task.Prime() ) 
                                        {
                                            yield return StartCoroutine(task);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    attackingCreature = CheckForTransform(attackingCreature);
                    blockingCreature = CheckForTransform(blockingCreature);

                    {
                        // The roles now swap. The blocker is trigger and source, the attacker is
                        // context, and replacement actions run with the defender's Selector, so
                        // any choices fall to the defending player.
                        WouldBlockReplacementTrigger replacement = blockingCreature.GetActiveReplacementTrigger<WouldBlockReplacementTrigger>();
                        // Replacement has priority over default
                        if ( replacement != null )
                        {
                            AbilityEventData data = new AbilityEventData();
                            data.TriggerController = targetController;
                            data.TriggerCard = blockingCreature.Card;
                            data.ContextController = this.PlayerController;
                            data.ContextCard = attackingCreature.Card;
                            data.SourceCard = blockingCreature.Card;
                            data.SourceController = targetController;

                            foreach ( ActionData action in replacement.Instead ) 
                            {
                                if ( ConditionRunner.Check(data, action.Conditions, action.HasOptionalConditions) )
                                {
                                    ActionRunner pRunner = new ActionRunner(data, action);
                                    CoreTask pTask = CoreTask.Wrap(pRunner.DoExecute(targetController.Selector));
                                    if ( pTask.Prime() )
                                    {
                                        yield return StartCoroutine(pTask);
                                    }
                                }
                            }
                        }

                        else 
                        {
                            // Do triggered ability check
                            AbilityEventData data = new AbilityEventData();
                            data.TriggerController = targetController;
                            data.TriggerCard = blockingCreature.Card;
                            data.ContextController = this.PlayerController;
                            data.ContextCard = attackingCreature.Card;

                            // With no WouldBlock replacement, OnCreatureBlock triggers fire,
                            // followed by the blocker's own additional block actions.
                            CoreTask pTriggerAbilitiesTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(data, TriggerType.OnCreatureBlock));
						    if ( pTriggerAbilitiesTask.Prime() )
						    {
							    yield return StartCoroutine(pTriggerAbilitiesTask);
						    }
                    
                            attackingCreature = CheckForTransform(attackingCreature);
                            blockingCreature = CheckForTransform(blockingCreature);

                            // Do additional triggered actions from the blocking creature
                            if ( null != blockingCreature )
                            {
                                AdditionalCreatureBlockActionTrigger[] additionalTriggers = blockingCreature.GetComponents<AdditionalCreatureBlockActionTrigger>();
                                for ( int i = 0; i < additionalTriggers.Length; ++i )
                                {
                                    AbilityEventData additionalAbilityEventData = new AbilityEventData();
                                    additionalAbilityEventData.TriggerController = targetController;
                                    additionalAbilityEventData.TriggerCard = blockingCreature.Card;
                                    additionalAbilityEventData.ContextCard = attackingCreature.Card;
                                    additionalAbilityEventData.ContextController = this.PlayerController;
                                    additionalAbilityEventData.SourceCard = blockingCreature.Card;
                                    additionalAbilityEventData.SourceController = targetController;

                                    foreach ( ActionData action in additionalTriggers[i].AdditionalActions ) 
                                    {
                                        if ( ConditionRunner.Check(additionalAbilityEventData, action.Conditions, action.HasOptionalConditions) )
                                        {
                                            ActionRunner runner = new ActionRunner(additionalAbilityEventData, action);
                                            CoreTask task = CoreTask.Wrap(runner.DoExecute(targetController.Selector));
                                            if ( task.Prime() ) 
                                            {
                                                yield return StartCoroutine(task);
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }

                    // Recheck immediately after triggers
                    attackingCreature = CheckForTransform(attackingCreature);
                    blockingCreature = CheckForTransform(blockingCreature);

                    // Check is the attacking creature comes back alive (via vanish) or if the blocking creature is destroyed so that the attacking creature has trample
                    if ( ( attackingCreature.IsDestroyed ) || ( attackingCreature.IsDisabled ) ||
                        ( ( null != blockingCreature ) && ( blockingCreature.IsDestroyed ) && ( false == attackingCreature.IsTrampleActive ) ) )
                    {
                        // Ends the round before any damage, logging or death check. For example,
                        // if a block trigger destroyed the blocker and the attacker lacks trample,
                        // the round stops here. With trample it continues, and the destroyed
                        // blocker is dropped below so damage goes to the player.
                        yield break;
                    }
                }
            }

            // A destroyed blocker is treated as no blocker from here on. This also applies when
            // the block phase was skipped.
            if ( null != blockingCreature )
            {
                if ( blockingCreature.IsDestroyed )
                {
                    blockingCreature = null;
                }
            }

            CombatLog.Instance.LogStartCombat();

            // Process attack for blocking creature
            AttackResult conterAttackResult = null;
            // The blocker's counterattack is computed before the attacker's damage is applied, so
            // it reflects the board before the blocker is hit. With kLimitBlockerRetaliation
            // false, the blocker retaliates even if it already acted this round; with it true, it
            // retaliates only once per round.
            if ( ( null != blockingCreature ) && ( blockingCreature.CanAttackDuringRound(round) ) )
            {
                if ( ( false == blockingCreature.GetDidAttackDuringRound(round) ) || 
                     ( false == Constants.kLimitBlockerRetaliation ) )
                {
                    conterAttackResult = targetController.BattlefieldController.Battlefield.ProcessAttack(blockingCreature, attackingCreature, targetController.Player, this.PlayerController.Player, true);
                }
            }

            // Process attack for attacking creature
            if ( ( attackingCreature.CanAttackDuringRound(round) ) && 
                 ( false == attackingCreature.GetDidAttackDuringRound(round) ) )
            {
                 // The blocker may be null here. In that case the results have no TargetCreature
                 // and the damage goes to the defending player below.
                 AttackResult attackResult = this.Battlefield.ProcessAttack(attackingCreature, blockingCreature, this.PlayerController.Player, targetController.Player);

                // The attack is animated before its damage is applied. The enraged flag is passed
                // only for an unblocked attack into an enraged target.
                if ( Animated )
                {
                    if ( ( false == ApplicationContextProxy.Encounter.IsTutorial ) && 
                         ( GameController.Instance.LoopPreventionSystem.IsCountdownRunning() ) )
                    {
                        GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
                    }

                    yield return StartCoroutine(this.BattlefieldView.DoAnimateAttack(attackResult, targetController.PlaneswalkerView, false, null == blockingCreature && targetController.Enraged ));

                    if ( false == ApplicationContextProxy.Encounter.IsTutorial )
                    {
                        GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock", false);
                    }
                }

                // Every damage result adds one raid, whether it hits a creature or the player. An
                // attack producing two damage entries raises m_iRaidCount by 2.
                for ( int i = 0; i < attackResult.Damage.Count; ++i )
                {
                    DamageResult result = attackResult.Damage[i];
                    m_iRaidCount++;

                    if ( null != result.TargetCreature )
                    {
                        // A pooled DamageInstance is made for each result. FinalAmount is logged
                        // after DoTakeDamage completes, so the log shows the amount after any
                        // changes made while the damage was taken; the instance is then released.
                        DamageInstance damage = DamageInstance.CreateFromPool(result.Damage);
                        CoreTask damageTask = CoreTask.Wrap(result.TargetCreature.DoTakeDamage(damage, attackingCreature.Card.Controller, attackingCreature.Card, false, false, true));
                        if ( damageTask.Prime() )
                        {
                            yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(damageTask);
                        }

                        // Combat Log
                        CombatLog.Instance.LogCombatDamage(attackingCreature, blockingCreature, 0, damage.FinalAmount);
                        CombatLog.Instance.LogTakeDamage(result.TargetCreature, result.Damage, attackResult.Attacker);

                        damage.Release();
                        damage = null;
                    }
                    else
                    {
                        // Damage with no target creature goes to the defending controller, with
                        // the attacker passed as the source.
                        DamageInstance damage = DamageInstance.CreateFromPool(result.Damage);
                        CoreTask damageTask = CoreTask.Wrap(targetController.DoTakeDamage(damage, true, true, attackingCreature, attackingCreature.Card.Controller));
                        if ( damageTask.Prime() )
                        {
                            yield return StartCoroutine(damageTask);
                        }

                        // Combat Log
                        CombatLog.Instance.LogCombatDamage(attackingCreature, targetController.Player, damage.FinalAmount);

                        damage.Release();
                        damage = null;
                    }
                }

                // Looked up again before marking, so the round flag lands on the creature
                // currently on the battlefield.
                attackingCreature = CheckForTransform(attackingCreature);

                // Marks the attacker as having acted in this round, which blocks a repeat attack
                // in the same round.
                attackingCreature.SetDidAttackDuringRound(round, true);

                // Both sides' views are refreshed after the attacker's damage, before the death
                // check.
                UpdateView(false);
                targetController.UpdateView(false);
            }

            // Do death trigger via combat damage
            CoreTask pDeathTask = CoreTask.Wrap(GameController.Instance.DoCheckAlive(null));
		    if ( pDeathTask.Prime() )
		    {
			    yield return StartCoroutine(pDeathTask);
		    }

            // Process blocking creature counter attack
            if ( ( null != blockingCreature ) && ( blockingCreature.CanAttackDuringRound(round) ) )
            {
                // Repeats the test used when conterAttackResult was computed. The two must stay
                // identical, because this loop reads conterAttackResult without a null check. No
                // IsDestroyed test is made, so a blocker destroyed by the attacker's damage still
                // deals the damage computed earlier.
                if ( ( false == blockingCreature.GetDidAttackDuringRound(round) ) || 
                     ( false == Constants.kLimitBlockerRetaliation ) )
                {
                    for ( int i = 0; i < conterAttackResult.Damage.Count; ++i )
                    {
                        // The countdown is paused and restarted around each counter-damage result
                        // outside tutorial encounters.
                        if ( ( false == ApplicationContextProxy.Encounter.IsTutorial ) && 
                             ( GameController.Instance.LoopPreventionSystem.IsCountdownRunning() ) )
                        {
                            GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
                        }

                        DamageResult result = conterAttackResult.Damage[i];

                        // Only results that target a creature are applied. A counter-damage result
                        // without a TargetCreature is skipped, so retaliation never hits the
                        // attacking player here.
                        if ( null != result.TargetCreature )
                        {
                            DamageInstance damage = DamageInstance.CreateFromPool(result.Damage);
                            CoreTask damageTask = CoreTask.Wrap(result.TargetCreature.DoTakeDamage(damage, blockingCreature.Card.Controller, blockingCreature.Card, false, false, true));
                            if ( damageTask.Prime() )
                            {
                                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(damageTask);
                            }

                            // Combat Log
                            CombatLog.Instance.LogCombatDamage(attackingCreature, blockingCreature, damage.FinalAmount, 0);

                            damage.Release();
                            damage = null;
                        }

                        if ( false == ApplicationContextProxy.Encounter.IsTutorial )
                        {
                            GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock", false);
                        }
                    }

                    // Looked up again so the round flag and view refresh apply to the current
                    // forms of both creatures.
                    attackingCreature = CheckForTransform(attackingCreature);
                    blockingCreature = CheckForTransform(blockingCreature);

                    blockingCreature.SetDidAttackDuringRound(round, true);

                    UpdateView(false);
                    targetController.UpdateView(false);

                    // Unlike the attacker's strike, the counterattack is animated after its damage
                    // has been applied.
                    if ( Animated )
                    {
                        if ( ( false == ApplicationContextProxy.Encounter.IsTutorial ) && 
                             ( GameController.Instance.LoopPreventionSystem.IsCountdownRunning() ) )
                        {
                            GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
                        }

                        yield return StartCoroutine(this.BattlefieldView.DoAnimateAttack(conterAttackResult, null, true, false ));

                        if ( false == ApplicationContextProxy.Encounter.IsTutorial )
                        {
                            GameController.Instance.LoopPreventionSystem.StartCountdown("LoopPreventionLock", false);
                        }
                    }
                }
            }

            // When animated, waits BattlefieldView.DelayBetweenAttack seconds before the second
            // death check.
            if ( Animated )
            {
                yield return new WaitForSeconds(this.BattlefieldView.DelayBetweenAttack);
            }

            // Do death trigger
            pDeathTask = CoreTask.Wrap(GameController.Instance.DoCheckAlive(null));
		    if ( pDeathTask.Prime() )
		    {
			    yield return StartCoroutine(pDeathTask);
		    }

            CombatLog.Instance.LogEndCombat();
            // Stopped unconditionally, in tutorial encounters too.
            GameController.Instance.LoopPreventionSystem.StopCountdown("LoopPreventionLock");
        }

        /// <summary>
        /// Calls Regenerate on every creature whose regeneration is active, synchronously;
        /// destroyed creatures are not filtered out.
        /// </summary>
        public IEnumerator DoRegenerateCreatures()
        {
            List<Creature> creatures = GetCreatures();

            for (int i = 0; i < creatures.Count; ++i) 
            {
                if ( creatures[i].IsRegenerationActive ) 
                {
                    creatures[i].Regenerate();
                }
            }
            yield break;
        }

        /// <summary>
        /// Discards destroyed creatures.
        /// </summary>
        /// <returns>a coroutine indicating the process is complete</returns>
        public IEnumerator DoDiscardDestroyedCreatures()
        {
            // Returns at once while combat holds discards back; DoCombat clears the hold before
            // calling this.
            if ( PreventDestroyedCreatureDiscard )
            {
                yield break;
            }

            // Let's discard destroyed creatures!
            List<Creature> creatures = Battlefield.GetDestroyedCreatures();
            // The destroyed list is queried again after each creature is handled, because death
            // triggers can destroy or move other creatures.
            while ( creatures.Count > 0 ) 
            {
                Creature creature = creatures[0];
                // A null entry skips straight to the re-query at the end of the loop.
                if ( null != creature )
                {
                    // A creature already sent to the graveyard this turn is skipped. A copy of the
                    // list without its head is built, so the list returned by the model is not
                    // changed, and the loop continues on the remainder without querying again.
                    if ( true == creature.DestroyedThisTurn )
                    {
                        creatures = new List<Creature>(creatures);
                        creatures.RemoveAt(0);
                        continue;
                    }

                    // Get all charmees
                    Charmed[] charms = creature.GetComponents<Charmed>();
                    // Charm effects are removed before the replacement or graveyard step. The
                    // EffectController fetched here is reused later to strip StatsModifier
                    // effects.
                    EffectController effectController = creature.GetComponent<EffectController>();

                    for ( int i = 0; i < charms.Length; ++i ) 
                    {
                        yield return StartCoroutine(effectController.RemoveEffect(charms[i], false, false));
                    }

                    // The card's current controller is recorded as trigger controller, before any
                    // move changes it.
                    AbilityEventData abilityEventData = new AbilityEventData();
                    abilityEventData.TriggerController = creature.Card.Controller;
                    abilityEventData.TriggerCard = creature.Card;

                    // Check if this has a replacement action ability
                    WouldDieReplacementTrigger replacement = creature.GetActiveReplacementTrigger<WouldDieReplacementTrigger>();
                    // Replacement has priority over default
                    if ( null != replacement )
                    {
                        // No need for custom event data here as for now all replacement file under OnThisDie
                        abilityEventData.SourceCard = creature.Card;
                        // On the replacement path the Instead actions run with the controller's
                        // Selector. The graveyard move, the enchantment clean-up,
                        // DestroyedThisTurn and the die and afterlife triggers are all skipped;
                        // only the location-based clean-up below can still apply.
                        abilityEventData.SourceController = creature.Card.Controller;

                        foreach ( ActionData action in replacement.Instead ) 
                        {
                            if ( ConditionRunner.Check(abilityEventData, action.Conditions, action.HasOptionalConditions) )
                            {
                                ActionRunner pRunner = new ActionRunner(abilityEventData, action);
                                CoreTask pTask = CoreTask.Wrap(pRunner.DoExecute(creature.Card.Controller.Selector));
                                if ( pTask.Prime() )
                                {
                                    yield return StartCoroutine(pTask);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Remove from battlefield to graveyard
                        creature.DestroyedThisTurn = true;


                        // The card goes to its owner's graveyard when it has an owner, otherwise
                        // to its controller's. The graveyard-move trigger then runs through the
                        // controller's CardController.
                        if ( creature.Card.Owner != null )
                        {
                            Player pPlayer = creature.Card.Owner.Player;
                            pPlayer.MoveCardToGraveyard(creature.Card, StackPosition.Last);
                            if ( null != creature.Card.Controller ) 
                            {
                                CoreTask card2Task = CoreTask.Wrap(creature.Card.Controller.CardController.DoTriggerMoveCardToGraveyard(creature.Card));
                                if ( card2Task.Prime() ) {
                                    yield return StartCoroutine(card2Task);
                                }
                            }
                        }
                        else
                        {
                            creature.Card.Controller.Player.MoveCardToGraveyard(creature.Card, StackPosition.Last);
                            if ( null != creature.Card.Controller ) 
                            {
                                CoreTask card3Task = CoreTask.Wrap(creature.Card.Controller.CardController.DoTriggerMoveCardToGraveyard(creature.Card));
                                if ( card3Task.Prime() ) {
                                    yield return StartCoroutine(card3Task);
                                }
                            }
                        }                    

                        // The view's discard animation plays after the model has moved the card.
                        if ( Animated )
                        {
                            CoreTask card4Task = CoreTask.Wrap(this.BattlefieldView.DoDiscardDestroyedCreature(creature));
                            if ( card4Task.Prime() ) 
                            {
                                yield return StartCoroutine(card4Task);
                            }
                        }

                        // Each enchantment still attached through Enchanted is sent to its
                        // controller's graveyard along with the creature.
                        Enchanted[] enchanteds = creature.GetComponents<Enchanted>();
                        for ( int i = 0; i < enchanteds.Length; ++i )
                        {
                            Enchant enchant = enchanteds[i].Source.GetComponent<Enchant>();
                            if ( enchant.Enchanted )
                            {
                                enchanteds[i].Controller.Player.MoveCardToGraveyard(enchanteds[i].Source, StackPosition.Last);
                                if ( null != enchanteds[i].Controller ) 
                                {
                                    CoreTask card5Task = CoreTask.Wrap(enchanteds[i].Controller.CardController.DoTriggerMoveCardToGraveyard(enchanteds[i].Source));
                                    if ( card5Task.Prime() ) {
                                        yield return StartCoroutine(card5Task);
                                    }
                                }
                            }
                        }

                        // Check if there are other triggers
                        CoreTask pTriggerAbilitiesTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityEventData, TriggerType.OnCreatureDie));
					    if ( pTriggerAbilitiesTask.Prime() )
					    {
						    yield return StartCoroutine(pTriggerAbilitiesTask);
					    }

                        // Check trigger after life
                        CoreTask pTriggerAfterlivedAbilitiesTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityEventData, TriggerType.OnAfterlife));
					    if ( pTriggerAfterlivedAbilitiesTask.Prime() )
					    {
						    yield return StartCoroutine(pTriggerAfterlivedAbilitiesTask);
					    }
                    }

                    // Clean-up runs for any card now in the graveyard, exile or out of the game,
                    // whether it got there by default or by a replacement. A replacement that kept
                    // the card on the battlefield skips all of it.
                    if ( ( LocationType.Graveyard == creature.Card.Location ) || ( LocationType.Exile == creature.Card.Location ) || ( LocationType.OutOfGame == creature.Card.Location ) )
                    {
                        CoreTask card6Task = CoreTask.Wrap( creature.Card.Controller.CardController.DoClearCard(creature.Card));
						if ( card6Task.Prime() )
						{
							yield return StartCoroutine(card6Task);
						}

                        // For a back face, the front card on DoubleSidedBase.SourceCard takes the
                        // back face's owner and goes to that player's graveyard, and the back-face
                        // card is parked in the sideboard.
                        if ( CardTransformType.DoubleSidedBack == creature.Card.Data.TransformType ) 
                        {
                            DoubleSidedBase evergreenTransform = creature.GetComponent<DoubleSidedBase>();
                            if ( null != evergreenTransform ) 
                            {
                                Card originalCard = evergreenTransform.SourceCard;
                                originalCard.Owner = creature.Card.Owner;

                                if ( null != originalCard.Owner )
                                {
                                    originalCard.Owner.Player.MoveCardToGraveyard(originalCard, StackPosition.Last);
                                    originalCard.Owner.Player.Sideboard.AddCard(creature.Card, StackPosition.Last);
                                    if ( null != originalCard.Controller ) 
                                    {
                                        CoreTask card7Task = CoreTask.Wrap(originalCard.Controller.CardController.DoTriggerMoveCardToGraveyard(originalCard));
                                        if ( card7Task.Prime() ) {
                                            yield return StartCoroutine(card7Task);
                                        }
                                    }
                                }
                                else
                                {
                                    originalCard.Controller.Player.MoveCardToGraveyard(originalCard, StackPosition.Last);
                                    originalCard.Controller.Player.Sideboard.AddCard(creature.Card, StackPosition.Last);
                                    if ( null != originalCard.Controller ) 
                                    {
                                        CoreTask card8Task = CoreTask.Wrap(originalCard.Controller.CardController.DoTriggerMoveCardToGraveyard(originalCard));
                                        if ( card8Task.Prime() ) {
                                            yield return StartCoroutine(card8Task);
                                        }
                                    }
                                }

                            }
                        }

                        // Stat modifiers on the card are removed with the EffectController fetched
                        // earlier, so none remain on the card after it leaves play.
                        StatsModifier[] vEffects = creature.Card.GetComponents<StatsModifier>();
                        foreach ( StatsModifier pEffect in vEffects )
                        {
                            CoreTask pEffectTask = CoreTask.Wrap( effectController.RemoveEffect(pEffect, false, true) );
                            if ( pEffectTask.Prime() )
                            {
                                yield return StartCoroutine(pEffectTask);
                            }
                        }

                        // Recomputes activated abilities for the card and spawns them through the
                        // player's BoardController, using a view clone of the card from the hand
                        // view.
                        List<ActivatedAbility> activatedAbilities = this.PlayerController.BattlefieldController.Battlefield.UpdateActivatedAbilities(creature.Card);
                        CoreTask pActivatedAbilityTask = CoreTask.Wrap(PlayerController.BoardController.DoSpawnActivatedAbilities(activatedAbilities, this.PlayerController.CardController.CardHandView.GetCardViewClone(creature.Card)));
                        if ( pActivatedAbilityTask.Prime() )
                        {
                            yield return StartCoroutine(pActivatedAbilityTask);
                        }

                        // Check if there are other triggers
                        CoreTask pOnPostTriggerAbilitiesTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityEventData, TriggerType.OnPostCreatureDie));
					    if ( pOnPostTriggerAbilitiesTask.Prime() )
					    {
						    yield return StartCoroutine(pOnPostTriggerAbilitiesTask);
					    }
                    }
                }

                // The re-query picks up creatures destroyed by the triggers above.
                creatures = Battlefield.GetDestroyedCreatures();
            }

            // The view is refreshed once, after the whole batch.
            UpdateView(false);

            if ( creatures.Count > 0 )
            {
                yield return null;
            }

            
        }

        /// <summary>
        /// Clears the SummonedThisTurn flags that DoSummonCreature sets, then refreshes the view.
        /// </summary>
        public IEnumerator DoRemoveSummonedThisTurnFlag()
        {
            Battlefield.RemoveSummonedThisTurnFlag();
            UpdateView(false);

            yield break;
        }

        /// <summary>
        /// Recover all creatures to full life
        /// </summary>
        public IEnumerator DoHealCreaturesStep()
        {
            // Heals every creature through the model, then refreshes the view synchronously.
            Battlefield.HealCreatures();
            UpdateView(false);

            yield break;
        }

        /// <summary>
        /// Asks the player to sacrifice a creature card
        /// </summary>
        /// <param name="card">the source card</param>
        /// <param name="excludeSelf">true if we need to exclude the source card from being forced to self sacrifice</param>
        /// <param name="filter">the filter needed for the sacrifice target</param>
        /// <returns>a coutourine indicating the process is complete</returns>
        public IEnumerator DoSacrifice(Card card, bool excludeSelf, FilterData filter)
        {
            // Asks for exactly one pick: minimum and maximum are both 1, and iNumCardsToPick of 3
            // is passed through to SelectOne unchanged.
            int iMinPickValue = 1;
            int iMaxPickValue = 1;
            int iNumCardsToPick = 3;

            SelectionRequest request = PlayerController.Selector.SelectOne(filter, PlayerController, card, null, excludeSelf, 
                iMinPickValue, iMaxPickValue, iNumCardsToPick, false, "Sacrifice creature", string.Format ("Select {0} to sacrifice", DescriptionGenerator.GetSubject(filter, "card")), 
                string.Empty, true);

            // Polls once per frame until the selection leaves the Active status.
            while ( SelectionStatus.Active == request.Status )
            {
                yield return null;
            }

            // Picked creatures, then supports, then other cards are each sacrificed in turn
            // through DoSacrificeCard.
            for ( int i = 0; i < request.Creatures.Count; ++i )
            {
                CoreTask task = CoreTask.Wrap( DoSacrificeCard(request.Creatures[i].Card ) );
                if ( task.Prime() )
                {
                    yield return StartCoroutine(task);
                }
            }

            for ( int i = 0; i < request.Supports.Count; ++i )
            {
                CoreTask task = CoreTask.Wrap( DoSacrificeCard(request.Supports[i].Card ) );
                if ( task.Prime() )
                {
                    yield return StartCoroutine(task);
                }
            }

            for ( int i = 0; i < request.Cards.Count; ++i )
            {
                CoreTask task = CoreTask.Wrap( DoSacrificeCard(request.Cards[i] ) );
                if ( task.Prime() )
                {
                    yield return StartCoroutine(task);
                }
            }

            UpdateView(false);
        }

        /// <summary>
        /// Do spell effect target sacrifice for the specified card
        /// </summary>
        /// <param name="card">the card to sacrifice</param>
        /// <returns>a couroutine indicating the process is complete</returns>
        public IEnumerator DoSacrificeCard(Card card)
        {
            // Moves the card to this controller's player's graveyard, not necessarily its owner's.
            // The clear task is wrapped here but started only after the graveyard-move trigger
            // finishes.
            this.PlayerController.Player.MoveCardToGraveyard(card, StackPosition.Last);
            {
                CoreTask pTask = CoreTask.Wrap( this.PlayerController.CardController.DoClearCard(card));
                if ( null != card.Controller ) 
                {
                    CoreTask card9Task = CoreTask.Wrap(card.Controller.CardController.DoTriggerMoveCardToGraveyard(card));
                    if ( card9Task.Prime() ) {
                        yield return StartCoroutine(card9Task);
                    }
                }

				if ( pTask.Prime() )
				{
					yield return StartCoroutine(pTask);
				}
            }

            // The view refreshes after the move and clear, with a 0.25 second pause when animated,
            // before any sacrifice triggers run.
            UpdateView(false);

            if ( Animated )
            {
                yield return new WaitForSeconds(.25f);
            }

            if ( null != card )
            {
                // Check if there are other triggers
                AbilityEventData data = new AbilityEventData();
                data.TriggerController = this.PlayerController;
                data.TriggerCard = card;

                // Check if this has a replacement action ability
                WouldSacrificeCardReplacementTrigger replacement = card.GetActiveReplacementTrigger<WouldSacrificeCardReplacementTrigger>();
                // Replacement has priority over default
                if ( null != replacement )
                {
                    data.SourceCard = card;
                    data.SourceController = this.PlayerController;

                    foreach ( ActionData action in replacement.Instead ) 
                    {
                        if ( ConditionRunner.Check(data, action.Conditions, action.HasOptionalConditions) )
                        {
                            ActionRunner pRunner = new ActionRunner(data, action);
                            CoreTask pTask = CoreTask.Wrap(pRunner.DoExecute(this.PlayerController.Selector));
                            if ( pTask.Prime() )
                            {
                                yield return StartCoroutine(pTask);
                            }
                        }
                    }
                }
                else
                {
                    // Without a replacement, OnSacrificeCard triggers fire first, then each
                    // AdditionalSacrificeCardActionTrigger's actions that pass their conditions.
                    CoreTask pDefaultTriggerTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(data, TriggerType.OnSacrificeCard));
			        if ( pDefaultTriggerTask.Prime() )
			        {
				        yield return StartCoroutine(pDefaultTriggerTask);
			        }

                    // Process additional
                    AdditionalSacrificeCardActionTrigger[] additionalTriggers = card.GetComponents<AdditionalSacrificeCardActionTrigger>();
                    for ( int i = 0; i < additionalTriggers.Length; ++i )
                    {
                        AbilityEventData additionalAbilityEventData = new AbilityEventData();
                        additionalAbilityEventData.TriggerController = this.PlayerController;
                        additionalAbilityEventData.TriggerCard = card;
                        additionalAbilityEventData.SourceCard = card;
                        additionalAbilityEventData.SourceController = this.PlayerController;

                        foreach ( ActionData action in additionalTriggers[i].AdditionalActions ) 
                        {
                            if ( ConditionRunner.Check(additionalAbilityEventData, action.Conditions, action.HasOptionalConditions) )
                            {
                                ActionRunner runner = new ActionRunner(additionalAbilityEventData, action);
                                CoreTask task = CoreTask.Wrap(runner.DoExecute(this.PlayerController.Selector));
                                if ( task.Prime() ) 
                                {
                                    yield return StartCoroutine(task);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects every ActivatedAbility component on the card and despawns them through the
        /// game-wide BoardController.
        /// </summary>
        public IEnumerator DoRemoveActivatedAbilitiesForCard(Card card)
        {
            ActivatedAbility[] activatedAbilities = card.GetComponents<ActivatedAbility>();
            CoreTask pActivatedAbilityTask = CoreTask.Wrap(GameController.Instance.BoardController.DoDespawnActivatedAbilities(new List<ActivatedAbility>(activatedAbilities)));
            if ( pActivatedAbilityTask.Prime() )
            {
                yield return StartCoroutine(pActivatedAbilityTask);
            }
        }

        /// <summary>
        /// Processes effects that allow creatures to transform; check if the specified creature is in the sideboard with double
        /// sided transform and if the other card is in play, change active creature with the other card
        /// </summary>
        /// <param name="creature">original creature</param>
        /// <returns>the transformed creature, or the original creature if unchanged</returns>
        private Creature CheckForTransform(Creature creature) 
        {
            // Null goes in and null comes out, so callers may pass a missing blocker.
            if ( null == creature )
            {
                return null;
            }

            // Only a creature now in the sideboard is swapped. It needs a DoubleSidedBase whose
            // SourceCard is on the battlefield, and then the Creature on that source card is
            // returned. In every other case, including a destroyed or exiled creature, the same
            // creature comes back.
            if ( creature.Card.Location == LocationType.Sideboard ) 
            {
                DoubleSidedBase evergreen = creature.GetComponent<DoubleSidedBase>();
                if ( ( null != evergreen ) && ( evergreen.SourceCard.Location == LocationType.Battlefield ) ) 
                {
                    return evergreen.SourceCard.GetComponent<Creature>();
                }
            }

            return creature;
        }

        /// <summary>
        /// Static, so every BattlefieldController draws from one counter starting at 0.
        /// DoSummonCreature draws a new value for each creature, and DoTransformCreature copies the
        /// old one instead.
        /// </summary>
        private static readonly AutoNumber _ageGenerator = new AutoNumber(0);
    }
}
