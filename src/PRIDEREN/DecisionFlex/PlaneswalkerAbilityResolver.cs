/*
 * Each Execute runs a fresh decision through the inherited DecisionTicker, with no caching, and
 * returns whether the selection is valid; Name gives the GameObject's name.
 */
using RalvoTo.DecisionFlex;
using UnityEngine;
using PRIDEREN.AI;

namespace PRIDEREN.DecisionFlex
{
    public class PlaneswalkerAbilityResolver : DecisionTicker, IPlaneswalkerAbilityResolver
    {
        public PlaneswalkerAbilityResolver()
        {
        }

        public bool Execute()
        {
            MakeDecision();
            return Selection.IsValid;
        }

        public string Name
        {
            get
            {
                return this.gameObject.name;
            }
        }
    }
}
