/*
 * Runs one decision through the inherited DecisionTicker on each Execute and reports whether the
 * selection is valid; Name is the GameObject's name.
 */
using UnityEngine;
using RalvoTo.DecisionFlex;
using PRIDEREN.AI;

namespace PRIDEREN.DecisionFlex
{
    public class CardSwapResolver : DecisionTicker, ICardSwapResolver
    {
        public CardSwapResolver()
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
