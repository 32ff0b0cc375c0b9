/*
 * Holds one shared UnityEvent instance per game event and exposes each through a getter-only
 * property, so every listener and invoker reaching the same dispatcher uses the same event object.
 * The class implements six dispatcher interfaces, which lets a caller depend on a single area such
 * as board, card, turn, fullscreen or planeswalker-ability events. Below the dispatcher, each
 * event is a closed UnityEvent subclass that fixes the argument types it carries. The
 * target-selection events and ActivityLogEventDispatcher are declared in the same namespace but
 * are not held by the dispatcher.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Model;
using PRIDEREN.View;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace PRIDEREN.Events
{
    public class GlobalEventDispatcher : IGameEventDispatcher
                                       , IBoardEventDispatcher
                                       , ICardEventDispatcher
                                       , ITurnEventDispatcher
                                       , IFullscreenEventDispatcher
                                       , IPlaneswalkerAbilityEventDispatcher {
        #region Board
        /// <summary>
        /// The field name differs from its property OnSwapGems, but both refer to this one
        /// instance.
        /// </summary>
        private SwapGemsEvent _onSwapPieces = new SwapGemsEvent();
        private ShowHelpEvent _onShowHelp = new ShowHelpEvent();
        /// <summary>
        /// Each call returns the same instance, so listeners added through a property stay attached
        /// until they are removed.
        /// </summary>
        public SwapGemsEvent OnSwapGems { get { return this._onSwapPieces; } }
        public ShowHelpEvent OnShowHelp { get { return this._onShowHelp; } }
        #endregion

        #region Card
        private CastCardEvent _onCastCard = new CastCardEvent();
        private SwapCardSlotsEvent _onSwapCardSlots = new SwapCardSlotsEvent();
        /// <summary>
        /// The quit-game event sits in the card region and is exposed next to the card events.
        /// </summary>
        private QuitGameEvent _onQuitGame = new QuitGameEvent();

        public CastCardEvent OnCastCard { get { return _onCastCard; } }
        public SwapCardSlotsEvent OnSwapCardSlots { get { return _onSwapCardSlots; } }
        public QuitGameEvent OnQuitGame { get { return this._onQuitGame; } }
        #endregion

        #region Turn
        private EndTurnEvent _onEndTurn = new EndTurnEvent();

        /// <summary>
        /// The property name starts lowercase, unlike the others, so callers must use onEndTurn.
        /// </summary>
        public EndTurnEvent onEndTurn { get { return _onEndTurn; } }
        #endregion

        #region Fullscreen
        private ShowCastedCardFullscreenEvent _onShowCastedCardFullscreenEvent = new ShowCastedCardFullscreenEvent();
        private ShowCardSlotFullscreenEvent _onShowCardSlotFullscreenEvent = new ShowCardSlotFullscreenEvent();
        private ShowCreatureSlotFullscreenEvent _onShowCreatureFullscreenEvent = new ShowCreatureSlotFullscreenEvent();
        private ShowFieldSlotFullscreenEvent _onShowFieldCardFullscreenEvent = new ShowFieldSlotFullscreenEvent();
        private DismissFullscreenEvent _onDismissFullscreenEvent = new DismissFullscreenEvent();
        private ShowCreaturesDescriptionEvent _onShowCreaturesDescriptionEvent = new ShowCreaturesDescriptionEvent();

        public ShowCastedCardFullscreenEvent OnShowCastedCardFullscreenEvent { get { return _onShowCastedCardFullscreenEvent; } }
        public ShowCardSlotFullscreenEvent OnShowCardSlotFullscreenEvent { get { return this._onShowCardSlotFullscreenEvent; } }
        public ShowCreatureSlotFullscreenEvent OnShowCreatureSlotFullscreenEvent { get { return _onShowCreatureFullscreenEvent; } }
        public ShowFieldSlotFullscreenEvent OnShowFieldSlotFullscreenEvent { get { return _onShowFieldCardFullscreenEvent; } }
        public DismissFullscreenEvent OnDismissFullscreenEvent { get { return this._onDismissFullscreenEvent; } }
        public ShowCreaturesDescriptionEvent OnShowCreaturesDescriptionEvent { get { return this._onShowCreaturesDescriptionEvent; } }
        #endregion

        #region Planeswalker Abilities
        private CastPlaneswalkerAbilityEvent _onCastPlaneswalkerAbilityEvent = new CastPlaneswalkerAbilityEvent();

        public CastPlaneswalkerAbilityEvent OnCastPlaneswalkerAbility { get { return _onCastPlaneswalkerAbilityEvent; } }
        #endregion
    }

    #region Board
    /// <summary>
    /// Carries two Vector2 board positions and a Boolean.
    /// </summary>
    public class SwapGemsEvent : UnityEvent<Vector2, Vector2, Boolean> { }

    public class ShowHelpEvent : UnityEvent<int, int> { }
    #endregion

    #region Card

    /// <summary>
    /// Card events identify cards by strings rather than by Card objects.
    /// </summary>
    public class CastCardEvent : UnityEvent<string, string> { }
    public class SwapCardSlotsEvent : UnityEvent<string, string, int> { }

    #endregion

    #region Fullscreen
    public class ShowCastedCardFullscreenEvent : UnityEvent<string, string> { }
    public class ShowCardSlotFullscreenEvent : UnityEvent<string, string> { }
    public class ShowCreatureSlotFullscreenEvent : UnityEvent<string, string> { }
    public class ShowFieldSlotFullscreenEvent : UnityEvent<string, string> { }

    /// <summary>
    /// Unlike the string-based fullscreen events, this one passes model objects: a player, one
    /// creature and a list of creatures.
    /// </summary>
    public class ShowCreaturesDescriptionEvent : UnityEvent<Player, Creature, List<Creature>> { }

    /// <summary>
    /// Takes no arguments.
    /// </summary>
    public class DismissFullscreenEvent : UnityEvent { }
    #endregion

    #region QuitGame

    public class QuitGameEvent : UnityEvent<bool> { }

    #endregion

    #region PlaneswalkerAbilities
    public class CastPlaneswalkerAbilityEvent : UnityEvent<string, int> { }
    #endregion

    #region TargetSelection
    /// <summary>
    /// These target-selection events have no field in GlobalEventDispatcher, so each user creates
    /// its own instances.
    /// </summary>
    public class SelectTargetCreatureEvent : UnityEvent<Creature> { }
    /// <summary>
    /// Item selection carries a Support as its argument.
    /// </summary>
    public class SelectTargetItemEvent : UnityEvent<Support> { }
    public class SelectTargetPlayerEvent : UnityEvent<Player> { }
    public class SelectTargetArtifactEvent : UnityEvent<string> { }
    public class SelectTargetEnchantmentEvent : UnityEvent<string> { }
    public class SelectTargetPieceEvent : UnityEvent<string> { }
    public class SelectTargetCardEvent : UnityEvent<Card> { }
    public class CancelSelectTargetEvent : UnityEvent { }
    #endregion

    public class EndTurnEvent : UnityEvent { }
    
    /// <summary>
    /// A dispatcher built on EventDispatcher typed by ActivityLogEvents, with no members beyond its
    /// base class.
    /// </summary>
    public class ActivityLogEventDispatcher : EventDispatcher<ActivityLogEvents>
    {
    }
}
