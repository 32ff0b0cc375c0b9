/*
 * Builds one candidate context per possible target of an action: each non-null card in the
 * supplied list and each non-null player. Callers first set the acting player, source card, action
 * and the card and player lists through the setters; this state persists across AllContexts calls
 * until Clear resets it. Every context carries Action, Source, Player and Opponent data plus the
 * target, and the IsCard and IsPlaneswalker flags tell the two kinds apart. With no action set,
 * the result is empty.
 */
using System;
using System.Collections.Generic;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using RalvoTo.DecisionFlex;

namespace PRIDEREN.DecisionFlex
{
    public class TargetContextFactory : GameContextFactoryBase
    {
        /// <summary>
        /// Acting player; a target's Controlled flag is true when its controller is this player.
        /// </summary>
        private PRIDEREN.Controller.PlayerController _playerController;

        private Card _source;

        private ActionData _action;

        private List<Card> _cards = new List<Card>();

        private List<PRIDEREN.Controller.PlayerController> _players = new List<PRIDEREN.Controller.PlayerController>();

        public TargetContextFactory()
        {
        }

        public void SetController(PRIDEREN.Controller.PlayerController playerController)
        {
            _playerController = playerController;
        }

        public void SetSource(Card source)
        {
            _source = source;
        }

        public void SetAction(ActionData action)
        {
            _action = action;
        }

        /// <summary>
        /// The list is stored by reference, so later changes made by the caller show up in the next
        /// AllContexts call.
        /// </summary>
        public void SetCards(List<Card> cards)
        {
            _cards = cards;
        }

        public void SetPlayers(List<PRIDEREN.Controller.PlayerController> players)
        {
            _players = players;
        }

        /// <summary>
        /// The lists are replaced with new empty ones rather than cleared, so lists handed in by
        /// callers are left untouched.
        /// </summary>
        public void Clear()
        {
            _playerController = null;

            _source = null;

            _action = null;

            _cards = new List<Card>();

            _players = new List<PRIDEREN.Controller.PlayerController>();
        }

        public override IList<IContext> AllContexts()
        {
            // Built once and shared by every target; if _source is null, CardContext writes no
            // Source keys.
            CardContext sourceContext = new CardContext("Source", _source, true);

            ActionContext actionContext = new ActionContext("Action", _action);

            PlayerContext playerContext = GetPlayerContext();

            PlayerContext opponentContext = GetOpponentContext();

            List<IContext> contexts = new List<IContext>();

            if (null != _action)
            {
                for (int index = 0; index < _cards.Count; ++index)
                {
                    if (null == _cards[index])
                    {
                        continue;
                    }

                    ContextDictionary contextDictionary = new ContextDictionary();

                    actionContext.AddToContextDictionary(contextDictionary);

                    sourceContext.AddToContextDictionary(contextDictionary);

                    playerContext.AddToContextDictionary(contextDictionary);

                    opponentContext.AddToContextDictionary(contextDictionary);

                    // Added after the player contexts, so the unprefixed Controlled key reflects
                    // whether this card belongs to the acting player.
                    new CardContext("Card", _cards[index], _playerController == _cards[index].Controller).AddToContextDictionary(contextDictionary);

                    // The action's evergreen is mapped to a component type, and the target counts
                    // as having it when the card carries that component.
                    Type sourceEffect = EffectUtility.GetTypeFromEvergreen(_action.EvergreenType);

                    contextDictionary.SetContext(String.Format("{0}.{1}", "Card", "HasEvergreen"), _cards[index].GetComponent(sourceEffect) != null);

                    contextDictionary.SetContext(String.Format("{0}", "IsCard"), true);

                    contextDictionary.SetContext(String.Format("{0}", "IsPlaneswalker"), false);

                    contexts.Add(contextDictionary);
                }

                for (int index = 0; index < _players.Count; ++index)
                {
                    if (null == _players[index])
                    {
                        continue;
                    }

                    ContextDictionary contextDictionary = new ContextDictionary();

                    actionContext.AddToContextDictionary(contextDictionary);

                    sourceContext.AddToContextDictionary(contextDictionary);

                    playerContext.AddToContextDictionary(contextDictionary);

                    opponentContext.AddToContextDictionary(contextDictionary);

                    // Player targets are stored under "Planeswalker", giving keys such as
                    // "Planeswalker.NormalizedHealth".
                    new PlayerContext("Planeswalker", _players[index], _playerController == _players[index]).AddToContextDictionary(contextDictionary);

                    contextDictionary.SetContext(String.Format("{0}", "IsCard"), false);

                    contextDictionary.SetContext(String.Format("{0}", "IsPlaneswalker"), true);

                    contexts.Add(contextDictionary);
                }
            }

            return contexts;
        }
    }
}
