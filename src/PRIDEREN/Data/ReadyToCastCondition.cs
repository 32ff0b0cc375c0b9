/*
 * Holds when cards are ready to cast and have a valid target, as reported by their Castable.
 * Source type This tests the source card; other source types require every card from the filter's
 * location to qualify.
 */
using System.Collections.Generic;
using PRIDEREN.Model;

namespace PRIDEREN.Data
{
    [Conditions.ConditionResolver(ConditionType.IsReadyToCast)]
    public class ReadyToCastCondition : Conditions.ConditionBase
    {
        public override bool Check(Abilities.AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            // A missing filter fails even for source type This, which does not otherwise use the
            // filter.
            if (pConditionData.Filter != null)
            {
                if (pConditionData.SourceType == SourceType.This)
                {
                    Card sourceCard = pAbilityEventData.SourceCard;
                    // A missing source card or Castable fails.
                    if (sourceCard != null && sourceCard.Castable != null)
                    {
                        return sourceCard.Castable.IsReadyToCast && sourceCard.Castable.HasValidTarget;
                    }
                }
                else
                {
                    List<Card> lLocations = AbilityUtils.GetCardsFromLocation(pAbilityEventData, pConditionData.Filter, GameController);
                    // An empty or null card list fails rather than passing with nothing to check.
                    if (lLocations != null && lLocations.Count > 0)
                    {
                        bool bReadyToCast = true;
                        foreach (var card in lLocations)
                        {
                            // One card lacking a Castable, readiness or a valid target fails the
                            // whole set. The loop keeps going, but the result cannot return to
                            // true.
                            if (card.Castable == null || !card.Castable.IsReadyToCast || !card.Castable.HasValidTarget)
                            {
                                bReadyToCast = false;
                            }
                        }
                        return bReadyToCast;
                    }
                }
            }
            return false;
        }

        public override string GetDescription(CardData card, ConditionData conditionData)
        {
            return string.Empty;
        }
    }
}
