/*
 * Returns exactly one context holding the Player and Opponent snapshots, so the decision scores a
 * single option; with the opponent written last, the unprefixed Controlled key is false.
 */
using System.Collections.Generic;
using RalvoTo.DecisionFlex;
using UnityEngine;

namespace PRIDEREN.DecisionFlex
{
    public class SpellConfirmationContextFactory : GameContextFactoryBase
    {
        public SpellConfirmationContextFactory()
        {
        }

        public override IList<IContext> AllContexts()
        {
            List<IContext> contexts = new List<IContext>();

            ContextDictionary contextDictionary = new ContextDictionary();

            PlayerContext playerContext = GetPlayerContext();

            PlayerContext opponentContext = GetOpponentContext();

            playerContext.AddToContextDictionary(contextDictionary);

            opponentContext.AddToContextDictionary(contextDictionary);

            contexts.Add(contextDictionary);

            return contexts;
        }
    }
}
