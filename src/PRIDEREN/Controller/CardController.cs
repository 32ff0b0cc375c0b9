/*
 * Moves one player's cards between hand, library, graveyard, exile, staging and battlefield, and
 * drives casting, drawing, discarding and transforming as Unity coroutines. Nearly every step
 * wraps a sub-coroutine in CoreTask, calls Prime, and yields StartCoroutine on it only when Prime
 * returns true, so the steps run strictly one after another. Zone moves raise trigger types on
 * GameController. When a card carries a matching replacement trigger, that trigger's Instead
 * action list runs in place of the usual triggers. Graveyard and exile changes only set dirty
 * flags, which Update turns into one tab redraw on the next frame. The static helpers at the end
 * collect, exile and re-attach banding tokens during a creature cast.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Lorrorio.Core;

using UnityEngine;
using UnityEngine.UI;

using PRIDEREN.Abilities;
using PRIDEREN.Actions;
using PRIDEREN.Conditions;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.LoopPrevention;
using PRIDEREN.Model;
using PRIDEREN.Selectors;
using PRIDEREN.Service;
using PRIDEREN.Utilities;
using PRIDEREN.View;

namespace PRIDEREN.Controller
{
    /// <summary>
    /// Unity component that sits on the same object as a PlayerController, which it finds with
    /// GetComponent. All zone contents live on Player and its stacks. This class keeps only
    /// per-turn autocast bans, the set of cards cast, the ascend flag, the last drawn card and
    /// pending view-refresh flags.
    /// </summary>
    public class CardController : ControllerBase
    {
        #region Public Classes
        /// <summary>
        /// Pairs a token creature that will join a banding caster with the number of reinforcements
        /// it had when GetSlaveBandingCard collected it. ReinforceBandingCards adds that number to
        /// the caster after the token has been exiled, so the count must be captured before the
        /// exile.
        /// </summary>
        public class BandingTarget
        {
            public Card m_pCard;
            /// <summary>
            /// Reinforcement count read by GameUtility.GetNumberOfReinforcements at collection
            /// time. It is added on top of the Reinforced effect created for this token.
            /// </summary>
            public int m_iReinforces;

            public BandingTarget( Card pCard, int iReinforces )
            {
                m_pCard = pCard;
                m_iReinforces = iReinforces;
            }
        }
        #endregion Public Classes

        #region Private member variables
        /// <summary>
        /// Cards that autocast must skip until DoAutoCastCards clears the set at the start of its
        /// next round. Cards are added when a pre-cast popup is declined, when a cast is cancelled,
        /// when a spell's cast ability errors, and when a required reclaim frees no slot.
        /// IsAutoCastDisabledForTurn exposes the set.
        /// </summary>
        private readonly HashSet<Card> _autocastDisableForTurn = new HashSet<Card>();
        /// <summary>
        /// Cards whose cast ability DoCastCard ran. Because it is a set, a card cast twice appears
        /// once. It is emptied only through ClearCardsCastLastTurnList.
        /// </summary>
        private readonly HashSet<Card> _cardsCastLastTurn = new HashSet<Card>();
        /// <summary>
        /// Static, so one count is shared by every CardController. It counts human support casts
        /// until it exceeds 5. After that, each further human support cast offers the
        /// support-ownership tutorial.
        /// </summary>
        private static int SupportCast = 0;
        /// <summary>
        /// Backing field for the lazily resolved PlayerController property.
        /// </summary>
        private PlayerController _playerController;

        /// <summary>
        /// Set by AscendPlaneswalker. While it is true, UpdateAscendState returns at once. Nothing
        /// in this class sets it back to false.
        /// </summary>
        private bool m_bAscendActive = false;
        /// <summary>
        /// Dirty flags raised by the graveyard and exile OnCardAdded listeners and by
        /// DoMoveCardToExile. Update consumes each flag once per frame, so several cards added in
        /// the same frame cause only one tab refresh.
        /// </summary>
        private bool m_bUpdateGraveyard = false;
        private bool m_bUpdateExile = false;
        /// <summary>
        /// Card produced by the last DoDrawCard that had no target group. It is reset to null at
        /// the start of each draw, so it stays null when the draw was replaced or produced no card.
        /// </summary>
        private Card m_pCardResult = null;
        /// <summary>
        /// Fetched once in Start from the service locator. DoCastCard passes it to the pre-cast
        /// hand animation.
        /// </summary>
        private CardVisualAidSettings m_pCardVisualAidSettings = null;
        /// <summary>
        /// Static, like SupportCast. The first cancelled human cast only raises it to 1. From then
        /// on, each cancel of a cast ability, or each reclaim that frees no slot, offers the
        /// autocast-off tutorial and the counter no longer changes.
        /// </summary>
        private static int CastCancel = 0;
        #endregion Private member variables

        #region Public properties

        public Player Player { get; set; }
        public UGUIZoneView ZoneView { get; set; }
        public UGUICardHandViewBase CardHandView { get; set; }
        public UGUIMiniCardHandView MiniCardHandView { get; set; }
        public UGUIOpenCardGraveyardView CardGraveyardView { get; set; }
        public UGUIOpenCardLibraryView CardLibraryView { get; set; }

        /// <summary>
        /// Resolved with GetComponent on first access and cached in _playerController for later
        /// calls.
        /// </summary>
        public PlayerController PlayerController
        {
            get
            {
                if ( null == _playerController )
                {
                    _playerController = GetComponent<PlayerController>( );
                }
                return _playerController;
            }
        }
        #endregion Public properties

        #region Main Methods
        /// <summary>
        /// See if the controller if ascendActive
        /// </summary>
        public bool IsAscendActive( )
        {
            // Becomes true once the ascend requirement has been met, through AscendPlaneswalker.
            return m_bAscendActive;
        }

        /// <summary>
        /// Get the result of the card draw
        /// </summary>
        public Card GetCardResult( )
        {
            // Valid after a DoDrawCard without a target group has finished. It is null if that
            // draw was replaced or drew nothing.
            return m_pCardResult;
        }

        /// <summary>
        /// Shows the hand with input disabled and draws every view once. It then subscribes to
        /// graveyard and exile additions so those tabs refresh through the dirty flags. Player,
        /// ZoneView and CardHandView must be assigned before Start runs, because they are used
        /// without null checks here.
        /// </summary>
        private void Start( )
        {
            ZoneView.ShowHand( );
            CardHandView.SetInteractable( false );

            UpdateView( false );

            Player.Graveyard.OnCardAdded.AddListener( OnGraveyardChange );
            Player.Exile.OnCardAdded.AddListener( OnExileChange );

            // @hack get the cached version of the visualaid settings as we use it alot to check specific things
            if ( m_pCardVisualAidSettings == null )
            {
                // Cached because DoCastCard hands these settings to every pre-cast animation.
                m_pCardVisualAidSettings = ApplicationContextProxy.ServiceLocator.Get<CardVisualAidSettings>( );
            }
        }

        /// <summary>
        /// Applies the redraws requested since the last frame. Each flag is cleared before its
        /// refresh, so a card added during the refresh marks the tab dirty again for the next frame
        /// instead of being lost.
        /// </summary>
        protected override void Update( )
        {
            base.Update( );

            if ( m_bUpdateGraveyard )
            {
                m_bUpdateGraveyard = false;

                UpdateGraveyard( );
            }

            if ( m_bUpdateExile )
            {
                m_bUpdateExile = false;

                UpdateExile( );
            }
        }

        /// <summary>
        /// Rebuilds card views from the model. While the hand view is active, the valid-target,
        /// uncastable and raid-ready highlights are recomputed before the hand cards are pushed, so
        /// the new views get fresh flags. The graveyard and library views are only filled while
        /// their GameObjects are active in the hierarchy.
        /// </summary>
        protected override void OnUpdateView( )
        {
            if ( null != CardHandView
                && CardHandView.gameObject.activeInHierarchy )
            {
                CardHandView.SetPlayerId( Player.Id );
                CheckValidTarget( );

                CheckUncastableCard( );

                //Update Raid after playing card
                if ( !MiniCardHandView.IsHideTypes( ) )
                {
                    // Raid highlighting is refreshed only while the mini hand view shows card
                    // types.
                    CheckRaidCard( );
                }

                // Pushes the hand list last, after the highlight passes above have set each card's
                // flags.
                CardHandView.SetCardsInLocation( LocationType.Hand, Player.Hand.GetCards( ) );
            }

            if ( null != MiniCardHandView )
            {
                // Mirrors the full hand view's card views rather than the model, so it reflects
                // whatever CardHandView last built.
                MiniCardHandView.SetCards( CardHandView.CardViews );
            }

            if ( null != CardGraveyardView
                && CardGraveyardView.gameObject.activeInHierarchy )
            {
                CardGraveyardView.SetPlayerId( Player.Id );
                CardGraveyardView.SetCards( Player.Graveyard.GetCards( ) );
            }

            if ( null != CardLibraryView
                && CardLibraryView.gameObject.activeInHierarchy )
            {
                CardLibraryView.SetPlayerId( Player.Id );
                CardLibraryView.SetCards( Player.Library.GetCards( ) );
            }
        }

        /// <summary>
        /// True as soon as any hand card reports IsReadyToCast. An empty hand gives false.
        /// </summary>
        public bool HasReadyToCastCards( )
        {
            List<Card> Cards = Player.Hand.GetCards( );
            for ( int i = 0; i < Cards.Count; i++ )
            {
                if ( Cards[i].Castable.IsReadyToCast )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Like HasReadyToCastCards, but also requires the card's category, derived from its data
        /// types by FilterUtilities, to equal the requested one.
        /// </summary>
        public bool HasReadyToCastCardsOfType( CardCategory type )
        {
            List<Card> Cards = Player.Hand.GetCards( );
            for ( int i = 0; i < Cards.Count; i++ )
            {
                if ( Cards[i].Castable.IsReadyToCast )
                {
                    CardCategory Category = FilterUtilities.GetCategoryFromTypes( Cards[i].Data.Types );
                    if ( Category == type )
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first hand card whose awaken progress is exactly 1, or null. A card at 0.99
        /// does not count, and the result is a card rather than a bool.
        /// </summary>
        public Card HasAwakenReadyToCast( )
        {
            List<Card> Cards = Player.Hand.GetCards( );
            for ( int i = 0; i < Cards.Count; i++ )
            {
                if ( Cards[i].Mana.AwakenProgress == 1f )
                {
                    return Cards[i];
                }
            }
            return null;
        }

        /// <summary>
        /// True if any hand card reports IsCastable. This flag is separate from the IsReadyToCast
        /// flag used by the methods above.
        /// </summary>
        public bool HasCastableCards( )
        {
            List<Card> Cards = Player.Hand.GetCards( );
            for ( int i = 0; i < Cards.Count; i++ )
            {
                if ( Cards[i].Castable.IsCastable )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if any hand card reports IsAutoCastable. It ignores valid targets and the per-turn
        /// bans that DoAutoCastCards also checks.
        /// </summary>
        public bool HasAutoCastableCards( )
        {
            List<Card> Cards = Player.Hand.GetCards( );
            for ( int i = 0; i < Cards.Count; i++ )
            {
                if ( Cards[i].Castable.IsAutoCastable )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Membership is by card object, for the current autocast round only.
        /// </summary>
        public bool IsAutoCastDisabledForTurn( Card card )
        {
            return _autocastDisableForTurn.Contains( card );
        }

        /// <summary>
        /// Looks the id up through Player.FindCard, while GetCardFromHand restricts the search to
        /// the hand.
        /// </summary>
        public Card GetCard( string id )
        {
            return Player.FindCard( id );
        }

        public List<Card> GetCards( )
        {
            return Player.Hand.GetCards( );
        }

        public Card GetCardFromHand( string id )
        {
            return Player.Hand.FindCard( id );
        }
        #endregion Main Methods

        #region Coroutines
        /// <summary>
        /// Shuffles unless the encounter's CannotShuffleDeck rule covers this side. The rule's
        /// Player flag blocks the human controller and its Opponent flag blocks the AI. For
        /// example, with Player true and Opponent false, the human skips the shuffle while the AI
        /// still shuffles. The view is redrawn either way.
        /// </summary>
        public IEnumerator DoShuffleLibrary( )
        {
            EncounterSpecialRuleData pCannotShuffle = ApplicationContextProxy.Encounter.GetSpecialRuleByType( EncounterSpecialRulesType.CannotShuffleDeck );
            if ( pCannotShuffle == null || ( ( !PlayerController.IsHumanPlayer( ) && !pCannotShuffle.Opponent ) || ( !pCannotShuffle.Player && PlayerController.IsHumanPlayer( ) ) ) )
            {
                Player.ShuffleLibrary( );
            }

            UpdateView( false );

            yield break;
        }

        /// <summary>
        /// Fires the enter-graveyard-from-anywhere triggers for a card that has just reached the
        /// graveyard, either as a pre pass (bPost false) or a post pass (bPost true). Tokens fire
        /// nothing in either pass.
        /// </summary>
        public IEnumerator DoTriggerMoveCardToGraveyard( Card card, bool bPost = false )
        {
            if ( card.IsToken )
            {
                yield break;
            }

            AbilityEventData tAbilityEventData = new AbilityEventData( );
            tAbilityEventData.SourceCard = card;
            tAbilityEventData.SourceController = PlayerController;
            tAbilityEventData.TriggerController = PlayerController;
            tAbilityEventData.TriggerCard = card;

            TriggerType eTrigger;

            if ( bPost )
            {
                eTrigger = TriggerType.OnPostEnterGraveyardFromAnywhere;
            }
            else
            {
                eTrigger = TriggerType.OnEnterGraveyardFromAnywhere;
            }

            CoreTask task = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( tAbilityEventData, eTrigger, true ) );
            if ( task.Prime( ) )
            {
                yield return StartCoroutine( task );
            }

            // The post pass also raises the post-casting tutorial event. The pre pass instead
            // raises the graveyard tutorial event, stopping the loop-prevention countdown while
            // that tutorial runs and restarting it afterwards outside tutorial encounters.
            if ( bPost )
            {
                task = CoreTask.Wrap( GameController.Instance.TutorialController.OnPostCastingCardTutorialEvent( card, PlayerController ) );
                if ( task.Prime( ) )
                {
                    yield return StartCoroutine( task );
                }
            }
            else
            {
                if ( ApplicationContextProxy.Encounter.IsTutorial == false && GameController.Instance.LoopPreventionSystem.IsCountdownRunning( ) )
                {
                    GameController.Instance.LoopPreventionSystem.StopCountdown( "LoopPreventionLock" );
                }
                task = CoreTask.Wrap( GameController.Instance.TutorialController.OnCardEnterGraveyard( ) );
                if ( task.IsValid( ) && task.Prime( ) )
                {
                    yield return StartCoroutine( task );
                }
                if ( ApplicationContextProxy.Encounter.IsTutorial == false )
                {
                    GameController.Instance.LoopPreventionSystem.StartCountdown( "LoopPreventionLock", false );
                }
            }
        }

        /// <summary>
        /// Moves a card to the graveyard and runs everything tied to that move, in this order:
        /// support-destroyed replacement or triggers, the model move, the pre
        /// graveyard-from-anywhere pass, clearing the card, folding a double-sided or aftermath
        /// face back into its source, enter-graveyard replacement or triggers for cards that left
        /// the battlefield, refreshing activated abilities, and the post pass. Passing updateView
        /// false lets a caller such as DoDiscardCard do its own redraw.
        /// </summary>
        public IEnumerator DoMoveCardToGraveyard( Card card, StackPosition position = StackPosition.Last, bool updateView = true, bool bTriggerOnEnterGraveyard = true )
        {
            // Captured before the move. Cards in the Backboard are on the battlefield only as
            // reinforcements of another card, so they count as not leaving the battlefield and
            // raise no support-destroyed or enter-graveyard triggers.
            bool previouslyInBattlefield = card.Location == LocationType.Battlefield && !card.Controller.Player.Backboard.Contains( card );

            AbilityEventData abilityEventDataSupportDestroyed = new AbilityEventData( );
            abilityEventDataSupportDestroyed.SourceCard = card;
            abilityEventDataSupportDestroyed.SourceController = PlayerController;
            abilityEventDataSupportDestroyed.TriggerController = PlayerController;
            abilityEventDataSupportDestroyed.TriggerCard = card;

            CoreTask task;

            // Apply any replacement effects first
            if ( previouslyInBattlefield && card.IsSupport )
            {
                // A support-destroyed replacement takes over completely. Its Instead actions whose
                // conditions pass run with the card controller's selector, and the method then
                // ends without moving the card or firing any graveyard trigger.
                WouldSupportDestroyedReplacementTrigger replacementSupportDie = card.GetActiveReplacementTrigger<WouldSupportDestroyedReplacementTrigger>( );
                if ( replacementSupportDie != null )
                {
                    List<ActionData> lInstead = replacementSupportDie.Instead;
                    foreach ( ActionData instead in lInstead )
                    {
                        if ( ConditionRunner.Check( abilityEventDataSupportDestroyed, instead.Conditions, instead.HasOptionalConditions, true ) )
                        {
                            task = CoreTask.Wrap( new ActionRunner( abilityEventDataSupportDestroyed, instead, null, false ).DoExecute( card.Controller.Selector ) );
                            if ( task.Prime( ) )
                            {
                                yield return StartCoroutine( task );
                            }
                        }
                    }
                    yield break;
                }

                // Without a replacement, the OnSupportDestroyed triggers and the card's
                // AdditionalSupportDestroyActionTrigger components run while the card is still on
                // the battlefield.
                task = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( abilityEventDataSupportDestroyed, TriggerType.OnSupportDestroyed, true ) );
                if ( task.Prime( ) )
                {
                    yield return StartCoroutine( task );
                }

                task = CoreTask.Wrap( ProcessAdditionalTriggers<AdditionalSupportDestroyActionTrigger>( abilityEventDataSupportDestroyed.TriggerCard, abilityEventDataSupportDestroyed.TriggerController ) );
                if ( task.Prime( ) )
                {
                    yield return StartCoroutine( task );
                }
            }

            // The model move happens first, so the pre pass below already sees the card in the
            // graveyard.
            Player.MoveCardToGraveyard( card, position );

            task = CoreTask.Wrap( DoTriggerMoveCardToGraveyard( card ) );
            if ( task.Prime( ) )
            {
                yield return StartCoroutine( task );
            }

            // Clears the card but keeps its stored mana (false); awaken mana is cleared (true).
            task = CoreTask.Wrap( DoClearCard( card, false, true ) );
            if ( task.Prime( ) )
            {
                yield return StartCoroutine( task );
            }

            if ( updateView )
            {
                UpdateView( false );
            }

            if ( null != card )
            {
                // A double-sided back face is not kept as such. Its source card takes the owner
                // and is moved to the graveyard, the back face is added to the sideboard, and card
                // is switched to the source. From this point the triggers and the post pass refer
                // to the source.
                if ( card.Data.TransformType == CardTransformType.DoubleSidedBack )
                {
                    var ds = card.GetComponent<DoubleSidedBase>( );
                    if ( ds != null )
                    {
                        var source = ds.SourceCard;
                        source.Owner = card.Owner;

                        Player.MoveCardToGraveyard( source, position );
                        Player.Sideboard.AddCard( card, StackPosition.Last );

                        card = source;
                    }
                }
                else if ( card.Data.TransformType == CardTransformType.DoubleSidedFront )
                {
                    // A front face that carries an Aftermath component is folded back the same
                    // way, through that component's SourceCard.
                    var ds = card.GetComponent<Aftermath>( );
                    if ( ds != null )
                    {
                        var source = ds.SourceCard;
                        source.Owner = card.Owner;
                        Player.MoveCardToGraveyard( source, position );
                        Player.Sideboard.AddCard( card, StackPosition.Last );

                        card = source;
                    }
                }

                // Only non-token cards that left the battlefield get enter-graveyard handling. A
                // WouldEnterGraveyard replacement runs its Instead actions in place of both the
                // OnEnterGraveyard triggers and the additional enter-graveyard actions. Without a
                // replacement, bTriggerOnEnterGraveyard false suppresses only the OnEnterGraveyard
                // triggers.
                if ( previouslyInBattlefield && !card.IsToken )
                {
                    AbilityEventData abilityEventData = new AbilityEventData( );
                    abilityEventData.SourceCard = card;
                    abilityEventData.SourceController = PlayerController;
                    abilityEventData.TriggerController = PlayerController;
                    abilityEventData.TriggerCard = card;

                    WouldEnterGraveyardReplacementTrigger replacement = card.GetActiveReplacementTrigger<WouldEnterGraveyardReplacementTrigger>( );
                    if ( null != replacement )
                    {
                        List<ActionData> lInstead = replacement.Instead;
                        foreach ( ActionData instead in lInstead )
                        {
                            if ( ConditionRunner.Check( abilityEventData, instead.Conditions, instead.HasOptionalConditions, true ) )
                            {
                                task = CoreTask.Wrap( new ActionRunner( abilityEventData, instead, null, false ).DoExecute( PlayerController.Selector ) );
                                if ( task.Prime( ) )
                                {
                                    yield return StartCoroutine( task );
                                }
                            }
                        }
                    }
                    else
                    {
                        if ( bTriggerOnEnterGraveyard )
                        {
                            task = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( abilityEventData, TriggerType.OnEnterGraveyard, true ) );
                            if ( task.Prime( ) )
                            {
                                yield return StartCoroutine( task );
                            }
                        }

                        task = CoreTask.Wrap( ProcessAdditionalTriggers<AdditionalEnterGraveyardActionTrigger>( card, PlayerController ) );
                        if ( task.Prime( ) )
                        {
                            yield return StartCoroutine( task );
                        }
                    }
                }

                // Asks the battlefield which activated abilities this card now offers from its new
                // zone, and has the board spawn them.
                List<ActivatedAbility> lActivatedAbilities = PlayerController.BattlefieldController.Battlefield.UpdateActivatedAbilities( card );

                task = CoreTask.Wrap( PlayerController.BoardController.DoSpawnActivatedAbilities( lActivatedAbilities ) );
                if ( task.Prime( ) )
                {
                    yield return StartCoroutine( task );
                }
                if ( updateView )
                {
                    UpdateView( true );
                }
            }

            // The post pass runs even when updateView is false. It refers to the source card when
            // a face was swapped above.
            task = CoreTask.Wrap( DoTriggerMoveCardToGraveyard( card,true ) );
            if ( task.Prime( ) )
            {
                yield return StartCoroutine( task );
            }
        }

        /// <summary>
        /// Puts a card into the library at the given position, using the source card in place of a
        /// double-sided back face (the back face goes to the sideboard). The card is then cleared,
        /// including stored and awaken mana. Unlike the graveyard path, no triggers fire.
        /// </summary>
        public IEnumerator DoMoveCardToLibrary( Card card, StackPosition position = StackPosition.Last )
        {
            if ( card.Data.TransformType == CardTransformType.DoubleSidedBack )
            {
                var ds = card.GetComponent<DoubleSidedBase>( );
                if ( ds != null )
                {
                    var source = ds.SourceCard;
                    source.Owner = card.Owner;

                    Player.MoveCardToLibrary( source, position );
                    Player.Sideboard.AddCard( card, StackPosition.Last );
                }
            }
            else
            {
                Player.MoveCardToLibrary( card, position );

                UpdateView( false );
            }

            CoreTask task = CoreTask.Wrap( DoClearCard( card, true, true ) );
            if ( task.Prime( ) )
            {
                yield return StartCoroutine( task );
            }

            yield break;
        }

        /// <summary>
        /// Exiles a card, unless a WouldEnterExile replacement supplies Instead actions. In that
        /// case only those actions run and nothing else happens. Otherwise the order is: optional
        /// cycle payment, OnIsAboutToBeExiled, the model move and the card's own OnExiled,
        /// manual-exile mana transfer, VFX, OnExiled triggers, cycle triggers, clearing, static
        /// abilities, redraw. bTriggerOnExiled false suppresses both exile trigger passes but not
        /// the cycle trigger.
        /// </summary>
        public IEnumerator DoMoveCardToExile( Card card, Transform animationParent = null, bool manual = false, bool bTriggerOnExiled = true )
        {
            AbilityEventData abilityEventData = new AbilityEventData( );
            abilityEventData.SourceCard = card;
            abilityEventData.SourceController = PlayerController;
            abilityEventData.TriggerController = PlayerController;
            abilityEventData.TriggerCard = card;
            WouldEnterExileReplacementTrigger replacement = card.GetActiveReplacementTrigger<WouldEnterExileReplacementTrigger>( );

            if ( replacement != null )
            {
                List<ActionData> lInstead = replacement.Instead;
                foreach ( ActionData instead in lInstead )
                {
                    if ( ConditionRunner.Check( abilityEventData, instead.Conditions, instead.HasOptionalConditions, true ) )
                    {
                        CoreTask task = CoreTask.Wrap( new ActionRunner( abilityEventData, instead, null, false ).DoExecute( PlayerController.Selector ) );
                        if ( task.Prime( ) )
                        {
                            yield return StartCoroutine( task );
                        }
                    }

                }
            }
            else
            {
                // Cycling applies only to a manual exile of a card with a Cycle component, and
                // only when the controller's total mana covers the cost. For example, a total of 4
                // with cost 3 removes 3 from cards and marks the exile as a cycle. A total of 2
                // exiles the card without cycling and without payment.
                Cycle cycle = card.GetComponent<Cycle>( );
                bool doCycle = false;
                if ( manual && cycle != null )
                {
                    int mana = PlayerController.ManaController.GetTotalMana( );
                    if ( mana >= cycle.Cost )
                    {
                        PlayerController.ManaController.RemoveManaFromCards( cycle.Cost );
                        doCycle = true;
                    }
                }

                if ( bTriggerOnExiled )
                {
                    CoreTask task = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( abilityEventData, TriggerType.OnIsAboutToBeExiled, true ) );
                    if ( task.Prime( ) )
                    {
                        yield return StartCoroutine( task );
                    }
                }

                // card.OnExiled runs on the card right after the model move. OnExileChange only
                // marks the exile tab dirty for the next Update.
                Player.MoveCardToExile( card );
                card.OnExiled( );

                OnExileChange( card );

                // Manual exiles pass the card's accumulated mana on to graveyard cards through
                // OnManualExile.
                if ( manual )
                {
                    CoreTask task = CoreTask.Wrap( OnManualExile( card ) );
                    if ( task.Prime( ) )
                    {
                        yield return StartCoroutine( task );
                    }
                }

                if ( Animated && null != animationParent )
                {
                    // The exile VFX needs both animation on and a parent transform. Triggers and
                    // the model are unaffected when either is missing.
                    VFXFactory.Instance.CreateExileAction( animationParent );
                }

                if ( bTriggerOnExiled )
                {
                    CoreTask task = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( abilityEventData, TriggerType.OnExiled, true ) );
                    if ( task.Prime( ) )
                    {
                        yield return StartCoroutine( task );
                    }
                }

                // The cycle trigger gets a fresh event data object, so values set on the earlier
                // one during the exile triggers do not carry over.
                if ( doCycle )
                {
                    CombatLog.Instance.LogCycleCard( Player, card );

                    abilityEventData = new AbilityEventData( );
                    abilityEventData.SourceCard = card;
                    abilityEventData.SourceController = PlayerController;
                    abilityEventData.TriggerController = PlayerController;
                    abilityEventData.TriggerCard = card;
                    CoreTask task = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( abilityEventData, TriggerType.OnCycle, true ) );
                    if ( task.Prime( ) )
                    {
                        yield return StartCoroutine( task );
                    }
                }

                // Triggers above may have moved the card elsewhere, so it is cleared only if it is
                // still in exile. Clearing keeps stored mana and clears awaken mana.
                if ( card.Location == LocationType.Exile )
                {
                    CoreTask task = CoreTask.Wrap( DoClearCard( card, false, true ) );
                    if ( task.Prime( ) )
                    {
                        yield return StartCoroutine( task );
                    }
                }

                // Static abilities are recomputed once the exile is settled. This coroutine runs
                // on CoroutineHelper's object rather than on this controller.
                CoreTask staticTask = CoreTask.Wrap( GameController.Instance.DoStaticAbilities( ) );
                if ( staticTask.Prime( ) )
                {
                    yield return CoroutineHelper.Instance.StartCoroutine( staticTask );
                }

                UpdateView( false );
            }
        }

        /// <summary>
        /// Turns the mana counters accumulated on a manually exiled card into colorless mana on
        /// graveyard cards that can be cast from the graveyard, filling them in list order.
        /// GameUtility.AddManaToCard returns the amount it could not place. For example, with 5
        /// counters, a first card that takes 3 leaves 2 for the next card, and the loop stops once
        /// the remainder reaches 0.
        /// </summary>
        protected IEnumerator OnManualExile( Card pExiledCard )
        {
            int iTotalCounters = ManaUtilities.GetTotalManaAccumulated( pExiledCard.Mana.Accumulated );
            if ( iTotalCounters > 0 )
            {
                List<Card> lCards = Player.Graveyard.FindCards( delegate(Card pCard )
                {
                    return GameUtility.CanBeCastFromGraveyard( pCard );
                } );
                // bFullyAccumulated becomes true when any card accepted at least one counter,
                // meaning the remainder changed.
                int iRemainingCounters = iTotalCounters;
                bool bFullyAccumulated = false;

                foreach ( Card pCard in lCards )
                {
                    if ( iRemainingCounters <= 0 )
                    {
                        break;
                    }

                    int iRemainder = GameUtility.AddManaToCard( pCard, ManaColor.Colorless, iRemainingCounters );
                    if ( iRemainder != iRemainingCounters )
                    {
                        bFullyAccumulated = true;
                    }

                    iRemainingCounters = iRemainder;
                }

                // If any card took mana, a mana trail flies from the exile drop zone of the card's
                // view to the graveyard tab. It is started without being awaited, so the exile
                // continues while it plays.
                if ( bFullyAccumulated )
                {
                    UGUILocationView pGraveyard = pExiledCard.Controller.CardController.CardHandView.GetLocationViewTab( LocationType.Graveyard );
                    ExileController pExileController = pExiledCard.Controller.CardController.CardHandView.GetCardView( pExiledCard ).ExileController;
                    GemType eGemType = GemType.Colorless;
                    Vector3 vStartPoint = pExileController.DropZoneTransform.position;
                    Vector3 vEndPoint = pGraveyard.transform.position;
                    // Curve side passed to the bezier mover: -1 for the controller at player index
                    // 0, 1 otherwise.
                    int iSigned = PlayerController.GameController.GetIndexForPlayer( PlayerController.Player ) == 0 ? -1 : 1;
                    Transform tManaTrail = BoardViewFactory.Instance.CreateManaTrail( eGemType, vStartPoint );
                    MoveWithRandomBezierCurve pMoveScript = tManaTrail.GetComponent<MoveWithRandomBezierCurve>( );
                    CoreTask pTask = CoreTask.Wrap( pMoveScript.MoveToTarget( vEndPoint, iSigned ) );

                    StartCoroutine( pTask );
                }
            }

            yield break;
        }
        #endregion Coroutines

        #region Graveyard changes
        /// <summary>
        /// Listener on Player.Graveyard.OnCardAdded. DoCastCard also calls it directly after moving
        /// cards out of the graveyard. Only the dirty flag is set, and the card argument is not
        /// used.
        /// </summary>
        public void OnGraveyardChange( Card card )
        {
            m_bUpdateGraveyard = true;
        }

        /// <summary>
        /// Pushes the whole graveyard to the hand view's graveyard tab.
        /// </summary>
        private void UpdateGraveyard( )
        {
            CardHandView.SetCardsInLocation( LocationType.Graveyard, Player.Graveyard.GetCards( ) );
        }

        /// <summary>
        /// Listener on Player.Exile.OnCardAdded, also called by DoMoveCardToExile. It only sets the
        /// dirty flag.
        /// </summary>
        public void OnExileChange( Card card )
        {
            m_bUpdateExile = true;
        }

        private void UpdateExile( )
        {
            CardHandView.SetCardsInLocation( LocationType.Exile, Player.Exile.GetCards( ) );
        }
        #endregion Graveyard changes

        #region Animations
        /// <summary>
        /// Draws the opening hand and fills the hand, graveyard and exile tabs. Under the
        /// encounter's CardsAlreadyInBattlefield rule, it then puts creature and support cards from
        /// that hand straight onto the battlefield. The rule's Player and Opponent flags choose the
        /// sides it applies to, and Count or OpponentCount caps how many cards are placed. With
        /// Count 2, only the first two eligible cards of a human's hand are placed.
        /// </summary>
        public IEnumerator DoDrawStartingHand( )
        {
            List<Card> cards = Player.DrawStartingHand( PlayerController );

            CardHandView.SetCards( cards );
            CardHandView.SetVisibleTab( LocationType.Hand, true );
            CardHandView.SetCardsInLocation( LocationType.Graveyard, Player.Graveyard.GetCards( ) );
            CardHandView.SetCardsInLocation( LocationType.Exile, Player.Exile.GetCards( ) );

            // Read cards already in battlefield GameSetting
            EncounterSpecialRuleData pCardsInBattleField = ApplicationContextProxy.Encounter.GetSpecialRuleByType( EncounterSpecialRulesType.CardsAlreadyInBattlefield );
            int iCurrentCardCount = 0;

            foreach ( Card card in cards )
            {
                if ( null != card )
                {
                    // Each non-null card forces a full redraw before its art is loaded.
                    UpdateView( true );

                    if ( Animated )
                    {
                        LoadCardArt( card );
                    }

                    // Read creatures directly from battlefield
                    if ( pCardsInBattleField != null )
                    {
                        if ( ( ( card.IsCreature || card.IsSupport ) && card.Owner.IsHumanPlayer( ) && pCardsInBattleField.Player ) || ( ( card.IsCreature || card.IsSupport ) && !card.Owner.IsHumanPlayer( ) && pCardsInBattleField.Opponent ) )
                        {
                            if ( ( card.Owner.IsHumanPlayer( ) && iCurrentCardCount < pCardsInBattleField.Count ) || ( !card.Owner.IsHumanPlayer( ) && iCurrentCardCount < pCardsInBattleField.OpponentCount ) )
                            {
                                // The card's accumulated mana is set equal to its cost for all six
                                // colors, so it arrives fully paid.
                                Mana pManaForCard = card.GetComponent<Mana>( );
                                if ( null != pManaForCard )
                                {
                                    pManaForCard.Accumulated.Green = pManaForCard.Cost.Green;
                                    pManaForCard.Accumulated.Red = pManaForCard.Cost.Red;
                                    pManaForCard.Accumulated.Blue = pManaForCard.Cost.Blue;
                                    pManaForCard.Accumulated.Black = pManaForCard.Cost.Black;
                                    pManaForCard.Accumulated.White = pManaForCard.Cost.White;
                                    pManaForCard.Accumulated.Colorless = pManaForCard.Cost.Colorless;
                                }

                                // Cast without animation, without the cast ability and without
                                // enter-battlefield triggers. Reinforcement counts are not kept
                                // (-1), and nothing is logged differently.
                                CoreTask task = CoreTask.Wrap( DoCastCard( card, false, false, false, -1, false, false, null ) );
                                if ( task.Prime( ) )
                                {
                                    yield return StartCoroutine( task );
                                }
                                iCurrentCardCount++;
                            }
                        }
                    }
                }
            }
        }

        /// <param name="pSourceAction">Action that started the draw</param>
        public IEnumerator DoDrawCard( ActionData pSourceAction = null, bool bSkipDrawTrigger = false, TargetGroup pGroup = null )
        {
            // Reset first, so callers reading GetCardResult after a replaced or empty draw get
            // null instead of an older card.
            m_pCardResult = null;

            // The draw replacement is looked up on this controller's own object, not on a card. It
            // is skipped when pSourceAction is one of its own Instead actions, so a draw issued by
            // the replacement itself happens normally instead of being replaced again.
            WouldDrawCardReplacementTrigger replacement = GetComponent<WouldDrawCardReplacementTrigger>( );
            if ( replacement != null && replacement.Instead != null && !replacement.Instead.Contains( pSourceAction ) )
            {
                AbilityEventData abilityEventData = new AbilityEventData( );
                abilityEventData.SourceController = PlayerController;
                abilityEventData.TriggerController = PlayerController;

                List<ActionData> lInstead = replacement.Instead;
                bool bResetNextGroup = false;
                foreach ( ActionData instead in lInstead )
                {
                    if ( ConditionRunner.Check( abilityEventData, instead.Conditions, instead.HasOptionalConditions, true ) )
                    {
                        if ( bResetNextGroup && instead.TargetType != TargetType.Chain )
                        {
                            abilityEventData.TargetGroupResult.Clear( );
                            bResetNextGroup = false;
                        }

                        // Actions chain together: a ChainResult action takes the result group of
                        // the earlier actions as its target group. After the list runs, the whole
                        // draw is skipped, including the before-draw and draw triggers.
                        if ( instead.TargetType == TargetType.ChainResult )
                        {
                            abilityEventData.TargetGroup = abilityEventData.TargetGroupResult;
                        }
                        CoreTask task = CoreTask.Wrap( new ActionRunner( abilityEventData, instead, abilityEventData.TargetGroup ).DoExecute( PlayerController.Selector ) );
                        if ( task.Prime( ) )
                        {
                            yield return StartCoroutine( task );
                        }

                        if ( instead.TargetType == TargetType.ChainResult )
                        {
                            bResetNextGroup = false;
                        }
                    }
                }
                // Skip drawing like it did
                yield break;
            }
            // The extra frame is only spent when animating.
            if ( Animated )
            {
                // Wait one frame to make sure the deck view is updated
                yield return null;
            }

            // OnBeforeDrawCard carries only the trigger controller, since no card has been drawn
            // yet.
            AbilityEventData abilityEventDataBeforeDraw = new AbilityEventData( );
            abilityEventDataBeforeDraw.TriggerController = PlayerController;

            CoreTask beforeDrawTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( abilityEventDataBeforeDraw, TriggerType.OnBeforeDrawCard, true ) );
            if ( beforeDrawTask.Prime( ) )
            {
                yield return StartCoroutine( beforeDrawTask );
            }

            // If Player.DrawCard returns null, that null is still stored in the group or result,
            // and every step guarded below is skipped.
            Card card = Player.DrawCard( );
            
            // With a target group, the drawn card is appended to it, so one action can collect
            // several draws. Otherwise the single result goes to m_pCardResult.
            if ( pGroup != null )
            {
                pGroup.Cards.Add( card );
            }
            else
            {
                // We should have only one result
                m_pCardResult = card;
            }

            if ( null != card )
            {
                // The drawer becomes the card's owner before it is cleared and moved to hand.
                card.Owner = PlayerController;

                CoreTask clearTask = CoreTask.Wrap( DoClearCard( card, true, true ) ); // this will also load state for cards drawn from library (otherwise poisoned library would have some visual effects)
                if ( clearTask.Prime( ) )
                {
                    yield return StartCoroutine( clearTask );
                }

                // Art is loaded and the hand redrawn before the draw animation, so the animated
                // card has its texture requested.
                if ( Animated )
                {
                    LoadCardArt( card );
                    UpdateView( true );
                    CoreTask drawTask = CoreTask.Wrap( CardHandView.DoDrawCard( card ) );
                    if ( drawTask.Prime( ) )
                    {
                        yield return StartCoroutine( drawTask );
                    }
                }

                // The hand move clears mana again unless told otherwise. The draw triggers below
                // fire only after the card is in hand.
                CoreTask moveTask = CoreTask.Wrap( DoMoveCardToHand( card ) );
                if ( moveTask.Prime( ) )
                {
                    yield return StartCoroutine( moveTask );
                }
                
                // Normal draws fire OnDrawCard. With bSkipDrawTrigger, nothing fires when a group
                // is supplied, and OnCopyCard fires when it is not.
                if ( !bSkipDrawTrigger )
                {
                    AbilityEventData abilityEventData = new AbilityEventData( );
                    abilityEventData.TriggerController = PlayerController;
                    abilityEventData.TriggerCard = card;
                    CoreTask eventTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( abilityEventData, TriggerType.OnDrawCard, true ) );
                    if ( eventTask.Prime( ) )
                    {
                        yield return StartCoroutine( eventTask );
                    }
                }
                // Copy cards differently
                else
                {
                    if ( pGroup == null )
                    {
                        AbilityEventData copyCardEventData = new AbilityEventData( );
                        copyCardEventData.TriggerController = PlayerController;
                        copyCardEventData.TriggerCard = card;
                        CoreTask copyTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( copyCardEventData, TriggerType.OnCopyCard, true ) );
                        if ( copyTask.Prime( ) )
                        {
                            yield return StartCoroutine( copyTask );
                        }
                    }
                }

                // Additional draw actions run for every drawn card, whatever the trigger flags.
                CoreTask additionalTask = CoreTask.Wrap( ProcessAdditionalTriggers<AdditionalDrawCardActionTrigger>( card, PlayerController ) );
                if ( additionalTask.Prime( ) )
                {
                    yield return StartCoroutine( additionalTask );
                }
            }
        }

        /// <summary>
        /// Starts a persistent art load and drops the request handle. Use the out overload to keep
        /// the handle.
        /// </summary>
        public void LoadCardArt( Card card )
        {
            ArtManager.Texture2DRequest request;
            LoadCardArt( card, out request );
        }

        /// <summary>
        /// Builds the texture request from the card's series and art id. When the texture arrives,
        /// OnCardArtLoaded applies it to this card's CardArt. MakePersist is called before
        /// returning, so the request is persistent even if the caller ignores it.
        /// </summary>
        public void LoadCardArt( Card card, out ArtManager.Texture2DRequest request )
        {
            CardArt art = card.GetComponent<CardArt>( );
            string artId = art.Data.ArtId;
            request = new ArtManager.Texture2DRequest( artId, ArtManager.GetCardArtPath( card.Data.Series.ToString( ), artId ), true, delegate(Texture2D tex )
            {
                OnCardArtLoaded( tex, art );
            }
            );

            request.MakePersist( );
        }

        /// <summary>
        /// Ignores a missing texture: Unity's bool conversion is false for null or destroyed
        /// objects. The texture replaces BackgroundTexture only when one is already set.
        /// </summary>
        private void OnCardArtLoaded( Texture2D tex, CardArt cardArt )
        {
            if ( !tex )
            {
                return;
            }
            if ( cardArt.BackgroundTexture != null )
            {
                cardArt.BackgroundTexture = tex;
            }

            // Each of the three layout rects that is missing, or has zero width or height, is
            // created if needed and given fixed default sizes. Rects with non-zero sizes are left
            // untouched.
            if ( cardArt.Data.FullscreenRect == null || cardArt.Data.FullscreenRect.W == 0 || cardArt.Data.FullscreenRect.H == 0 )
            {
                if ( cardArt.Data.FullscreenRect == null )
                {
                    cardArt.Data.FullscreenRect = new RectData( );
                }
                cardArt.Data.FullscreenRect.H = 1024;
                cardArt.Data.FullscreenRect.W = 694;
            }

            if ( cardArt.Data.HandFullRect == null || cardArt.Data.HandFullRect.W == 0 || cardArt.Data.HandFullRect.H == 0 )
            {
                if ( cardArt.Data.HandFullRect == null )
                {
                    cardArt.Data.HandFullRect = new RectData( );
                }
                cardArt.Data.HandFullRect.H = 694;
                cardArt.Data.HandFullRect.W = 1024;
            }

            if ( cardArt.Data.SlimRect == null || cardArt.Data.SlimRect.W == 0 || cardArt.Data.SlimRect.H == 0 )
            {
                if ( cardArt.Data.SlimRect == null )
                {
                    cardArt.Data.SlimRect = new RectData( );
                }
                cardArt.Data.SlimRect.H = 122;
                cardArt.Data.SlimRect.W = 1024;
            }
        }

        /// <summary>
        /// Returns a card to the hand. It drops any reinforcements tracked on the card and uses the
        /// source card in place of a non-split double-sided back face (the back face goes to the
        /// sideboard). Unless bIgnoreClearMana is set, it clears all mana. It then redraws, waits
        /// one frame, and, when triggerFetch is set, fires OnPostFetchCard with the card's owner as
        /// trigger controller.
        /// </summary>
        public IEnumerator DoMoveCardToHand( Card pCard, bool bIgnoreClearMana = false, bool triggerFetch = false )
        {
            if(pCard.gameObject.GetComponent<ReinforcedTracker>()!= null)
            {
                pCard.gameObject.GetComponent<ReinforcedTracker>( ).ClearReinforcements( );
            }
            if ( pCard.Data.TransformType == CardTransformType.DoubleSidedBack && !pCard.IsSplitCard( ) )
            {
                var ds = pCard.GetComponent<DoubleSidedBase>( );
                if ( ds != null )
                {
                    var source = ds.SourceCard;
                    source.Owner = pCard.Owner;

                    Player.MoveCardToHand( source );
                    Player.Sideboard.AddCard( pCard, StackPosition.Last );
                }
            }
            else
            {
                Player.MoveCardToHand( pCard );
            }

            // Stored and awaken mana are both cleared here, unlike the graveyard and exile paths,
            // which keep stored mana.
            if ( !bIgnoreClearMana )
            {
                CoreTask task = CoreTask.Wrap( DoClearCard( pCard, true, true ) );
                if ( task.Prime( ) )
                {
                    yield return StartCoroutine( task );
                }
            }

            UpdateView( false );

            // One frame passes between the redraw and the fetch trigger.
            yield return null;

            if ( triggerFetch )
            {
                AbilityEventData abilityEventData = new AbilityEventData( );
                abilityEventData.TriggerController = pCard.Owner;
                abilityEventData.TriggerCard = pCard;
                CoreTask task = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( abilityEventData, TriggerType.OnPostFetchCard, true ) );
                if ( task.Prime( ) )
                {
                    // Runs on CoroutineHelper's object, so it is not one of this controller's
                    // coroutines.
                    yield return CoroutineHelper.Instance.StartCoroutine( task );
                }
            }
        }

        /// <summary>
        /// Discards a card through the staging zone. A WouldDiscardCard replacement replaces only
        /// the discard triggers: the card is still moved to the graveyard afterwards, and the
        /// post-discard triggers still fire. A null card does nothing except the optional forced
        /// redraw.
        /// </summary>
        public IEnumerator DoDiscardCard( Card card, bool forceViewUpdate = false )
        {
            if ( null != card )
            {
                // The mini card view is looked up on the card's controller, which may differ from
                // this one. It stays hidden from the discard VFX until just before the graveyard
                // move.
                UGUIMiniCardView cardView = card.Controller.CardController.MiniCardHandView.GetMiniCardView( card );
                if ( Animated )
                {
                    if ( null != cardView )
                    {
                        cardView.Hide( true );
                    }

                    CoreTask vfxTask = CoreTask.Wrap( VFXFactory.Instance.DoDiscardVFX( card ) );
                    if ( vfxTask.Prime( ) )
                    {
                        yield return StartCoroutine( vfxTask );
                    }
                }

                // Staged before any trigger runs, taking the card out of the hand.
                Player.Staging.AddCard( card, StackPosition.Last );

                AbilityEventData abilityEventData = new AbilityEventData( );
                abilityEventData.TriggerController = PlayerController;
                abilityEventData.TriggerCard = card;

                // With a replacement, the event data also gets the card and controller as source.
                // The same object is reused for the post-discard triggers below.
                WouldDiscardCardReplacementTrigger replacement = card.GetActiveReplacementTrigger<WouldDiscardCardReplacementTrigger>( );
                if ( replacement != null )
                {
                    abilityEventData.SourceCard = card;
                    abilityEventData.SourceController = PlayerController;
                    List<ActionData> lInstead = replacement.Instead;
                    foreach ( ActionData instead in lInstead )
                    {
                        if ( ConditionRunner.Check( abilityEventData, instead.Conditions, instead.HasOptionalConditions, true ) )
                        {
                            CoreTask task = CoreTask.Wrap( new ActionRunner( abilityEventData, instead, null, false ).DoExecute( PlayerController.Selector ) );
                            if ( task.Prime( ) )
                            {
                                yield return StartCoroutine( task );
                            }
                        }
                    }
                }
                else
                {
                    CoreTask eventTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( abilityEventData, TriggerType.OnDiscardCard, true ) );
                    if ( eventTask.Prime( ) )
                    {
                        yield return StartCoroutine( eventTask );
                    }

                    CoreTask additionalTask = CoreTask.Wrap( ProcessAdditionalTriggers<AdditionalDiscardCardActionTrigger>( card, PlayerController ) );
                    if ( additionalTask.Prime( ) )
                    {
                        yield return StartCoroutine( additionalTask );
                    }
                }

                if ( Animated && null != cardView )
                {
                    cardView.Hide( false );
                }

                UpdateView( true );

                // updateView is false because a redraw happens just above, and again at the end
                // when forced.
                CoreTask moveTask = CoreTask.Wrap( DoMoveCardToGraveyard( card, StackPosition.Last, false ) );
                if ( moveTask.Prime( ) )
                {
                    yield return StartCoroutine( moveTask );
                }

                // Post-discard triggers and actions run after the card has reached the graveyard.
                CoreTask postEventTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( abilityEventData, TriggerType.OnPostDiscardCard, true ) );
                if ( postEventTask.Prime( ) )
                {
                    yield return StartCoroutine( postEventTask );
                }

                CoreTask postAdditionalTask = CoreTask.Wrap( ProcessAdditionalTriggers<AdditionalPostDiscardCardActionTrigger>( card, PlayerController ) );
                if ( postAdditionalTask.Prime( ) )
                {
                    yield return StartCoroutine( postAdditionalTask );
                }
            }

            if ( forceViewUpdate )
            {
                UpdateView( true );
            }
        }

        /// <summary>
        /// Lets Player pick the card to discard by priority and always forces a redraw, even when
        /// no card was chosen.
        /// </summary>
        public IEnumerator DoDiscardCard( TargetPriority priority )
        {
            Card pCardToDiscard = Player.GetCardToDiscard( priority );
            CoreTask discardTask = CoreTask.Wrap( DoDiscardCard( pCardToDiscard, true ) );
            if ( discardTask.Prime( ) )
            {
                yield return StartCoroutine( discardTask );
            }
        }

        /// <summary>
        /// Resets a card to its base state when it changes zones. It removes effects it created
        /// elsewhere and effects on it, counters, saga chapter, mana, converge, tap state, a
        /// spawned support and activated abilities, and restores autocast. IsBeingCleared stops a
        /// nested call for the same card while it is mid-clear. A null card, or one already being
        /// cleared, returns at once. bClearStoredMana and bClearAwakenMana are passed to Mana.Clear
        /// unchanged.
        /// </summary>
        public IEnumerator DoClearCard( Card pCard, bool bClearStoredMana = false, bool bClearAwakenMana = false )
        {
            if ( null == pCard || pCard.IsBeingCleared == true )
            {
                yield break;
            }

            pCard.IsBeingCleared = true;
            //clear control override
            {
                // Every EffectController in the scene is asked to drop its permanent effects for
                // this card, and all of them are awaited together as one task group. Controllers
                // whose own card is itself mid-clear are skipped. Controllers not attached to a
                // card are included.
                EffectController[] pAllController = GameObject.FindObjectsOfType<EffectController>( );
                CoreTaskGroup pTaskGroup = new CoreTaskGroup( );
                for ( int i = 0; i < pAllController.Length; i++ )
                {
                    Card pCurrentCard = pAllController[i].GetComponent<Card>( );
                    if ( pCurrentCard == null || pCurrentCard.IsBeingCleared == false )
                    {
                        pTaskGroup.AddTask( pAllController[i].DestroyPermanentEffects( pCard ) );
                    }
                }
                if ( pTaskGroup.ShouldWait( ) )
                {
                    yield return StartCoroutine( pTaskGroup.Wait( ) );
                }
            }

            // The card's own EffectController then drops its original effect and its permanent
            // effects.
            EffectController controller = pCard.GetComponent<EffectController>( );
            List<PlayerController> players = GameController.Instance.GetPlayerControllers( );

            if ( null != controller )
            {
                controller.ClearOriginalEffect( );
                CoreTask destroyPermanentTask = CoreTask.Wrap( controller.DoDestroyPermanentEffects( ) );
                if ( destroyPermanentTask.Prime( ) )
                {
                    yield return StartCoroutine( destroyPermanentTask );
                }
            }

            // For each player: turn-limited effects on this card are removed, that player's
            // creatures are reordered and the battlefield redrawn. The card is removed from every
            // player's planeswalker match bonus pool, even when it has no EffectController.
            for ( int i = 0; i < players.Count; i++ )
            {
                if ( null != controller )
                {
                    CoreTask destroyTillBeginTask = CoreTask.Wrap( controller.DoDestroyUntilBeginningOfTurnEffects( players[i], true ) );
                    if ( destroyTillBeginTask.Prime( ) )
                    {
                        yield return StartCoroutine( destroyTillBeginTask );
                    }

                    CoreTask destroyTillEndTurnTask = CoreTask.Wrap( controller.DoDestroyUntilEndOfTurnEffects( players[i], true ) );
                    if ( destroyTillEndTurnTask.Prime( ) )
                    {
                        yield return StartCoroutine( destroyTillEndTurnTask );
                    }
                    destroyTillEndTurnTask = CoreTask.Wrap( controller.DoDestroyUntilEndOfTurnEffects( players[i], true ) );
                    if ( destroyTillEndTurnTask.Prime( ) )
                    {
                        yield return StartCoroutine( destroyTillEndTurnTask );
                    }
                    CoreTask reorderTask = CoreTask.Wrap( players[i].BattlefieldController.DoReorderCreatures( ) );
                    if ( reorderTask.Prime( ) )
                    {
                        yield return StartCoroutine( reorderTask );
                    }
                    players[i].BattlefieldController.UpdateView( false );
                }
                players[i].Player.Planeswalker.MatchBonusPool.RemoveAll( pCard );
            }

            // Counters and the saga chapter are reset on cards that have Stats.
            Stats stats = pCard.GetComponent<Stats>( );
            if ( null != stats )
            {
                stats.RemoveAllCounters( );
                stats.ResetSagaChapter( );
            }

            // Mana lives on the main card, so a split card's face clears the main card's mana and
            // then the back side's mana, with the same flags.
            Card pMainCard = pCard.GetMainCard( );
            Mana pMana = pMainCard.GetComponent<Mana>( );
            if ( null != pMana )
            {
                pMana.Clear( bClearStoredMana, bClearAwakenMana );
            }

            if ( pCard.IsSplitCard( ) )
            {
                Card pBackSide = pMainCard.GetSplitCard( ).SourceCard;
                pMana = pBackSide.GetComponent<Mana>( );
                if ( null != pMana )
                {
                    pMana.Clear( bClearStoredMana, bClearAwakenMana );
                }
            }

            Converge pConverge = pCard.GetComponent<Converge>( );
            if ( null != pConverge )
            {
                pConverge.Clear( );
            }

            // A creature leaving play is untapped, so it comes back ready.
            Creature pCreature = pCard.GetComponent<Creature>( );
            if ( null != pCreature )
            {
                pCreature.Untap( );
            }

            // A support's board presence is despawned, and the clear waits for it.
            Support pSupport = pCard.GetComponent<Support>( );
            if ( null != pSupport )
            {
                CoreTask despawnTask = CoreTask.Wrap( GameController.Instance.BoardController.DoDespawnSupport( pSupport ) );
                if ( despawnTask.Prime( ) )
                {
                    yield return StartCoroutine( despawnTask );
                }
            }

            // Activated ability components on the card are destroyed. Unity applies Destroy at the
            // end of the frame.
            ActivatedAbility[] lActivatedAbilities = pCard.GetComponents<ActivatedAbility>( );
            for ( int i = 0; i < lActivatedAbilities.Length; i++ )
            {
                Destroy( lActivatedAbilities[i] );
            }

            // Autocast is switched back on when the user profile enables autocast for the card's
            // kind. It is never switched off here.
            if ( ( pCard.IsCreature && ApplicationContextProxy.UserProfile.AutoCastCreature ) || ( pCard.IsSpell && ApplicationContextProxy.UserProfile.AutoCastSpells ) || ( pCard.IsSupport && ApplicationContextProxy.UserProfile.AutoCastSupports ) )
            {
                pCard.Castable.AutoCastEnabled = true;
            }

            // Abilities the battlefield spawned for this card are removed last. The guard is
            // released only after every step above has finished.
            CoreTask activatedTask = CoreTask.Wrap( PlayerController.BattlefieldController.DoRemoveActivatedAbilitiesForCard( pCard ) );
            if ( activatedTask.Prime( ) )
            {
                yield return StartCoroutine( activatedTask );
            }

            pCard.IsBeingCleared = false;
        }

        /// <summary>
        /// Reorders the hand model, redraws, and finishes in a single step.
        /// </summary>
        public IEnumerator DoSwapCardSlots( string id, int index )
        {
            Player.Hand.SetCardIndex( id, index );
            UpdateView( false );
            yield break;
        }

        /// <summary>
        /// Starts a fresh autocast round: the per-turn bans are cleared, then hand cards are
        /// autocast until none are eligible, then graveyard cards.
        /// </summary>
        public IEnumerator DoAutoCastCards( )
        {
            _autocastDisableForTurn.Clear( );

            yield return StartCoroutine( DoAutoCastCards( LocationType.Hand ) );
            yield return StartCoroutine( DoAutoCastCards( LocationType.Graveyard ) );
        }

        /// <summary>
        /// Repeats passes until a pass casts nothing, yielding a frame after every pass. Each pass
        /// rescans the zone, because the previous cast may have changed it. It picks the first card
        /// whose ability card is autocastable, has a valid target and is not banned this round, and
        /// casts its main card with animation, cast ability and enter-battlefield all on.
        /// </summary>
        private IEnumerator DoAutoCastCards( LocationType eLocationType )
        {
            Card pCardToCast = null;

            do
            {
                bool bCheckTarget = false;
                pCardToCast = null;
                List<Card> cards = null;
                if ( eLocationType == LocationType.Hand )
                {
                    // Hand targets are refreshed for every card up front. Graveyard cards are
                    // refreshed one at a time below through bCheckTarget.
                    CheckValidTarget( );
                    cards = Player.Hand.GetCards( );
                }
                else if ( eLocationType == LocationType.Graveyard )
                {
                    cards = Player.Graveyard.GetCards( );
                    bCheckTarget = true;

                    // Walks backwards so RemoveAt does not shift the cards still to be checked.
                    // Only cards castable from the graveyard remain.
                    for ( int i = cards.Count - 1; i >= 0; i-- )
                    {
                        if ( !GameUtility.CanBeCastFromGraveyard( cards[i] ) )
                        {
                            cards.RemoveAt( i );
                        }
                    }
                }

                if ( cards != null )
                {
                    for ( int i = 0; i < cards.Count; i++ )
                    {
                        Card pCard = cards[i];
                        Card pAbilityCard = cards[i].GetAbilityCard( );
                        if ( pAbilityCard.Castable.IsAutoCastable )
                        {
                            if ( bCheckTarget )
                            {
                                CheckValidTarget( pAbilityCard );
                            }

                            // Autocastability is checked again because CheckValidTarget may have
                            // just changed the card's flags.
                            if ( pAbilityCard.Castable.IsAutoCastable && pAbilityCard.Castable.HasValidTarget && _autocastDisableForTurn.Contains( pCard ) == false )
                            {
                                // A card with partly filled stored mana or unfinished awaken first
                                // shows a pre-cast popup. A refusal bans it for the round, and the
                                // scan continues with the next card in the same pass.
                                if ( ShowStoredManaPopup( pAbilityCard ) || ShowAwakenPopup( pAbilityCard ) )
                                {
                                    SelectionRequest pSelectionRequest = new SelectionRequest( );
                                    CoreTask pTask = CoreTask.Wrap( BattlefieldController.DoShowPreCastPopup( pSelectionRequest, PlayerController, pAbilityCard ) );
                                    if ( pTask.Prime( ) )
                                    {
                                        yield return CoroutineHelper.Instance.StartCoroutine( pTask );
                                    }

                                    if ( !pSelectionRequest.ConfirmedCasting )
                                    {
                                        _autocastDisableForTurn.Add( pCard );
                                        continue;
                                    }
                                }

                                // The ability card is remembered, but its main card is what gets
                                // cast.
                                pCardToCast = pAbilityCard;
                                break;
                            }
                        }
                    }
                }

                if ( null != pCardToCast )
                {
                    // Cancelled casts and reclaims that free no slot put the card in
                    // _autocastDisableForTurn, which keeps the next pass from picking it again.
                    CoreTask task = CoreTask.Wrap( DoCastCard( pCardToCast.GetMainCard( ), true, true, true ) );
                    if ( task.Prime( ) )
                    {
                        yield return StartCoroutine( task );
                    }
                }
                yield return null;
            }
            while ( null != pCardToCast );
        }

        /// <summary>
        /// True only for a partly filled stored-mana cost. Cost 3 with 1 accumulated gives true, 0
        /// or 3 accumulated gives false, and cards without stored mana give false.
        /// </summary>
        private bool ShowStoredManaPopup( Card pCard )
        {
            if ( pCard.Mana.HasStoredMana )
            {
                int iCost = pCard.Mana.Cost.StoredMana;
                int iAccumulated = pCard.Mana.Accumulated.StoredMana;

                return iAccumulated > 0 && iAccumulated < iCost;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True when the card has awaken and its progress is below 1. A null card or null mana
        /// gives false.
        /// </summary>
        private bool ShowAwakenPopup( Card pCard )
        {
            if ( pCard != null && pCard.Mana != null && pCard.Mana.HasAwaken )
            {
                return pCard.Mana.AwakenProgress < 1;
            }

            return false;
        }

        /// <summary>
        /// Looks the card up in the hand only. An id that is not found logs a warning and does
        /// nothing.
        /// </summary>
        public IEnumerator DoCastCard( string cardId )
        {
            Card card = GetCardFromHand( cardId );
            if ( null == card )
            {
                Debug.LogWarningFormat( "[PlayerController] No card found in the players hand with the given id '{0}'", cardId );
                yield break;
            }

            CoreTask task = CoreTask.Wrap( DoCastCard( card ) );
            if ( task.Prime( ) )
            {
                yield return StartCoroutine( task );
            }
        }

        /// <summary>
        /// Casts a card from any zone, or puts it onto the battlefield. animateCast drives the
        /// animations, doCastCardAbility runs the OnCastCard ability (with targeting and a possible
        /// cancel), and doEnterBattlefield runs pre-enter and enter triggers. iKeepReinforcements
        /// &gt;= 0 keeps tracked reinforcements, bIgnoreLog silences the combat log, bFromReclaim
        /// begins the ability without loop prevention, and pSummoner (default: this controller) is
        /// named in creature log lines.
        /// </summary>
        public IEnumerator DoCastCard( Card pCard, bool animateCast = true, bool doCastCardAbility = true, bool doEnterBattlefield = true, int iKeepReinforcements = -1, bool bIgnoreLog = false, bool bFromReclaim = false, PlayerController pSummoner = null )
        {
            LoopPreventionSystem pLoopPreventionSystem = GameController.Instance.LoopPreventionSystem;

            if ( pSummoner == null )
            {
                pSummoner = PlayerController;
            }

            // A support can be cast only if it could reinforce a copy already in play (reinforcing
            // allowed, no countdown) or the board has a modifiable gem. Otherwise the cast ends
            // silently before anything moves.
            if ( pCard.IsSupport )
            {
                bool hasReinforceAbility = false;
                if ( PlayerController.BattlefieldController.HasSupportInPlay( pCard.StaticID ) && !pCard.CantReinforce && !pCard.GetComponent<Support>( ).HasCountdown )
                {
                    hasReinforceAbility = true;
                }
                else
                {
                    hasReinforceAbility = PlayerController.BoardController.Board.HasModifiableGem( );
                }
                if ( !hasReinforceAbility )
                {
                    yield break;
                }
            }
            // Recorded before staging. The cancel branch, meld cleanup and spell cleanup below
            // need to know whether the card came from the graveyard.
            bool bCastedFromGraveyard = pCard.Location == LocationType.Graveyard;
            CoreTask pTask;
            // Pre-enter steps run only for non-spells that enter the battlefield. PreviousLocation
            // lets a reclaim that frees no slot send a card that came from the graveyard back
            // there.
            if ( doEnterBattlefield && !pCard.IsSpell )
            {
                pCard.PreviousLocation = pCard.Location;

                AbilityEventData preEnterAbilityEventData = new AbilityEventData( );
                preEnterAbilityEventData.SourceController = PlayerController;
                preEnterAbilityEventData.SourceCard = pCard.GetAbilityCard( );
                preEnterAbilityEventData.TriggerController = PlayerController;
                preEnterAbilityEventData.TriggerCard = pCard.GetAbilityCard( );

                // A WouldPreEnterBattlefield replacement runs its Instead actions in place of both
                // the OnPreEnterBattlefield triggers and the additional pre-enter actions.
                WouldPreEnterBattlefieldReplacementTrigger replacement = pCard.GetActiveReplacementTrigger<WouldPreEnterBattlefieldReplacementTrigger>( );
                if ( replacement != null )
                {
                    List<ActionData> lInstead = replacement.Instead;
                    foreach ( ActionData instead in lInstead )
                    {
                        if ( ConditionRunner.Check( preEnterAbilityEventData, instead.Conditions, instead.HasOptionalConditions, true ) )
                        {
                            pTask = CoreTask.Wrap( new ActionRunner( preEnterAbilityEventData, instead, null, false ).DoExecute( PlayerController.Selector ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }
                        }
                    }
                }
                else
                {
                    pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( preEnterAbilityEventData, TriggerType.OnPreEnterBattlefield, true ) );
                    if ( pTask.Prime( ) )
                    {
                        yield return StartCoroutine( pTask );
                    }

                    if ( pCard != null )
                    {
                        pTask = CoreTask.Wrap( ProcessAdditionalTriggers<AdditionalPreEnterBattlefieldTrigger>( pCard, PlayerController ) );
                        if ( pTask.Prime( ) )
                        {
                            yield return StartCoroutine( pTask );
                        }
                    }
                }

                // Pre-enter effects can forbid entry. The cast then stops, with the card still in
                // its current zone.
                if ( pCard.HasCantEnterBattlefield )
                {
                    yield break;
                }
            }

            // With the mana-pool rule on, the card's full cost is consumed from the pool at this
            // point.
            if ( Constants.kUseManaPool )
            {
                pTask = CoreTask.Wrap( GetComponent<ManaController>( ).DoConsumeMana( pCard.GetComponent<Mana>( ).Cost ) );
                if ( pTask.Prime( ) )
                {
                    yield return StartCoroutine( pTask );
                }
            }


            // Get back to neutral camera because certain abilities might require it (Delta Muse)
            pTask = CoreTask.Wrap( PlayerController.CameraController.GoToNeutral( ) );
            if ( pTask.Prime( ) )
            {
                yield return StartCoroutine( pTask );
            }

            // Filled only for creatures: a meld partner, a banding master the cast token joins, or
            // banding tokens the cast card absorbs.
            Card pMeldTarget = null;
            Card pMasterBandingCard = null;
            List<BandingTarget> lBandingTargets = null;

            if ( pCard.IsCreature )
            {
                Meld meldEffect = pCard.GetComponent<Meld>( );
                lBandingTargets = new List<BandingTarget>( );
                if ( null != meldEffect )
                {
                    // Scans the controller's creatures that have a different title and also carry
                    // Meld. A creature whose Meld source has the same title as this card's Meld
                    // source is taken at once. Otherwise, a creature whose own title equals this
                    // card's Meld source title is remembered while the scan continues, so a later
                    // exact match still replaces it.
                    List<Creature> lCreatures = PlayerController.BattlefieldController.GetCreatures( );
                    for ( int i = 0; i < lCreatures.Count; i++ )
                    {
                        Card pCurrCard = lCreatures[i].Card;
                        if ( pCurrCard.Data.Title != pCard.Data.Title )
                        {
                            Meld pCurrMeldEffect = pCurrCard.GetComponent<Meld>( );
                            if ( null != pCurrMeldEffect )
                            {
                                if ( pCurrMeldEffect.SourceCard.Data.Title == meldEffect.SourceCard.Data.Title )
                                {
                                    pMeldTarget = pCurrCard;
                                    break;
                                }
                                else if ( pCurrCard.Data.Title == meldEffect.SourceCard.Data.Title )
                                {
                                    pMeldTarget = pCurrCard;
                                }
                            }
                        }
                    }
                }

                // Only tokens look for a banding master to join. A non-token, or a token with no
                // master, instead collects the tokens it can band with.
                if ( pCard.IsToken )
                {
                    pMasterBandingCard = GetMasterBandingCard( pCard );
                }

                if ( null == pMasterBandingCard )
                {
                    GetSlaveBandingCard( pCard, ref lBandingTargets );
                }

                // A reclaim is needed only when the creature would take a new slot: no banding
                // master, no banding tokens to absorb, no meld target, and the creature row
                // already at its maximum.
                bool bNeedReclaim = false;
                {
                    //check the max number of card a player can have
                    if ( null == pMasterBandingCard && lBandingTargets.Count == 0 && null == pMeldTarget && PlayerController.BattlefieldController.HasMaxCreaturesInPlay( ) )
                    {
                        bNeedReclaim = true;
                    }
                }
                if ( bNeedReclaim )
                {
                    // With stacking on and a same-titled creature in play, no reclaim is made and
                    // the cast continues, so the card reinforces that creature.
                    if ( Constants.kCreatureStacking == false || Player.Battlefield.Creatures.FindCardByName( pCard.Data.Title ) == null )
                    {
                        pTask = CoreTask.Wrap( GameController.Instance.TutorialController.OnReclaimCardTutorialEvent( PlayerController ) );
                        if ( pTask.Prime( ) )
                        {
                            yield return StartCoroutine( pTask );
                        }


                        // DoReclaimCreature reports through returnObj whether a slot was freed.
                        // Either way, this method returns at the end of this block and runs none
                        // of the cast steps below.
                        ReturnObject<bool> returnObj = new ReturnObject<bool>( );
                        pTask = CoreTask.Wrap( PlayerController.DoReclaimCreature( returnObj, pCard, pCard.IsToken, doCastCardAbility, doEnterBattlefield ) );
                        if ( pTask.Prime( ) )
                        {
                            yield return StartCoroutine( pTask );
                        }

                        // When no slot was freed, the cancel tutorial or CastCancel counter is
                        // handled as for a cancelled cast ability, and the card is banned from
                        // autocast for the round. A card already on the battlefield takes damage
                        // equal to its current toughness. A card whose previous location was the
                        // graveyard is moved back to its owner's graveyard.
                        if ( !returnObj.Value )
                        {
                            if ( CastCancel > 0 )
                            {
                                pTask = CoreTask.Wrap( GameController.Instance.TutorialController.OnAutoCastOffContexturalTutorial( ) );
                                if ( pTask.IsValid( ) && pTask.Prime( ) )
                                {
                                    if ( ApplicationContextProxy.Encounter.IsTutorial == false && GameController.Instance.LoopPreventionSystem.IsCountdownRunning( ) )
                                    {
                                        GameController.Instance.LoopPreventionSystem.StopCountdown( "LoopPreventionLock" );
                                    }
                                    yield return StartCoroutine( pTask );

                                    if ( ApplicationContextProxy.Encounter.IsTutorial == false )
                                    {
                                        GameController.Instance.LoopPreventionSystem.StartCountdown( "LoopPreventionLock", false );
                                    }
                                }

                            }
                            else if ( _playerController.IsHumanPlayer( ) == true )
                            {
                                CastCancel++;
                            }
                            if ( !_autocastDisableForTurn.Contains( pCard ) )
                            {
                                _autocastDisableForTurn.Add( pCard );
                            }

                            if ( pCard.Location == LocationType.Battlefield )
                            {
                                Creature pCreature = pCard.GetComponent<Creature>( );
                                // The pooled damage instance is released after the damage
                                // coroutine finishes.
                                DamageInstance pDamageInstance = DamageInstance.CreateFromPool( pCreature.CurrentToughness );

                                pTask = CoreTask.Wrap( pCreature.DoTakeDamage( pDamageInstance, PlayerController, pCard, true ) );
                                if ( pTask.Prime( ) )
                                {
                                    yield return CoroutineHelper.Instance.StartCoroutine( pTask );
                                }

                                pDamageInstance.Release( );
                                pDamageInstance = null;
                            }

                            if ( pCard.PreviousLocation == LocationType.Graveyard )
                            {
                                pCard.Owner.Player.MoveCardToGraveyard( pCard );
                            }
                        }
                        yield break;
                    }
                }
            }

            // The hand position is remembered so a cancelled cast can put the card back at the
            // same sibling index.
            int positionIndex = pCard.transform.GetSiblingIndex( );

            // The card waits in Staging while it is cast. Later checks use Location == Staging to
            // see whether anything moved it away.
            Player.Staging.AddCard( pCard, StackPosition.Last );

            // The category is taken from the card being cast. pCard may later be replaced by a
            // reinforced master.
            CardCategory category = FilterUtilities.GetCategoryFromTypes( pCard.Data.Types );

            // Ascend is checked with the incoming card counted, before its cast ability runs.
            pTask = CoreTask.Wrap( UpdateAscendState( pCard ) );
            if ( pTask.Prime( ) )
            {
                yield return StartCoroutine( pTask );
            }

            // Abilities, targets and trigger data use the ability card from GetAbilityCard, while
            // pCard remains the card that moves between zones.
            Card pAbilityCard = pCard.GetAbilityCard( );
            AbilityRunner castAbility = null;

            if ( doCastCardAbility )
            {
                AbilityEventData eventData = new AbilityEventData( );
                eventData.SourceController = PlayerController;
                eventData.SourceCard = pAbilityCard;
                eventData.TriggerController = PlayerController;
                eventData.TriggerCard = pAbilityCard;
                eventData.CastCardTrigger = true;

                // The OnCastCard ability is only begun here, which covers targeting and choices.
                // It resolves later: for spells inside the Spell case, and for other cards after
                // they have entered the battlefield.
                castAbility = new AbilityRunner( eventData, TriggerType.OnCastCard, TriggerTiming.After, SourceType.This );

                // Reclaim-driven casts begin without the loop-prevention system.
                if ( bFromReclaim )
                {
                    pTask = CoreTask.Wrap( castAbility.DoBegin( PlayerController.Selector ) );
                }
                else
                {
                    pTask = CoreTask.Wrap( castAbility.DoBegin( PlayerController.Selector, null, LocationType.None, pLoopPreventionSystem ) );
                }
                if ( pTask.Prime( ) )
                {
                    yield return StartCoroutine( pTask );
                }

                // Reverts the cast when the player cancels, or when a spell's cast ability errors.
                // The selection cache is cleared and the card is banned from autocast for the
                // round. It is put back on top of the graveyard (StackPosition.First) or at the
                // front of the hand, at its old sibling index.
                if ( castAbility.Canceled || ( castAbility.Error && pCard.IsSpell ) )
                {
                    if ( castAbility.Canceled )
                    {
                        // The first human cancel only counts. Every later cancel offers the
                        // autocast-off tutorial, with the loop-prevention countdown stopped around
                        // it outside tutorial encounters.
                        if ( CastCancel > 0 )
                        {
                            pTask = CoreTask.Wrap( GameController.Instance.TutorialController.OnAutoCastOffContexturalTutorial( ) );
                            if ( pTask.IsValid( ) && pTask.Prime( ) )
                            {
                                if ( ApplicationContextProxy.Encounter.IsTutorial == false && GameController.Instance.LoopPreventionSystem.IsCountdownRunning( ) )
                                {
                                    GameController.Instance.LoopPreventionSystem.StopCountdown( "LoopPreventionLock" );
                                }

                                yield return StartCoroutine( pTask );

                                if ( ApplicationContextProxy.Encounter.IsTutorial == false )
                                {
                                    GameController.Instance.LoopPreventionSystem.StartCountdown( "LoopPreventionLock", false );
                                }
                            }
                        }
                        else if ( _playerController.IsHumanPlayer( ) == true )
                        {
                            CastCancel++;
                        }
                    }
                        // @hack - Need to clear the selection cache otherwise the destination doesn't change correctly.
                    SelectionCache.Instance.Clear( );

                    // Checked first, so the set never receives a duplicate add.
                    if ( !_autocastDisableForTurn.Contains( pCard ) )
                    {
                        _autocastDisableForTurn.Add( pCard );
                    }

                    if ( bCastedFromGraveyard )
                    {
                        Player.Graveyard.AddCard( pCard, StackPosition.First );
                        OnGraveyardChange( pCard );
                    }
                    else
                    {
                        Player.Hand.AddCard( pCard, StackPosition.First );
                    }

                    pCard.transform.SetSiblingIndex( positionIndex );
                    yield break;
                }
            }

            // OnPreCastCard sees the targets the cast ability chose. If these triggers moved the
            // card out of Staging, the cast stops after a redraw.
            if ( doCastCardAbility && castAbility != null )
            {
                AbilityEventData preCastAbilityEventData = new AbilityEventData( );
                preCastAbilityEventData.SourceController = PlayerController;
                preCastAbilityEventData.SourceCard = pCard;
                preCastAbilityEventData.TriggerController = PlayerController;
                preCastAbilityEventData.TriggerCard = pCard;
                preCastAbilityEventData.TargetGroup = castAbility.TargetGroup;

                if ( pCard.Owner != null )
                {
                    pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( preCastAbilityEventData, TriggerType.OnPreCastCard, true ) );
                    if ( pTask.Prime( ) )
                    {
                        yield return StartCoroutine( pTask );
                    }
                }

                if ( pCard.Location != LocationType.Staging )
                {
                    UpdateView( false );
                    yield break;
                }
            }
            if ( Animated && animateCast )
            {
                pTask = CoreTask.Wrap( CardHandView.DoAnimatePreCast( pCard, m_pCardVisualAidSettings ) );
                if ( pTask.Prime( ) )
                {
                    yield return StartCoroutine( pTask );
                }
            }

            // An exact meld pair transforms the creature already in play, after copying this
            // card's extra subtypes onto it. The cast card goes to exile when it was cast from the
            // graveyard and to the graveyard otherwise, and nothing more of the cast runs.
            if ( pMeldTarget != null )
            {
                Meld meldEffect = pCard.GetComponent<Meld>( );
                Meld targetMeldEffect = pMeldTarget.GetComponent<Meld>( );
                if ( targetMeldEffect.SourceCard.Data.Title == meldEffect.SourceCard.Data.Title )
                {
                    if ( Animated )
                    {
                        pTask = CoreTask.Wrap( CardHandView.DoCastCreatureReinforcement( pMeldTarget ) );
                        if ( pTask.Prime( ) )
                        {
                            yield return StartCoroutine( pTask );
                        }
                    }
                    pMeldTarget.CopyPermanentExtraSubtypes( pCard );
                    // Use source/released card instead
                    yield return StartCoroutine( DoTransformCard( pMeldTarget, true ) );

                    if ( bCastedFromGraveyard )
                    {
                        //all meld cards will go to exile from the graveyard
                        yield return StartCoroutine( DoMoveCardToExile( pCard ) );
                        OnGraveyardChange( pCard );
                    }
                    else
                    {
                        yield return StartCoroutine( DoMoveCardToGraveyard( pCard ) );
                    }

                    yield break;
                }
            }

            // Banding tokens leave the battlefield before the caster arrives. Their reinforcement
            // counts were captured in lBandingTargets and are applied by ReinforceBandingCards
            // after the switch. The list is null for non-creatures, and the helper then does
            // nothing.
            pTask = CoreTask.Wrap( ExileBandingCards( this, lBandingTargets ) );
            if ( pTask.Prime( ) )
            {
                yield return StartCoroutine( pTask );
            }

            UpdateView( false );

            // Only casts that ran the cast ability count as cast this turn.
            if ( pCard != null && doCastCardAbility )
            {
                _cardsCastLastTurn.Add( pCard );
            }

            switch ( category )
            {
                case CardCategory.Creature:
                {
                    // The creature to reinforce: a meld target that was not an exact pair (exact
                    // pairs already returned above), else the banding master, else a creature in
                    // play with the same title.
                    Card pMaster;
                    if ( null != pMeldTarget )
                    {
                        pMaster = pMeldTarget;
                    }
                    else if ( null != pMasterBandingCard )
                    {
                        pMaster = pMasterBandingCard;
                    }
                    else
                    {
                        pMaster = Player.Battlefield.Creatures.FindCardByName( pCard.Data.Title );
                    }

                    // The log tells apart a real cast, a summon that still enters the battlefield,
                    // and a plain token spawn.
                    if ( !bIgnoreLog )
                    {
                        if ( doCastCardAbility )
                        {
                            CombatLog.Instance.LogCastCreature( pSummoner.Player, pCard );
                        }
                        else if ( doEnterBattlefield )
                        {
                            CombatLog.Instance.LogSummonCard( pSummoner.Player, pCard );
                        }
                        else
                        {
                            CombatLog.Instance.LogSpawnToken( pSummoner.Player, pCard );
                        }
                    }

                    // With stacking, the cast creature becomes a reinforcement of pMaster.
                    // OnEnterBattlefieldBeforeReinforce fires first. A WouldReinforce replacement
                    // on the cast card then runs in place of the whole reinforcement.
                    if ( null != pMaster && Constants.kCreatureStacking )
                    {
                        AbilityEventData eventDataOnEnterReinforce = new AbilityEventData( );
                        eventDataOnEnterReinforce.TriggerController = PlayerController;
                        eventDataOnEnterReinforce.TriggerCard = pCard;
                        eventDataOnEnterReinforce.SourceCard = pCard;
                        eventDataOnEnterReinforce.SourceController = PlayerController;
                        pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( eventDataOnEnterReinforce, TriggerType.OnEnterBattlefieldBeforeReinforce, true ) );
                        if ( pTask.Prime( ) )
                        {
                            yield return StartCoroutine( pTask );
                        }

                        WouldReinforceReplacementTrigger replacement = pCard.GetActiveReplacementTrigger<WouldReinforceReplacementTrigger>( );
                        if ( null != replacement )
                        {
                            AbilityEventData eventData = new AbilityEventData( );
                            eventData.TriggerController = PlayerController;
                            eventData.TriggerCard = pCard;
                            eventData.SourceCard = pCard;
                            eventData.SourceController = PlayerController;
                            List<ActionData> lInstead = replacement.Instead;
                            foreach ( ActionData instead in lInstead )
                            {
                                if ( ConditionRunner.Check( eventData, instead.Conditions, instead.HasOptionalConditions, true ) )
                                {
                                    pTask = CoreTask.Wrap( new ActionRunner( eventData, instead, null, false ).DoExecute( PlayerController.Selector ) );
                                    if ( pTask.Prime( ) )
                                    {
                                        yield return StartCoroutine( pTask );
                                    }
                                }
                            }
                        }
                        else
                        {
                            AbilityEventData pEventData = new AbilityEventData( );
                            pEventData.TriggerController = PlayerController;
                            pEventData.TriggerCard = pMaster;
                            pEventData.SourceCard = pMaster;
                            pEventData.SourceController = PlayerController;

                            // When iKeepReinforcements >= 0, the reinforcements tracked on the
                            // cast card carry over; a tracker holding 2 adds 2 to the master's
                            // Reinforced count. The tracker is cleared in every case.
                            ReinforcedTracker pReinforcedTracker = pCard.gameObject.GetComponent<ReinforcedTracker>( );
                            int numReinforces = 0;
                            if ( pReinforcedTracker != null )
                            {
                                var bKeepReinforcements = iKeepReinforcements >= 0;
                                if ( bKeepReinforcements )
                                {
                                    numReinforces = pReinforcedTracker.GetReinforcements( );
                                    Debug.Log( numReinforces );
                                }
                                pReinforcedTracker.ClearReinforcements( );
                            }

                            EffectController pEffectController = pMaster.GetComponent<EffectController>( );
                            // The master gets, or reuses, a permanent Reinforced effect sourced
                            // from the cast card.
                            Reinforced pReinforced = pEffectController.GetOrAddEffect<Reinforced>( PlayerController, pCard, pCard, DurationType.Permanent );
                            if ( numReinforces > 0 )
                            {
                                pReinforced.ReinforceCount += numReinforces;
                            }

                            yield return StartCoroutine( pReinforced.OnAddReinforce( pMaster, pCard ) );

                            // The cast card is parked in the Backboard, which marks it as a
                            // reinforcement rather than a creature of its own.
                            Player.Backboard.AddCard( pCard );

                            if ( !bIgnoreLog )
                            {
                                CombatLog.Instance.LogCardGainReinforcement( PlayerController.Player, pMaster );
                            }

                            Creature pCreature = pMaster.GetComponent<Creature>( );
                            pCreature.UpdateView( false );

                            // From here on, pCard refers to the master. Banding reinforcement,
                            // enter-battlefield triggers, awaken and mana clearing below act on
                            // the master.
                            pCard = pMaster;

                            if ( Animated )
                            {
                                pTask = CoreTask.Wrap( CardHandView.DoCastCreatureReinforcement( pCard ) );
                                if ( pTask.Prime( ) )
                                {
                                    yield return StartCoroutine( pTask );
                                }

                                yield return StartCoroutine( VFXFactory.Instance.DoReinforceVFX( pCard, false ) );

                                PlayerController.BattlefieldController.UpdateView( true );
                            }

                            pTask = CoreTask.Wrap( GameController.Instance.TutorialController.OnReinforcedCardTutorialEvent( PlayerController, pMaster ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }

                            // OnReinforced and the additional reinforced actions use the master as
                            // both trigger card and source.
                            pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( pEventData, TriggerType.OnReinforced, true ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }

                            pTask = CoreTask.Wrap( ProcessAdditionalTriggers<AdditionalReinforcedActionTrigger>( pMaster, PlayerController ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }
                        }
                    }
                    else
                    {
                        Creature creature = pCard.GetComponent<Creature>( );

                        // No stacking target, so the creature is summoned into its own slot.
                        // Without the cast animation, the overlay VFX flag is set directly.
                        pTask = CoreTask.Wrap( PlayerController.BattlefieldController.DoSummonCreature( creature ) );
                        if ( pTask.Prime( ) )
                        {
                            yield return StartCoroutine( pTask );
                        }

                        if ( Animated && animateCast )
                        {
                            yield return StartCoroutine( CardHandView.DoCastCreature( pCard, creature, PlayerController ) );
                        }
                        else
                        {
                            creature.CanShowOverlayVFX = true;
                        }

                        AbilityEventData eventDataOnEnterReinforce = new AbilityEventData( );
                        eventDataOnEnterReinforce.TriggerController = PlayerController;
                        eventDataOnEnterReinforce.TriggerCard = pCard;
                        eventDataOnEnterReinforce.SourceCard = pCard;
                        eventDataOnEnterReinforce.SourceController = PlayerController;
                        pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( eventDataOnEnterReinforce, TriggerType.OnEnterBattlefieldBeforeReinforce, true ) );
                        if ( pTask.Prime( ) )
                        {
                            yield return StartCoroutine( pTask );
                        }

                        // Reinforcements tracked on the card are re-enabled with
                        // iKeepReinforcements when it is >= 0, and cleared otherwise.
                        ReinforcedTracker pReinforcedTracker = pCard.gameObject.GetComponent<ReinforcedTracker>( );
                        if ( pReinforcedTracker != null)
                        {
                            var bKeepReinforcements = iKeepReinforcements >= 0;
                            if ( bKeepReinforcements == true )
                            {
                                pTask = CoreTask.Wrap( pReinforcedTracker.ReenableReinforcements( iKeepReinforcements ) );
                                if ( pTask.Prime( ) )
                                {
                                    yield return StartCoroutine( pTask );
                                }
                            }
                            else
                            {
                                pReinforcedTracker.ClearReinforcements( );
                            }
                        }

                    }
                    break;
                }
                case CardCategory.Support:
                {
                    // Support stacking needs the stacking constant on, a same-titled support in
                    // play, and a card that may reinforce and has no countdown. The master's
                    // shield is then reinforced and its countdown reset.
                    Card pMasterCard = Player.Battlefield.Supports.FindCardByName( pCard.Data.Title );

                    if ( !bIgnoreLog )
                    {
                        if ( doCastCardAbility )
                        {
                            CombatLog.Instance.LogCastSupport( PlayerController.Player, pCard );
                        }
                        else if ( doEnterBattlefield )
                        {
                            CombatLog.Instance.LogSummonCard( PlayerController.Player, pCard );
                        }
                        else
                        {
                            CombatLog.Instance.LogSpawnToken( PlayerController.Player, pCard );
                        }
                    }

                    if ( null != pMasterCard && Constants.kSupportStacking && !pCard.CantReinforce && !pCard.GetComponent<Support>( ).HasCountdown )
                    {
                        EffectController pEffectController = pMasterCard.GetComponent<EffectController>( );
                        Reinforced pReinforced = pEffectController.GetOrAddEffect<Reinforced>( PlayerController, pCard, pCard, DurationType.Permanent );
                        yield return StartCoroutine( pReinforced.OnAddReinforce( pMasterCard, pCard ) );

                        Player.Backboard.AddCard( pCard );

                        Support support = pMasterCard.GetComponent<Support>( );
                        support.Stats.ReinforceShield( );
                        support.ResetCountdown( );

                        // Like creatures, pCard now refers to the master support for everything
                        // below.
                        pCard = pMasterCard;

                        if ( Animated )
                        {
                            if ( !animateCast )
                            {
                                // When the cast itself was not animated, a card view clone is
                                // created first for the reinforcement animation to use.
                                CardHandView.CreateCardViewClone( pCard );
                            }

                            pTask = CoreTask.Wrap( CardHandView.DoCastSupportReinforcement( pCard ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }

                            pTask = CoreTask.Wrap( PlayerController.BoardController.BoardView.DoAnimateSupportShieldReinforced( support ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }
                        }

                        AbilityEventData eventData = new AbilityEventData( );
                        eventData.TriggerController = PlayerController;
                        eventData.TriggerCard = pMasterCard;

                        // The replacement is looked up on the master. Without one, the tutorial,
                        // OnReinforced and the additional reinforced actions run.
                        WouldReinforceReplacementTrigger replacement = pMasterCard.GetActiveReplacementTrigger<WouldReinforceReplacementTrigger>( );
                        if ( null != replacement )
                        {
                            eventData.SourceCard = pMasterCard;
                            eventData.SourceController = PlayerController;
                            List<ActionData> lInstead = replacement.Instead;
                            foreach ( ActionData instead in lInstead )
                            {
                                if ( ConditionRunner.Check( eventData, instead.Conditions, instead.HasOptionalConditions, true ) )
                                {
                                    pTask = CoreTask.Wrap( new ActionRunner( eventData, instead, null, false ).DoExecute( PlayerController.Selector ) );
                                    if ( pTask.Prime( ) )
                                    {
                                        yield return StartCoroutine( pTask );
                                    }
                                }
                            }
                        }
                        else
                        {
                            pTask = CoreTask.Wrap( GameController.Instance.TutorialController.OnReinforcedCardTutorialEvent( PlayerController, pMasterCard ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }

                            pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( eventData, TriggerType.OnReinforced, true ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }

                            pTask = CoreTask.Wrap( ProcessAdditionalTriggers<AdditionalReinforcedActionTrigger>( pCard, PlayerController ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }
                        }
                    }
                    else
                    {
                        // A new support enters with a fresh shield and countdown. It is spawned on
                        // the board with the card's own mana colors, with all colors when the card
                        // lists none, or with the player's colors when the card has no Mana
                        // component.
                        Player.Battlefield.AddSupport( pCard );

                        Support support = pCard.GetComponent<Support>( );
                        support.Stats.ResetSupportShield( );
                        support.ResetCountdown( );

                        List<ManaColor> lColors = PlayerController.Player.Mana.Colors;
                        if ( null != pCard.GetComponent<Mana>( ) )
                        {
                            lColors = ManaUtilities.GetCardManaColors( pCard.GetComponent<Mana>( ).Data );
                            if ( lColors.Count <= 0 )
                            {
                                lColors = Constants.kManaColors;
                            }
                        }

                        pTask = CoreTask.Wrap( GameController.Instance.BoardController.DoSpawnSupport( support, lColors ) );
                        if ( pTask.Prime( ) )
                        {
                            yield return StartCoroutine( pTask );
                        }

                        if ( Animated )
                        {
                            if ( !animateCast )
                            {
                                CardHandView.CreateCardViewClone( pCard );
                            }

                            pTask = CoreTask.Wrap( CardHandView.DoCastSupport( pCard ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }
                        }
                    }
                    // Counting goes 0 to 6 over the first six human support casts. From the
                    // seventh cast on, each one offers the tutorial, and the counter stays at 6.
                    if ( PlayerController.IsHumanPlayer( ) )
                    {
                        if ( SupportCast > 5 )
                        {
                            pTask = CoreTask.Wrap( GameController.Instance.TutorialController.OnSupportOwnershipContexturalTutorial( ) );
                            if ( pTask.IsValid( ) && pTask.Prime( ) )
                            {
                                if ( ApplicationContextProxy.Encounter.IsTutorial == false && GameController.Instance.LoopPreventionSystem.IsCountdownRunning( ) )
                                {
                                    GameController.Instance.LoopPreventionSystem.StopCountdown( "LoopPreventionLock" );
                                }
                                yield return StartCoroutine( pTask );
                                if ( ApplicationContextProxy.Encounter.IsTutorial == false && GameController.Instance.LoopPreventionSystem.IsCountdownRunning( ) )
                                {
                                    GameController.Instance.LoopPreventionSystem.StartCountdown( "LoopPreventionLock", false );
                                }
                            }
                        }
                        else
                        {
                            SupportCast++;
                        }
                    }

                    break;
                }
                case CardCategory.Spell:
                {
                    //@hack this wont work if the clone card is not the same card object in the backboardview

                    UGUICardView pCardView = CardHandView.GetCardViewClone( pCard );

                    // The clone view fetched above is destroyed at the end of this case unless
                    // activated abilities were spawned from it.
                    if ( !bIgnoreLog )
                    {
                        CombatLog.Instance.LogCastSpell( PlayerController.Player, pCard );
                    }

                    Transform tVFX = null;
                    // The cast VFX is stopped only after the spell has fully resolved.
                    if ( Animated )
                    {
                        if ( VFXFactory.Instance != null )
                        {
                            tVFX = VFXFactory.Instance.CreateOnCastCardEffect( );
                        }

                        pTask = CoreTask.Wrap( CardHandView.DoCastSpell( pCard ) );
                        if ( pTask.Prime( ) )
                        {
                            yield return StartCoroutine( pTask );
                        }
                    }

                    int iActivatedAbilities = 0;
                    // Spell resolution: the card lists for triggered abilities are captured once,
                    // the before-any triggers run, the cast ability resolves, then the any
                    // triggers, additional on-cast actions and OnPostCastCard. The Owner checks
                    // skip those trigger passes for ownerless ability cards.
                    if ( doCastCardAbility )
                    {
                        if ( castAbility != null )
                        {
                            AbilityEventData eventData = new AbilityEventData( );
                            eventData.TriggerController = PlayerController;
                            eventData.TriggerCard = pAbilityCard;
                            eventData.TargetGroup = castAbility.TargetGroup;
                            eventData.CastCardTrigger = false;

                            List<Card>[] lCreatures;
                            List<Card>[] lSupports;
                            List<Card>[] lCards;
                            List<Card>[] lGraveyards;
                            List<Card>[] lExiled;
                            GameController.Instance.GetCardsForTriggeredAbilities( out lCreatures, out lSupports, out lCards, out lGraveyards, out lExiled );

                            if ( pAbilityCard.Owner != null )
                            {
                                pTask = CoreTask.Wrap( GameController.Instance.DoBeforeTriggeredAbilitiesAny( eventData, TriggerType.OnCastCard, lCreatures, lSupports, lCards, lGraveyards, lExiled ) );
                                if ( pTask.Prime( ) )
                                {
                                    yield return StartCoroutine( pTask );
                                }
                            }

                            pTask = CoreTask.Wrap( castAbility.DoResolve( pLoopPreventionSystem ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }

                            if ( pAbilityCard.Owner != null )
                            {
                                pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilitiesAny( eventData, TriggerType.OnCastCard, lCreatures, lSupports, lCards, lGraveyards, lExiled ) );
                                if ( pTask.Prime( ) )
                                {
                                    yield return StartCoroutine( pTask );
                                }
                            }

                            pTask = CoreTask.Wrap( ProcessAdditionalTriggers<AdditionOnCastCardActionTrigger>( pAbilityCard, PlayerController ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }

                            if ( pAbilityCard.Owner != null )
                            {
                                pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( eventData, TriggerType.OnPostCastCard, true ) );
                                if ( pTask.Prime( ) )
                                {
                                    yield return StartCoroutine( pTask );
                                }
                            }
                        }

                        // Abilities the spell cast may leave activated abilities on the
                        // battlefield. Their count decides whether the clone view is kept for
                        // them.
                        List<ActivatedAbility> lActivatedAbilities = PlayerController.BattlefieldController.Battlefield.OnAbilityCast( pCard.GetComponents<Ability>( ) );
                        iActivatedAbilities = lActivatedAbilities.Count;
                        pTask = CoreTask.Wrap( PlayerController.BoardController.DoSpawnActivatedAbilities( lActivatedAbilities, pCardView ) );
                        if ( pTask.Prime( ) )
                        {
                            yield return StartCoroutine( pTask );
                        }
                    }

                    if ( Animated && tVFX != null )
                    {
                        VFXFactory.Instance.StopOnCastCardEffect( tVFX );
                    }
                    if ( null != pCardView )
                    {
                        // The clone view is kept only when the cast ability ran and spawned at
                        // least one activated ability.
                        if ( iActivatedAbilities == 0 || !doCastCardAbility )
                        {
                            Destroy( pCardView.gameObject );
                        }
                    }

                    break;
                }
            }

            // Banding tokens exiled earlier now reinforce pCard, which is the master at this point
            // if the creature stacked.
            pTask = CoreTask.Wrap( ReinforceBandingCards( pCard, lBandingTargets ) );
            if ( pTask.Prime( ) )
            {
                yield return StartCoroutine( pTask );
            }
            // Re-checks ascend against the board as it stands after the cast.
            pTask = CoreTask.Wrap( UpdateAscendState( null ) );
            if ( pTask.Prime( ) )
            {
                yield return StartCoroutine( pTask );
            }

            UpdateView( true );
            // Creatures and supports resolve their cast ability only now, after entering the
            // battlefield, with the same before-any and any trigger passes that spells use.
            if ( category != CardCategory.Spell && category != CardCategory.Land )
            {
                if ( doCastCardAbility && castAbility != null )
                {
                    AbilityEventData eventData = new AbilityEventData( );
                    eventData.TriggerController = PlayerController;
                    eventData.TriggerCard = pCard;
                    eventData.TargetGroup = castAbility.TargetGroup;
                    eventData.CastCardTrigger = false;

                    List<Card>[] lCreatures;
                    List<Card>[] lSupports;
                    List<Card>[] lCards;
                    List<Card>[] lGraveyards;
                    List<Card>[] lExiled;
                    GameController.Instance.GetCardsForTriggeredAbilities( out lCreatures, out lSupports, out lCards, out lGraveyards, out lExiled );

                    pTask = CoreTask.Wrap( GameController.Instance.DoBeforeTriggeredAbilitiesAny( eventData, TriggerType.OnCastCard, lCreatures, lSupports, lCards, lGraveyards, lExiled ) );
                    if ( pTask.Prime( ) )
                    {
                        yield return StartCoroutine( pTask );
                    }

                    pTask = CoreTask.Wrap( castAbility.DoResolve( pLoopPreventionSystem ) );
                    if ( pTask.Prime( ) )
                    {
                        yield return StartCoroutine( pTask );
                    }

                    pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilitiesAny( eventData, TriggerType.OnCastCard, lCreatures, lSupports, lCards, lGraveyards, lExiled ) );
                    if ( pTask.Prime( ) )
                    {
                        yield return StartCoroutine( pTask );
                    }
                }
            }

            // The casting tutorial event sees the final pCard, which is the master when the card
            // stacked.
            pTask = CoreTask.Wrap( GameController.Instance.TutorialController.OnCastingCardTutorialEvent( pCard, PlayerController ) );
            if ( pTask.Prime( ) )
            {
                yield return StartCoroutine( pTask );
            }

            bool bCheckAwaken = false;

            // The category is read again from pCard, which may now be the master.
            switch ( FilterUtilities.GetCategoryFromTypes( pCard.Data.Types ) )
            {
                case CardCategory.Creature:
                case CardCategory.Support:
                {
                    // A token that joined a banding master fires no enter-battlefield triggers. A
                    // WouldEnterBattlefield replacement takes the place of OnEnterBattlefield and
                    // the additional enter actions.
                    bool bWillExecuteBandingEffect = null != pMasterBandingCard;
                    if ( doEnterBattlefield && !bWillExecuteBandingEffect )
                    {
                        AbilityEventData abilityEventData = new AbilityEventData( );
                        abilityEventData.TriggerController = PlayerController;
                        abilityEventData.TriggerCard = pCard;
                        abilityEventData.SourceController = PlayerController;
                        abilityEventData.SourceCard = pCard;

                        WouldEnterBattlefieldReplacementTrigger replacement = pCard.GetActiveReplacementTrigger<WouldEnterBattlefieldReplacementTrigger>( );
                        if ( replacement != null )
                        {
                            List<ActionData> lInstead = replacement.Instead;
                            foreach ( ActionData instead in lInstead )
                            {
                                if ( ConditionRunner.Check( abilityEventData, instead.Conditions, instead.HasOptionalConditions, true ) )
                                {
                                    pTask = CoreTask.Wrap( new ActionRunner( abilityEventData, instead, null, false ).DoExecute( PlayerController.Selector ) );
                                    if ( pTask.Prime( ) )
                                    {
                                        yield return StartCoroutine( pTask );
                                    }
                                }
                            }
                        }
                        else
                        {
                            pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( abilityEventData, TriggerType.OnEnterBattlefield, true ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }

                            if ( pCard != null )
                            {
                                pTask = CoreTask.Wrap( ProcessAdditionalTriggers<AdditionalEnterBattlefieldActionTrigger>( pCard, PlayerController ) );
                                if ( pTask.Prime( ) )
                                {
                                    yield return StartCoroutine( pTask );
                                }
                            }
                        }
                    }
                    break;
                }

                case CardCategory.Spell:
                {
                    // Only a spell still in Staging is finished here; if its effects already moved
                    // it, this step is skipped. Awaken triggers fire before the card is cleared.
                    if ( pCard.Location == LocationType.Staging )
                    {
                        if ( false == bCheckAwaken )
                        {
                            pTask = CoreTask.Wrap( TriggerAwaken( pCard ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }
                            bCheckAwaken = true;
                        }

                        pTask = CoreTask.Wrap( DoClearCard( pCard ) );
                        if ( pTask.Prime( ) )
                        {
                            yield return StartCoroutine( pTask );
                        }

                        // An aftermath spell keeps the played half in the sideboard. The other
                        // half goes to exile when cast from the graveyard and to the graveyard
                        // otherwise, and it then refreshes its activated abilities.
                        Aftermath aftermath = pCard.GetComponent<Aftermath>( );
                        if ( aftermath != null )
                        {
                            Card flipside = aftermath.SourceCard;
                            flipside.Owner = pCard.Owner;

                            //Make sure the split card stays as part of the side you just played
                            Player.Sideboard.AddCard( pCard, StackPosition.Last );

                            if ( bCastedFromGraveyard )
                            {
                                Player.MoveCardToExile( flipside );
                                OnGraveyardChange( flipside );
                            }
                            else
                            {
                                Player.MoveCardToGraveyard( flipside );
                                pTask = CoreTask.Wrap( DoTriggerMoveCardToGraveyard( pCard ) );
                                if ( pTask.Prime( ) )
                                {
                                    yield return StartCoroutine( pTask );
                                }
                            }

                            //Evergreen logic for flip side
                            List<ActivatedAbility> lActivatedAbilities = PlayerController.BattlefieldController.Battlefield.UpdateActivatedAbilities( flipside );
                            pTask = CoreTask.Wrap( PlayerController.BoardController.DoSpawnActivatedAbilities( lActivatedAbilities ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }
                        }
                        else if ( bCastedFromGraveyard )
                        {
                            // A spell cast from the graveyard is exiled. For a split card the
                            // played face is moved, otherwise the ability card is.
                            if ( pAbilityCard.IsSplitCard( ) )
                            {
                                Player.MoveCardToExile( pCard );
                            }
                            else
                            {
                                Player.MoveCardToExile( pAbilityCard );
                            }
                            OnGraveyardChange( pAbilityCard );
                        }
                        else
                        {
                            // Otherwise the spell goes to the graveyard and the pre
                            // graveyard-from-anywhere pass fires for the ability card.
                            if ( pAbilityCard.IsSplitCard( ) )
                            {
                                Player.MoveCardToGraveyard( pCard );
                            }
                            else
                            {
                                Player.MoveCardToGraveyard( pAbilityCard );
                            }

                            pTask = CoreTask.Wrap( DoTriggerMoveCardToGraveyard( pAbilityCard ) );
                            if ( pTask.Prime( ) )
                            {
                                yield return StartCoroutine( pTask );
                            }
                        }
                    }
                    break;
                }
            }

            // Runs awaken for every cast the spell branch did not handle. bCheckAwaken makes sure
            // it runs at most once per cast.
            if ( false == bCheckAwaken )
            {
                pTask = CoreTask.Wrap( TriggerAwaken( pCard ) );
                if ( pTask.Prime( ) )
                {
                    yield return StartCoroutine( pTask );
                }
                bCheckAwaken = true;
            }

            // Awaken mana is cleared on the main card unless it went back to the hand, and on a
            // split card's back side. A split card showing its back side is flipped to the front.
            Card pMainCard = pCard.GetMainCard( );
            Mana pMana = pMainCard.GetComponent<Mana>( );
            if ( null != pMana && pMainCard.Location != LocationType.Hand )
            {
                pMana.Clear( false, true );
            }

            if ( pCard.IsSplitCard( ) )
            {
                Card pBackSide = pMainCard.GetSplitCard( ).SourceCard;
                pMana = pBackSide.GetComponent<Mana>( );
                if ( null != pMana )
                {
                    pMana.Clear( false, true );
                }

                if ( pCard.GetSplitCard( ).IsBackSide( ) )
                {
                    pCard.GetMainCard( ).GetSplitCard( ).SetBackSide( false );
                }
            }

            // Creatures destroyed during the cast are discarded before the final post
            // graveyard-from-anywhere pass.
            pTask = CoreTask.Wrap( GameController.Instance.DoDiscardDestoyedCreatures( ) );
            if ( pTask.Prime( ) )
            {
                yield return StartCoroutine( pTask );
            }

            // Resolve Unearth
            pTask = CoreTask.Wrap( DoTriggerMoveCardToGraveyard( pAbilityCard, true ) );
            if ( pTask.Prime( ) )
            {
                yield return StartCoroutine( pTask );
            }
        }

        /// <summary>
        /// Fires OnAwaken and the additional awaken actions only when awaken progress is exactly 1.
        /// A null card does nothing.
        /// </summary>
        private IEnumerator TriggerAwaken( Card card )
        {
            if ( card != null )
            {
                Mana mana = card.Mana;
                if ( mana.AwakenProgress == 1 )
                {
                    AbilityEventData eventData = new AbilityEventData( );
                    eventData.TriggerController = PlayerController;
                    eventData.TriggerCard = card;

                    CoreTask pAwakenTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( eventData, TriggerType.OnAwaken, true ) );
                    if ( pAwakenTask.Prime( ) )
                    {
                        yield return StartCoroutine( pAwakenTask );
                    }

                    pAwakenTask = CoreTask.Wrap( ProcessAdditionalTriggers<AdditionalAwakenActionTrigger>( card, PlayerController ) );
                    if ( pAwakenTask.Prime( ) )
                    {
                        yield return StartCoroutine( pAwakenTask );
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches to the creature or the support transform. Any other card type does nothing.
        /// </summary>
        public IEnumerator DoTransformCard( Card originalCard, bool animateCast = true )
        {
            if ( originalCard.IsCreature )
            {
                CoreTask task = CoreTask.Wrap( DoTransformCardCreature( originalCard, animateCast ) );
                if ( task.Prime( ) )
                {
                    yield return CoroutineHelper.Instance.StartCoroutine( task );
                }
            }
            else if ( originalCard.IsSupport )
            {
                CoreTask task = CoreTask.Wrap( DoTransformCardSupport( originalCard, animateCast ) );
                if ( task.Prime( ) )
                {
                    yield return CoroutineHelper.Instance.StartCoroutine( task );
                }
            }
            yield break;
        }

        /// <summary>
        /// Replaces a creature on the battlefield with the source card of its EvergreenTransform
        /// component, or of its Meld component when there is no transform. Effects and extra
        /// subtypes are copied over, reinforcements are re-pointed, charms are removed and the old
        /// card is cleared. An uncharmed new form that shares a title with a creature in play
        /// reinforces that creature when stacking is on. Destroyed creatures are not transformed.
        /// </summary>
        private IEnumerator DoTransformCardCreature( Card originalCard, bool animateCast )
        {
            var originalCreature = originalCard.GetComponent<Creature>( );
            if ( originalCreature.IsDestroyed )
            {
                yield break;
            }

            var transformEffect = originalCard.GetComponent<EvergreenTransform>( );
            Meld meld = originalCard.GetComponent<Meld>( );

            if ( null == transformEffect && null == meld )
            {
                Debug.LogError( "Cannot find Transform or meld Evergreen for " + originalCard.name );
                yield break;
            }

            Card transformedCard;
            if ( null != transformEffect )
            {
                transformedCard = transformEffect.SourceCard;
            }
            else
            {
                transformedCard = meld.SourceCard;
            }

            // The new form is reset to its parent's origin and gets its owner and art before any
            // view uses it.
            transformedCard.Owner = originalCard.Owner;
            transformedCard.transform.localPosition = Vector3.zero;
            transformedCard.transform.localRotation = Quaternion.identity;

            transformedCard.Owner.CardController.LoadCardArt( transformedCard );

            CoreTask groupTask = CoreTask.Wrap( PlayerController.CameraController.GoToNeutral( ) );
            if ( groupTask.Prime( ) )
            {
                yield return StartCoroutine( groupTask );
            }

            // Need to transfer abilities from one to the other
            EffectController originalEffectController = originalCard.GetComponent<EffectController>( );
            EffectController pEffectController = transformedCard.GetComponent<EffectController>( );
            // Effects on the old card are copied to the new form before either card is cleared.
            pEffectController.CopyEffects( originalEffectController );

            transformedCard.CopyPermanentExtraSubtypes( originalCard );

            // Update reinforcements
            Reinforced[] pReinforcements = transformedCard.GetComponents<Reinforced>( );
            // Reinforcements copied onto the new form whose source cards are themselves transform
            // or meld faces are re-pointed to those faces' source cards.
            for ( int i = 0; i < pReinforcements.Length; i++ )
            {
                if ( null != pReinforcements[i].SourceCard )
                {
                    var pTransformEvergreen = pReinforcements[i].SourceCard.GetComponent<EvergreenTransform>( );
                    if ( null != pTransformEvergreen )
                    {
                        pReinforcements[i].SourceCard = pTransformEvergreen.SourceCard;
                    }

                    var pMeldEvergreen = pReinforcements[i].SourceCard.GetComponent<Meld>( );
                    if ( null != pMeldEvergreen )
                    {
                        pReinforcements[i].SourceCard = pMeldEvergreen.SourceCard;
                    }
                }
            }

            // The old card's reinforcement sources move to the Backboard and are unlinked from it
            // before it is cleared.
            Reinforced[] pOriginalReinforcements = originalCard.GetComponents<Reinforced>( );
            for ( int i = 0; i < pOriginalReinforcements.Length; i++ )
            {
                if ( null != pOriginalReinforcements[i].SourceCard )
                {
                    Player.Backboard.AddCard( pOriginalReinforcements[i].SourceCard );
                    pOriginalReinforcements[i].SourceCard = null;
                }
            }


            // Charm effects are removed from the old card one at a time, each awaited, before the
            // clear.
            Charmed[] charmedEffects = originalEffectController.GetComponents<Charmed>( );
            if ( charmedEffects != null )
            {
                for ( int i = 0; i < charmedEffects.Length; i++ )
                {
                    CoreTask pCharmRemoveTask = CoreTask.Wrap( originalEffectController.RemoveEffect( charmedEffects[i], true, false ) );
                    if ( pCharmRemoveTask.Prime( ) )
                    {
                        yield return StartCoroutine( pCharmRemoveTask );
                    }
                }
            }

            CoreTask clearTask = CoreTask.Wrap( DoClearCard( originalCard ) );
            if ( clearTask.Prime( ) )
            {
                yield return StartCoroutine( clearTask );
            }

            // The master is looked up after the old card has been cleared. The log names the
            // master when there is one.
            Card master = Player.Battlefield.Creatures.FindCardByName( transformedCard.Data.Title );

            CombatLog.Instance.LogTransformCreature( PlayerController.Player, originalCard, null != master ? master : transformedCard );

            // A charmed new form never stacks, even with a same-titled master in play.
            if ( !transformedCard.GetComponent<Creature>( ).HasCharmed && null != master && Constants.kCreatureStacking )
            {
                //Make sure the overridden creature card stays as part of the side you just reinforced
                Player.Sideboard.AddCard( originalCard, StackPosition.Last );

                Reinforced reinforce = master.GetComponent<EffectController>( ).GetOrAddEffect<Reinforced>( PlayerController, transformedCard, transformedCard, DurationType.Permanent );
                yield return StartCoroutine( reinforce.OnAddReinforce( master, transformedCard ) );

                Player.Backboard.AddCard( transformedCard );

                CombatLog.Instance.LogCardGainReinforcement( PlayerController.Player, master );

                // From here on, transformedCard is the master, so OnTransform below names it.
                transformedCard = master;

                if ( Animated )
                {
                    CoreTask pTask = CoreTask.Wrap( CardHandView.DoCastCreatureReinforcement( transformedCard ) );
                    if ( pTask.Prime( ) )
                    {
                        yield return StartCoroutine( pTask );
                    }
                    yield return StartCoroutine( VFXFactory.Instance.DoReinforceVFX( transformedCard, false ) );
                    PlayerController.BattlefieldController.UpdateView( true );
                }

                AbilityEventData eventData = new AbilityEventData( );
                eventData.TriggerController = PlayerController;
                eventData.TriggerCard = master;

                WouldReinforceReplacementTrigger replacement = master.GetComponent<WouldReinforceReplacementTrigger>( );
                if ( null != replacement )
                {
                    eventData.SourceCard = master;
                    eventData.SourceController = PlayerController;
                    List<ActionData> lInstead = replacement.Instead;
                    foreach ( ActionData instead in lInstead )
                    {
                        if ( ConditionRunner.Check( eventData, instead.Conditions, instead.HasOptionalConditions, true ) )
                        {
                            CoreTask task = CoreTask.Wrap( new ActionRunner( eventData, instead, null, false ).DoExecute( PlayerController.Selector ) );
                            if ( task.Prime( ) )
                            {
                                yield return StartCoroutine( task );
                            }
                        }
                    }
                }
                else
                {
                    CoreTask pTask = CoreTask.Wrap( GameController.Instance.TutorialController.OnReinforcedCardTutorialEvent( PlayerController, master ) );
                    if ( pTask.Prime( ) )
                    {
                        yield return StartCoroutine( pTask );
                    }

                    pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( eventData, TriggerType.OnReinforced, true ) );
                    if ( pTask.Prime( ) )
                    {
                        yield return StartCoroutine( pTask );
                    }

                    pTask = CoreTask.Wrap( ProcessAdditionalTriggers<AdditionalReinforcedActionTrigger>( master, PlayerController ) );
                    if ( pTask.Prime( ) )
                    {
                        yield return StartCoroutine( pTask );
                    }
                }
            }
            else
            {
                var transformedCreature = transformedCard.GetComponent<Creature>( );

                // The slot swap is framed by two animation calls: with 1 on the old creature
                // before the swap, and with -1 on the new one after it.
                if ( Animated && animateCast )
                {
                    yield return StartCoroutine( CardHandView.DoTransformCreature( originalCard, originalCreature, PlayerController, 1 ) );
                }

                CoreTask transformTask = CoreTask.Wrap( PlayerController.BattlefieldController.DoTransformCreature( originalCreature, transformedCreature ) );
                if ( transformTask.Prime( ) )
                {
                    yield return StartCoroutine( transformTask );
                }

                if ( Animated && animateCast )
                {
                    yield return StartCoroutine( CardHandView.DoTransformCreature( transformedCard, transformedCreature, PlayerController, -1 ) );
                }
                else
                {
                    transformedCreature.CanShowOverlayVFX = true;
                }

                // Creatures are reordered after the slot swap.
                CoreTask reorderTask = CoreTask.Wrap( PlayerController.BattlefieldController.DoReorderCreatures( ) );
                if ( reorderTask.Prime( ) )
                {
                    yield return StartCoroutine( reorderTask );
                }
            }

            UpdateView( true );

            // OnTransform names the result: the new form, or the master it reinforced.
            AbilityEventData pTransformTrigger = new AbilityEventData( );
            pTransformTrigger.TriggerController = PlayerController;
            pTransformTrigger.TriggerCard = transformedCard;
            CoreTask transformTrigger = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( pTransformTrigger, TriggerType.OnTransform, true ) );
            if ( transformTrigger.Prime( ) )
            {
                yield return StartCoroutine( transformTrigger );
            }

            CoreTask pTask2 = CoreTask.Wrap( GameController.Instance.DoDiscardDestoyedCreatures( ) );
            if ( pTask2.Prime( ) )
            {
                yield return StartCoroutine( pTask2 );
            }
        }

        /// <summary>
        /// Transforms a support. The old card is cleared and parked in the Backboard, then the
        /// EvergreenTransform source is cast without cast ability or enter-battlefield triggers, so
        /// it stacks or spawns through DoCastCard's Support case. The clear task is wrapped before
        /// the redraw but runs after it.
        /// </summary>
        private IEnumerator DoTransformCardSupport( Card originalCard, bool animateCast = true )
        {
            var transformEffect = originalCard.GetComponent<EvergreenTransform>( );
            if ( null == transformEffect )
            {
                Debug.LogError( "Cant transform this support, needs to have Transform Evergreen!" );
                yield break;
            }

            Card transformedCard = transformEffect.SourceCard;

            transformedCard.Owner = originalCard.Owner;

            CoreTask clearTask = CoreTask.Wrap( DoClearCard( originalCard ) );

            UpdateView( true );

            if ( clearTask.Prime( ) )
            {
                yield return StartCoroutine( clearTask );
            }

            Player.Backboard.AddCard( originalCard );

            CoreTask castTask = CoreTask.Wrap( DoCastCard( transformedCard, true, false, false ) );

            if ( castTask.Prime( ) )
            {
                yield return StartCoroutine( castTask );
            }
        }

        /// <summary>
        /// Empties the set of cards cast. No other method in this class removes entries from it.
        /// </summary>
        public void ClearCardsCastLastTurnList( )
        {
            _cardsCastLastTurn.Clear( );
        }

        /// <summary>
        /// Returns a snapshot array, so later casts do not change what the caller holds.
        /// </summary>
        public Card[] GetCardsCastLastTurn( )
        {
            Card[] cards = new Card[_cardsCastLastTurn.Count];
            _cardsCastLastTurn.CopyTo( cards );
            return cards;
        }

        /// <summary>
        /// Recomputes HasValidTarget for every hand card, split back sides included. It then pushes
        /// the has-target highlight to both hand views while the main view is active.
        /// </summary>
        private void CheckValidTarget( )
        {
            List<Card> Cards = Player.Hand.GetCards( );
            for ( int i = 0; i < Cards.Count; i++ )
            {
                Card Card = Cards[i];
                CheckValidTarget( Card );
            }

            if ( null != MiniCardHandView && null != CardHandView && CardHandView.gameObject.activeInHierarchy )
            {
                CardHandView.UpdateHasTargetVFX( Cards );
                MiniCardHandView.UpdateHasTargetVFX( CardHandView.CardViews );
            }
        }

        public void CheckValidTarget( Card pCard )
        {
            CheckValidTarget( pCard, false );
        }

        /// <summary>
        /// Only cards that are ready to cast are updated. A card that uses stored mana but has none
        /// accumulated keeps its previous flag. Spells need a valid OnCastCard target and effect,
        /// supports need a reinforcement or modifiable gem and then a valid OnEnterBattlefield
        /// target, and other cards are always valid. An Uncastable component forces false.
        /// </summary>
        private void CheckValidTarget( Card pCard, bool bIgnoreBack )
        {
            Card pTarget = pCard;
            bool hasStoredMana = pTarget.Mana.HasStoredMana;
            int storedMana = pTarget.Mana.Accumulated.StoredMana;
            if ( pTarget.Castable.IsReadyToCast )
            {
                if ( !hasStoredMana || storedMana > 0 )
                {
                    if ( pTarget.IsSpell )
                    {
                        bool hasTarget = HasValidTarget( pTarget, TriggerType.OnCastCard );
                        pTarget.Castable.HasValidTarget = hasTarget;

                        if ( this.PlayerController.IsHumanPlayer( ) )
                        {
                            // For human spells, the tutorial check is started as its own coroutine
                            // and not awaited.
                            StartCoroutine( GameController.Instance.TutorialController.OnCheckSpellTargetTutorialEvent( pTarget ) );
                        }
                    }
                    else if ( pTarget.IsSupport )
                    {
                        bool hasTarget = false;
                        if ( PlayerController.BattlefieldController.HasSupportInPlay( pTarget.StaticID ) && !pTarget.CantReinforce && !pTarget.GetComponent<Support>( ).HasCountdown )
                        {
                            hasTarget = true;
                        }
                        else
                        {
                            hasTarget = PlayerController.BoardController.Board.HasModifiableGem( );
                        }
                        if ( hasTarget )
                        {
                            hasTarget = HasValidTarget( pTarget, TriggerType.OnEnterBattlefield );
                        }

                        pTarget.Castable.HasValidTarget = hasTarget;
                    }
                    else
                    {
                        pTarget.Castable.HasValidTarget = true;
                    }

                    if ( pTarget.GetComponent<Uncastable>( ) != null )
                    {
                        pTarget.Castable.HasValidTarget = false;
                    }
                }
            }

            // A split card's back side is checked once with bIgnoreBack set, so the recursion
            // stops there.
            if ( !bIgnoreBack && pCard.IsSplitCard( ) )
            {
                Card SplitBack = pCard.GetSplitCard( ).SourceCard;
                CheckValidTarget( SplitBack, true );
            }
        }

        /// <summary>
        /// Builds a cast-card event for the card and registers it on the controller's selector,
        /// which keeps that event data afterwards. An AbilityRunner for the given trigger type then
        /// checks whether targets exist, optionally filtered by count. Only if that passes does it
        /// check whether the effect is valid.
        /// </summary>
        public bool HasValidTarget( Card pAbilityCard, TriggerType eTriggerType, int? iCountFilter = null )
        {
            AbilityEventData eventData = new AbilityEventData( );
            eventData.SourceController = PlayerController;
            eventData.SourceCard = pAbilityCard;
            eventData.TriggerController = PlayerController;
            eventData.TriggerCard = pAbilityCard;
            eventData.CastCardTrigger = true;
            PlayerController.Selector.SetAbilityEventData( eventData );

            AbilityRunner castAbility = new AbilityRunner( eventData, ( TriggerType? )eTriggerType, TriggerTiming.After, SourceType.This );

            //Check all cost of cast Ability
            bool hasValid = true;
            if ( hasValid )
            {
                hasValid = castAbility.HasValidTarget( PlayerController.Selector, eTriggerType, iCountFilter );
            }

            if ( hasValid )
            {
                hasValid = castAbility.HasValidEffect( );
            }

            return hasValid;
        }

        /// <summary>
        /// Narrows the hand list to cards that carry an Uncastable component, stepping the index
        /// back after each RemoveAt so no card is skipped. It then updates the uncastable highlight
        /// in both hand views.
        /// </summary>
        private void CheckUncastableCard( )
        {
            List<Card> Cards = Player.Hand.GetCards( );
            for ( int i = 0; i < Cards.Count; i++ )
            {
                Uncastable component = Cards[i].GetComponent<Uncastable>( );
                if ( null == component )
                {
                    Cards.RemoveAt( i );
                    i--;
                }
            }

            if ( null != MiniCardHandView && null != CardHandView && CardHandView.gameObject.activeInHierarchy )
            {
                CardHandView.UpdateHasUncastableVFX( Cards );
                MiniCardHandView.UpdateHasUncastableVFX( CardHandView.CardViews );
            }
        }

        /// <summary>
        /// Narrows the hand list to cards that report IsRaidable, with the same index step-back
        /// after RemoveAt. It then updates the raid-ready highlight in both hand views.
        /// </summary>
        private void CheckRaidCard( )
        {
            List<Card> Cards = Player.Hand.GetCards( );
            for ( int i = 0; i < Cards.Count; i++ )
            {
                if ( Cards[i].IsRaidable( ) == false )
                {
                    Cards.RemoveAt( i );
                    i--;
                }
            }

            if ( null != MiniCardHandView && null != CardHandView && CardHandView.gameObject.activeInHierarchy )
            {
                CardHandView.UpdateHasRaidReadyVFX( Cards );
                MiniCardHandView.UpdateHasRaidReadyVFX( CardHandView.CardViews );
            }
        }

        /// <summary>
        /// Checks whether this side now meets the ascend requirement. The total counts each support
        /// and creature in play once plus its reinforcements. For example, two supports with 1
        /// reinforcement each and a bare creature give 2 + 2 + 1 = 5. A non-spell Ascend card being
        /// cast adds 1, making 6. Ascend happens when the total reaches the configured
        /// battle_ascend_requirement.
        /// </summary>
        public IEnumerator UpdateAscendState( Card pCardCast = null )
        {
            if ( IsAscendActive( ) )
            {
                //If we're on ascend it's not checked
                yield break;
            }

            int iTotal = 0;
            bool bAscendCardConditionValid = false;
            List<EvergreenType> lRequiredEvergreen = new List<EvergreenType> { EvergreenType.Ascend };

            //First count battlefielf
            List<Card> lCards = new List<Card>( );
            {
                // Every card counted here is also collected so the Ascend check below can scan it.
                List<Support> supports = Player.Battlefield.GetSupports( );
                for ( int i = 0; i < supports.Count; i++ )
                {
                    iTotal += GameUtility.GetNumberOfReinforcements( supports[i] );
                    iTotal++;
                    lCards.Add( supports[i].Card );
                }

                List<Creature> creatures = Player.Battlefield.GetCreatures( );
                for ( int i = 0; i < creatures.Count; i++ )
                {
                    iTotal += GameUtility.GetNumberOfReinforcements( creatures[i] );
                    iTotal++;
                    lCards.Add( creatures[i].Card );
                }
            }

            //Now add incoming casts
            bool bIgnoreBattlefield = false;
            // An incoming card with the Ascend evergreen satisfies the Ascend-card condition on
            // its own. Only a non-spell one also counts toward the total.
            if ( null != pCardCast )
            {
                if ( pCardCast.ContainsAnyEvergreenType( lRequiredEvergreen ) )
                {
                    bIgnoreBattlefield = true;

                    if ( !pCardCast.IsSpell )
                    {
                        //Count itself for this card
                        iTotal++;
                    }
                }
            }

            // Without such a card, some support or creature in play must carry Ascend.
            if ( bIgnoreBattlefield )
            {
                bAscendCardConditionValid = true;
            }
            else
            {
                bAscendCardConditionValid = false;
                foreach ( Card card in lCards )
                {
                    if ( card.ContainsAnyEvergreenType( lRequiredEvergreen ) )
                    {
                        bAscendCardConditionValid = true;
                        break;
                    }
                }
            }

            IGameConfigurationDatabase configDb = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>( );
            // Without the configuration database, the requirement stays at 999.
            int iRequired = 999;
            if ( configDb != null )
            {
                iRequired = configDb.GetConfigurationValue<int>( "battle_ascend_requirement" );
            }

            if ( bAscendCardConditionValid && iTotal >= iRequired )
            {
                //Start animation, tutorials and broadcast evergreen episode
                yield return StartCoroutine( AscendPlaneswalker( ) );
            }
        }

        /// <summary>
        /// Sets the ascend flag before the OnAscend triggers, so nested UpdateAscendState calls
        /// return immediately. It then plays the state icon animation.
        /// </summary>
        public IEnumerator AscendPlaneswalker( )
        {
            m_bAscendActive = true;

            AbilityEventData eventData = new AbilityEventData( );
            eventData.SourceController = PlayerController;
            eventData.TriggerController = PlayerController;
            eventData.CastCardTrigger = true;
            CoreTask pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( eventData, TriggerType.OnAscend, true ) );
            if ( pTask.Prime( ) )
            {
                yield return StartCoroutine( pTask );
            }

            yield return StartCoroutine( AnimatePlaneswalkerState( PlaneswalkerState.Ascend ) );
        }

        /// <summary>
        /// Adds the state icon to the planeswalker view and waits for its add animation if the icon
        /// has the view component. It then raises the state-gain tutorial. A null icon skips
        /// everything.
        /// </summary>
        public IEnumerator AnimatePlaneswalkerState( PlaneswalkerState eState )
        {
            Transform tIcon = IconFactory.Instance.CreatePlaneswalkerStateIcon( eState );
            if ( null != tIcon )
            {
                PlayerController.PlaneswalkerView.AddGlobalStats( tIcon );

                UGUIPlaneswalkerStateView pView = tIcon.GetComponent<UGUIPlaneswalkerStateView>( );
                if ( null != pView )
                {
                    yield return StartCoroutine( pView.AddEffectActionCoroutine( ) );
                }

                CoreTask task = CoreTask.Wrap( GameController.Instance.TutorialController.OnPlaneswalkerGainState( PlayerController, eState ) );
                if ( task.Prime( ) )
                {
                    yield return CoroutineHelper.Instance.StartCoroutine( task );
                }
            }
        }

        /// <summary>
        /// Runs each component of type T on the card as an extra trigger. Each component gets its
        /// own event data, with the card and controller as both source and trigger. Each of its
        /// actions whose conditions pass is executed with that controller's selector, one after
        /// another. A card without such components does nothing.
        /// </summary>
        public IEnumerator ProcessAdditionalTriggers<T>( Card pCard, PlayerController controller ) where T : AdditionalTriggerBase
        {
            T[] additionalTriggers = pCard.GetComponents<T>( );
            for ( int i = 0; i < additionalTriggers.Length; i++ )
            {
                AbilityEventData additionalAbilityEventData = new AbilityEventData( );
                additionalAbilityEventData.TriggerController = controller;
                additionalAbilityEventData.TriggerCard = pCard;
                additionalAbilityEventData.SourceCard = pCard;
                additionalAbilityEventData.SourceController = controller;

                List<ActionData> lAdditionalActions = additionalTriggers[i].AdditionalActions;
                foreach ( ActionData additionalAction in lAdditionalActions )
                {
                    if ( ConditionRunner.Check( additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions, true ) )
                    {
                        CoreTask task = CoreTask.Wrap( new ActionRunner( additionalAbilityEventData, additionalAction ).DoExecute( additionalAbilityEventData.SourceController.Selector ) );
                        if ( task.Prime( ) )
                        {
                            yield return StartCoroutine( task );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fire-and-forget entry for the UI: the activation runs as a coroutine on this controller,
        /// and the caller does not wait for it.
        /// </summary>
        public void DoActivateCardAbility( Card pCard, int iIndex )
        {
            StartCoroutine( _DoActivateCardAbility( pCard, iIndex ) );
        }

        /// <summary>
        /// A disabled card returns before locking. Otherwise the player and board locks are held
        /// for the whole activation and released at the end.
        /// </summary>
        protected IEnumerator _DoActivateCardAbility( Card pCard, int iIndex )
        {
            //Disable player and chore, won't allow player interations
            if ( pCard.IsDisabled )
            {
                yield break;
            }

            PlayerController.Lock( );
            GameController.Instance.BoardController.Lock( );

            AbilityEventData pAbilityEventData = new AbilityEventData( );
            pAbilityEventData.TriggerController = pCard.Controller;
            pAbilityEventData.TriggerCard = pCard;

            pAbilityEventData.SourceCard = pCard;
            pAbilityEventData.SourceController = pCard.Controller;
            pAbilityEventData.SelectedOption = iIndex;

            pAbilityEventData.SelectionStatus = SelectionStatus.Active;

            CoreTask pTask = CoreTask.Wrap( TutorialController.Instance.OnActivateCardAbility( pCard ) );
            if ( pTask.Prime( ) )
            {
                yield return StartCoroutine( pTask );
            }

            // The OnCardAbilityActivated triggers run first with SelectionStatus.Active. If the
            // coroutine's last yielded value is SelectionStatus.Success, they run a second time
            // with Success, and no second run happens for any other last value.
            pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( pAbilityEventData, TriggerType.OnCardAbilityActivated, true ) );
            if ( pTask.Prime( ) )
            {
                yield return StartCoroutine( pTask );
                if ( pTask.Current is SelectionStatus )
                {
                    SelectionStatus eSelectionStatus = ( SelectionStatus )pTask.Current;
                    if ( eSelectionStatus == SelectionStatus.Success )
                    {
                        pAbilityEventData.SelectionStatus = SelectionStatus.Success;
                        pTask = CoreTask.Wrap( GameController.Instance.DoTriggeredAbilities( pAbilityEventData, TriggerType.OnCardAbilityActivated, true ) );
                        if ( pTask.Prime( ) )
                        {
                            yield return StartCoroutine( pTask );
                        }
                    }
                }
            }

            pTask = CoreTask.Wrap( TutorialController.Instance.OnPostActivateCardAbility( pCard ) );
            if ( pTask.Prime( ) )
            {
                yield return StartCoroutine( pTask );
            }

            PlayerController.Unlock( );
            GameController.Instance.BoardController.Unlock( );
        }
        #endregion Coroutines

        #region  Public Helpers
        /// <summary>
        /// Finds a banding creature for the card to join. It must belong to the card's owner, have
        /// banding, not be disabled, have a different static id, and have banding targets that
        /// include a subtype of the card. The list is walked from the end and each match overwrites
        /// the previous one, so with matches at indices 1 and 3 the creature at index 1 is
        /// returned.
        /// </summary>
        public static Card GetMasterBandingCard( Card pCard )
        {
            if ( null == pCard )
            {
                return null;
            }

            Card pMasterCard = null;

            PlayerController cardOwner = pCard.Owner;
            if ( null != cardOwner )
            {
                List<Creature> lCreatures = cardOwner.BattlefieldController.GetCreatures( );
                List<CardSubType> lCurrentCreatureSubType = pCard.Data.SubTypes;
                for ( int i = lCreatures.Count - 1; i >= 0; i-- )
                {
                    Creature pCreature = lCreatures[i];
                    if ( pCreature.Card.StaticID == pCard.StaticID )
                    {
                        continue;
                    }

                    if ( pCreature.HasBanding( ) && !pCreature.IsDisabled )
                    {
                        bool bThereIsMatchingType = false;
                        List<CardSubType> lBandingTargets = pCreature.GetBandingTargets( );

                        foreach ( CardSubType cardType in lCurrentCreatureSubType )
                        {
                            if ( lBandingTargets.Contains( cardType ) )
                            {
                                bThereIsMatchingType = true;
                                break;
                            }
                        }

                        if ( bThereIsMatchingType )
                        {
                            pMasterCard = pCreature.Card;
                        }
                    }
                }

            }
            else
            {
                // A card without an owner logs an error and yields null.
                Debug.LogError( string.Format( "null owner: {0} cant get master card", pCard.name ) );
            }

            return pMasterCard;
        }

        /// <summary>
        /// Appends to lBandingTargets, creating the list when it is null, every token creature of
        /// the master's owner that has a subtype in the master's banding targets. The master's own
        /// static id is excluded. Each entry records the token's current reinforcement count.
        /// </summary>
        public static void GetSlaveBandingCard( Card pMasterCard, ref List<BandingTarget> lBandingTargets )
        {
            if ( null == lBandingTargets )
            {
                lBandingTargets = new List<BandingTarget>( );
            }

            List<CardSubType> lBandingSubTypes;
            Creature pMasterCreature = pMasterCard.GetComponent<Creature>( );
            // Banding targets come from the Creature component when there is one, else from the
            // card data. A null or empty target list adds nothing.
            if ( null != pMasterCreature )
            {
                lBandingSubTypes = pMasterCreature.GetBandingTargets( );
            }
            else
            {
                lBandingSubTypes = pMasterCard.Data.BandingTargets;
            }

            if ( null != lBandingSubTypes && lBandingSubTypes.Count > 0 )
            {
                List<Creature> lCreatures = pMasterCard.Owner.BattlefieldController.GetCreatures( );
                foreach ( Creature pCreature in lCreatures )
                {
                    if ( pCreature.Card.StaticID == pMasterCard.StaticID )
                    {
                        continue;
                    }

                    if ( pCreature.IsToken && pCreature.Card.ContainsAnySubType( lBandingSubTypes ) )
                    {
                        int iTotalReinforces = GameUtility.GetNumberOfReinforcements( pCreature.Card );
                        lBandingTargets.Add( new BandingTarget( pCreature.Card, iTotalReinforces ) );
                    }
                }
            }
        }

        /// <summary>
        /// Exiles each banding token through the given controller, one after another, with exile
        /// triggers on and no manual cycling. A null or empty list does nothing.
        /// </summary>
        public static IEnumerator ExileBandingCards( CardController pCardController, List<BandingTarget> lBandingTargets )
        {
            if ( null != lBandingTargets && lBandingTargets.Count > 0 )
            {
                foreach ( BandingTarget pBandCardTarget in lBandingTargets )
                {
                    yield return CoroutineHelper.Instance.StartCoroutine( pCardController.DoMoveCardToExile( pBandCardTarget.m_pCard, null, false, true ) );
                }
            }
        }

        /// <summary>
        /// For each banding token, adds or reuses a Reinforced effect on the master sourced from
        /// that token and raises its count by the recorded reinforcements. A token recorded with 2
        /// adds 2 before OnAddReinforce runs. Each token is then logged and gets the reinforce VFX
        /// before the next one.
        /// </summary>
        public static IEnumerator ReinforceBandingCards( Card pMasterCard, List<BandingTarget> lBandingTargets )
        {
            if ( null != lBandingTargets && lBandingTargets.Count > 0 )
            {
                foreach ( BandingTarget pBandCardTarget in lBandingTargets )
                {
                    Card pBandCard = pBandCardTarget.m_pCard;
                    Debug.Log( "reinforced by " + pBandCard.name );
                    Reinforced reinforce = pMasterCard.GetComponent<EffectController>( ).GetOrAddEffect<Reinforced>( pBandCard.Owner, pBandCard, pBandCard, DurationType.Permanent );
                    reinforce.ReinforceCount += pBandCardTarget.m_iReinforces;
                    yield return CoroutineHelper.Instance.StartCoroutine( reinforce.OnAddReinforce( pMasterCard, pBandCard ) );
                    CombatLog.Instance.LogCardGainReinforcement( pBandCard.Owner.Player, pMasterCard );
                    yield return CoroutineHelper.Instance.StartCoroutine( VFXFactory.Instance.DoReinforceVFX( pMasterCard, false ) );
                }
            }
        }

        #endregion Public Helpers
    }
}
