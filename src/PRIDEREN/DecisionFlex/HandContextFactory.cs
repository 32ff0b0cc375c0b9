/*
 * Creates one candidate context for each card in the current player's hand, combining the shared
 * Player and Opponent snapshots with a "Card" context marked as controlled.
 */
using RalvoTo.DecisionFlex;
using System.Collections.Generic;
using PRIDEREN.Model;
using PRIDEREN.Controller;

namespace PRIDEREN.DecisionFlex
{
    public class HandContextFactory : GameContextFactoryBase
    {
        public HandContextFactory()
        {
        }

        public override IList<IContext> AllContexts()
        {
            // Both player snapshots are built once and written into every card's dictionary; the
            // card context goes last, so the unprefixed Controlled key ends up true.
            PlayerContext playerContext = GetPlayerContext();

            PlayerContext opponentContext = GetOpponentContext();

            List<IContext> contexts = new List<IContext>();

            List<Card> currentPlayerHand = playerContext.PlayerController.Player.Hand.GetCards();

            for (int cardIndex = 0; cardIndex < currentPlayerHand.Count; ++cardIndex)
            {
                ContextDictionary contextDictionary = new ContextDictionary();

                playerContext.AddToContextDictionary(contextDictionary);

                opponentContext.AddToContextDictionary(contextDictionary);

                new CardContext("Card", currentPlayerHand[cardIndex], true).AddToContextDictionary(contextDictionary);

                contexts.Add(contextDictionary);
            }

            return contexts;
        }
    }
}
