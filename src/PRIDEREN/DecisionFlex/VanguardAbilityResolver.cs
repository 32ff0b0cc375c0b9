/*
 * A Unity component that runs its DecisionTicker decision on Execute and returns whether the
 * resulting Selection is valid; Name is the GameObject's name.
 */
using UnityEngine;

using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Model;

using RalvoTo.DecisionFlex;
namespace PRIDEREN.DecisionFlex
{
    public class VanguardAbilityResolver : DecisionTicker , AI.IVanguardAbilityResolver
    {
        public string Name { get { return gameObject.name; } }

        public bool Execute()
        {
            MakeDecision();
            return Selection.IsValid;
        }
    }
}
