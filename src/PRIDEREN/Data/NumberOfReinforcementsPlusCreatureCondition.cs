/*
 * Works like NumberOfReinforcementsCondition, except that each counted card adds one for itself on
 * top of its Reinforced counts. The total is then compared with the filter's Count.
 */
using System.Collections.Generic;
using PRIDEREN.Model;
using PRIDEREN.Effects;

namespace PRIDEREN.Data
{
    [Conditions.ConditionResolver(ConditionType.NumberOfReinforcementsPlusCreature)]
    public class NumberOfReinforcementsPlusCreatureCondition : Conditions.ConditionBase
    {
        public override bool Check(Abilities.AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            if (pConditionData.Filter == null)
            {
                return false;
            }

            if (pConditionData.SourceType == SourceType.This)
            {
                int nNumberOfReinforcements = 0;

                Reinforced[] componentsFromThis = pAbilityEventData.SourceCard.GetComponents<Reinforced>();
                for (int i = 0; i < componentsFromThis.Length; i++)
                {
                    nNumberOfReinforcements += componentsFromThis[i].ReinforceCount;
                }
                // The card itself counts one: Reinforced counts of 2 and 1 give 4, and a card with
                // no components gives 1.
                nNumberOfReinforcements++;

                return pConditionData.Filter.Count.Check(nNumberOfReinforcements);

            }
            List<Card> lLocations = AbilityUtils.GetCardsFromLocation(pAbilityEventData, pConditionData.Filter, GameController);

            int nNumberOfReinforcementsAny = 0;
            foreach (var card in lLocations)
            {
                // Each card is checked with its own controller. Cards that fail CheckCard add
                // nothing, not even the one for themselves.
                if (AbilityUtils.CheckCard(card, pConditionData.Filter, card.Controller, pAbilityEventData))
                {
                    Reinforced[] reinforceableComponents = card.GetComponents<Reinforced>();
                    foreach (var reinforceable in reinforceableComponents)
                    {
                        nNumberOfReinforcementsAny += reinforceable.ReinforceCount;
                    }
                    // Two passing cards with no Reinforced components total 2.
                    nNumberOfReinforcementsAny++;
                }
            }

            return pConditionData.Filter.Count.Check(nNumberOfReinforcementsAny);
        }

        public override string GetDescription(CardData pCard, ConditionData pConditionData)
        {
            return string.Empty;
        }
    }
}
