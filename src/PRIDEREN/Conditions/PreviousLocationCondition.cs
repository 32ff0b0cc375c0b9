/*
 * Tests cards with Card.SatisfiesFilter against the filter's location type. For source type This
 * it tests only the trigger card. For other source types it counts the cards from the filter's
 * location that pass both AbilityUtils.CheckCard and SatisfiesFilter, then compares that number
 * with the filter's Count. GetDescription yields a location phrase.
 */
using System.Collections.Generic;
using System.Linq;
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.PreviousLocation)]
    public class PreviousLocationCondition : ConditionBase
    {
        

        public override bool Check(AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            FilterData filter = pConditionData.Filter;
            if (filter != null)
            {
                // A null trigger card falls through to false.
                if (pConditionData.SourceType == SourceType.This)
                {
                    Card card = pAbilityEventData.TriggerCard;
                    if (card != null)
                    {
                        return card.SatisfiesFilter(pConditionData.Filter.LocationType);
                    }
                }
                else if (filter.Count != null)
                {

                    List<Card> lLocations = AbilityUtils.GetCardsFromLocation(pAbilityEventData, filter, GameController);

                    
                    // Walks backwards so RemoveAt never shifts an element the loop has yet to
                    // visit.
                    for (int i = lLocations.Count - 1; i >= 0; i--)
                    {
                        Card card = lLocations[i];
                        if(!AbilityUtils.CheckCard(card, filter, pAbilityEventData.SourceController, pAbilityEventData) || !card.SatisfiesFilter(pConditionData.Filter.LocationType))
                        {
                            lLocations.RemoveAt(i);
                        }
                    }

                    return filter.Count.Check(lLocations.Count);
                }
            }
            return false;
        }

        public override string GetDescription(CardData pCard, ConditionData pConditionData)
        {
            if (pConditionData != null && pConditionData.Filter != null && pConditionData.Filter.LocationType != LocationType.None)
            {
                // The text has a leading space and a trailing comma and space so it can sit inside
                // a longer sentence. Location None gives empty text.
                string location = string.Format(" from the {0}, ", pConditionData.Filter.LocationType.ToString());
                return location;
            }
            return string.Empty;
        }
        
    }
}
