/*
 * Sums ReinforceCount over Reinforced components and compares the sum with the filter's Count.
 * Source type This sums the source card's components. Other source types sum over the cards from
 * the filter's location that pass AbilityUtils.CheckCard.
 */
using System.Collections.Generic;
using PRIDEREN.Effects;
using PRIDEREN.Model;

namespace PRIDEREN.Data
{
    [Conditions.ConditionResolver(ConditionType.NumberOfReinforcements)]
    public class NumberOfReinforcementsCondition : Conditions.ConditionBase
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

                // A card may carry several Reinforced components: counts of 2 and 1 give 3, and no
                // components give 0.
                Reinforced[] componentsFromThis = pAbilityEventData.SourceCard.GetComponents<Reinforced>();
                for (int i = 0; i < componentsFromThis.Length; i++)
                {
                    nNumberOfReinforcements += componentsFromThis[i].ReinforceCount;
                }

                return pConditionData.Filter.Count.Check(nNumberOfReinforcements);

            }

            List<Card> lLocations = AbilityUtils.GetCardsFromLocation(pAbilityEventData, pConditionData.Filter, GameController);
            
            int nNumberOfReinforcementsAny = 0;
            foreach (var card in lLocations)
            {
                // Each card is checked with its own controller as the controlling player, not with
                // the ability's source controller.
                if(AbilityUtils.CheckCard(card, pConditionData.Filter,card.Controller, pAbilityEventData))
                {
                    Reinforced[] reinforceableComponents = card.GetComponents<Reinforced>();
                    foreach (var reinforceable in reinforceableComponents)
                    {
                        nNumberOfReinforcementsAny += reinforceable.ReinforceCount;
                    }
                }
            }

            return pConditionData.Filter.Count.Check(nNumberOfReinforcementsAny);
        }

        /// <summary>
        /// Adds no description text.
        /// </summary>
        public override string GetDescription(CardData pCard, ConditionData pConditionData)
        {
            return string.Empty;
        }
    }
}
