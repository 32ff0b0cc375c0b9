/*
 * Creates one candidate context per ability group returned by the current player's
 * PlaneswalkerAbilityController, each holding the Player and Opponent snapshots plus a
 * "PlaneswalkerAbility" context.
 */
using System.Collections.Generic;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using RalvoTo.DecisionFlex;
using UnityEngine;

namespace PRIDEREN.DecisionFlex
{
    public class PlaneswalkerAbilityContextFactory : GameContextFactoryBase
    {
        public PlaneswalkerAbilityContextFactory()
        {
        }

        public override IList<IContext> AllContexts()
        {
            PlayerContext playerContext = GetPlayerContext();

            PlayerContext opponentContext = GetOpponentContext();

            List<IContext> contexts = new List<IContext>();

            List<List<PlaneswalkerAbilityData>> planeswalkerAbilityDatalist = playerContext.PlayerController.PlaneswalkerAbilityController.GetAbilities();

            // PlaneswalkerAbilityContext writes no Controlled key, so the unprefixed one keeps the
            // opponent's false; an empty outer list gives no contexts.
            for (int index = 0; index < planeswalkerAbilityDatalist.Count; ++index)
            {
                ContextDictionary contextDictionary = new ContextDictionary();

                playerContext.AddToContextDictionary(contextDictionary);

                opponentContext.AddToContextDictionary(contextDictionary);

                // Only the first entry of each inner list is scored, so a group yields one context
                // however many abilities it holds.
                new PlaneswalkerAbilityContext("PlaneswalkerAbility", playerContext.PlayerController.PlaneswalkerAbilityController, planeswalkerAbilityDatalist[index][0]).AddToContextDictionary(contextDictionary);

                contexts.Add(contextDictionary);
            }

            return contexts;
        }
    }
}
