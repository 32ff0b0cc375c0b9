/*
 * Checks an ability's targets against a condition's filter. For source type This, it asks whether
 * the source card's creature is among the direct creature targets. For other source types it looks
 * at the target group's creatures, then cards, then supports. The first non-empty list among these
 * settles the result through a location test and AbilityUtils.CheckCard. Target players are
 * checked for control against the filter's planeswalker type. If no player disqualifies, the
 * context card or the context controller gets a final check.
 */
using System.Text;
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.Target)]
    public class TargetCondition : ConditionBase
    {
        public override bool Check(AbilityEventData pAbilityEventData, ConditionData conditionData)
        {
            if (conditionData.SourceType == SourceType.This)
            {
                // Without a target group, the This case logs an error and fails.
                if(pAbilityEventData.TargetGroup == null)
                {
                    Debug.LogError("Todo: somehow bring some TargetGroup");
                    return false;
                }
                // Both must hold: the group is Direct, and it contains the Creature component of
                // the source card.
                return (pAbilityEventData.TargetGroup.Direct && pAbilityEventData.TargetGroup.Creatures.Contains(pAbilityEventData.SourceCard.GetComponent<Creature>()));
            }

            // Stays true unless some target player skips the planeswalker control test. Its value
            // selects which of the two final blocks runs.
            bool bSatisfied = true;
            if (pAbilityEventData.TargetGroup != null)
            {
                // A missing filter means no location test, but the null filter still goes to
                // CheckCard.
                LocationType location = conditionData.Filter != null ? conditionData.Filter.LocationType : LocationType.None;
                // Only the first creature is examined, because every path through the loop body
                // returns. The later loops run only when this list is empty.
                for (int i = 0; i < pAbilityEventData.TargetGroup.Creatures.Count; i++)
                {
                    bool bLocationCheck = location == LocationType.None;
                    // With no location filter the location check passes, as it does for cards
                    // and supports.
                    if (location != LocationType.None)
                    {
                        Creature creature = pAbilityEventData.TargetGroup.Creatures[i];
                        // The location test passes when the creature's card is in the filtered
                        // location.
                        if (creature.Card.Location == location)
                        {
                            bLocationCheck = true;
                        }
                        else if (creature.DestroyedThisTurn && location == LocationType.Battlefield)		// Battlefield filter also checks creatures that were destroyed this turn.
                        {
                            bLocationCheck = true;
                        }
                        else
                        {
                            bLocationCheck = false;
                        }
                    }

                    if (bLocationCheck)
                    {
                        return AbilityUtils.CheckCard(pAbilityEventData.TargetGroup.Creatures[i].Card, conditionData.Filter, pAbilityEventData.SourceController, pAbilityEventData);
                    }

                    return false;
                }

                // As with creatures, the first card alone decides after an optional location test.
                // Supports work the same way through their cards.
                for (int i = 0; i < pAbilityEventData.TargetGroup.Cards.Count; i++)
                {
                    if (location != LocationType.None && pAbilityEventData.TargetGroup.Cards[i].Location != location)
                    {
                        return false;
                    }

                    return AbilityUtils.CheckCard(pAbilityEventData.TargetGroup.Cards[i], conditionData.Filter, pAbilityEventData.SourceController, pAbilityEventData);
                }

                for (int i = 0; i < pAbilityEventData.TargetGroup.Supports.Count; i++)
                {
                    if (location != LocationType.None && pAbilityEventData.TargetGroup.Supports[i].Card.Location != location)
                    {
                        return false;
                    }

                    return AbilityUtils.CheckCard(pAbilityEventData.TargetGroup.Supports[i].Card, conditionData.Filter, pAbilityEventData.SourceController, pAbilityEventData);
                }

                // Players are reached only when the group has no creatures, cards or supports.
                for (int i = 0; i < pAbilityEventData.TargetGroup.Players.Count; i++)
                {
                    
                    if (conditionData.Filter != null && pAbilityEventData.SourceController != null && conditionData.Filter.CardTypeFilter != null)
                    {
                        // An empty card-type list, or one naming Planeswalker, applies the control
                        // test. With Control, a target other than the source controller fails;
                        // with DontControl, targeting the source controller fails. For example,
                        // DontControl with an opponent as the target continues.
                        if (conditionData.Filter.CardTypeFilter.CardTypes.Count == 0 || conditionData.Filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker))
                        {
                            if (
                            (conditionData.Filter.ControlType == ControlType.Control && pAbilityEventData.TargetGroup.Players[i] != pAbilityEventData.SourceController) ||
                            (conditionData.Filter.ControlType == ControlType.DontControl && pAbilityEventData.TargetGroup.Players[i] == pAbilityEventData.SourceController)
                            )
                            {
                                return false;
                            }
                            continue;
                        }
                    }
                    // A player reaches this line when the filter, the card-type filter or the
                    // source controller is missing, or when the type list leaves out Planeswalker.
                    // Any such player marks the group unsatisfied.
                    bSatisfied = false;
                    
                }
            }

            if (bSatisfied)
            {
                // A context card decides the whole result through CheckCard.
                if (pAbilityEventData.ContextCard != null)
                {
                    return AbilityUtils.CheckCard(pAbilityEventData.ContextCard, conditionData.Filter, pAbilityEventData.SourceController, pAbilityEventData);
                }

                if (conditionData.Filter != null && pAbilityEventData.ContextController != null && conditionData.Filter.CardTypeFilter != null)
                {
                    // Without a context card, a context controller passes only under a card-type
                    // filter that names Planeswalker and is not negated with Non. It must then
                    // meet the same control rule as target players. Any other card-type filter
                    // fails.
                    if(conditionData.Filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker) && conditionData.Filter.CardTypeFilter.Operator != BooleanOperator.Non)
                    {
                        if (
                            (conditionData.Filter.ControlType == ControlType.Control && pAbilityEventData.ContextController != pAbilityEventData.SourceController) ||
                            (conditionData.Filter.ControlType == ControlType.DontControl && pAbilityEventData.ContextController == pAbilityEventData.SourceController)
                            )
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                if(conditionData.Filter != null && conditionData.Filter.CardTypeFilter != null)
                {
                    
                    if(conditionData.Filter.CardTypeFilter.CardTypes.Count > 0 || !conditionData.Filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker))
                    {
                        return false;
                    }
                }
            }
            // Falls through to true when none of the checks above rejects.
            return true;
        }

        public override string GetDescription(CardData cardData, ConditionData conditionData)
        {
            FilterData filterData = conditionData.Filter;
            StringBuilder sb = new StringBuilder();
            sb.Append("the target is");
            switch (conditionData.SourceType)
            {
                case SourceType.This:
                    // This names the card. Any uses the subject text that
                    // DescriptionGenerator.GetSubject builds from the filter with 'life'.
                    sb.AppendFormat(" {0}", cardData.Title);
                    break;
                case SourceType.Any:
                    sb.AppendFormat(" {0}", DescriptionGenerator.GetSubject(filterData, "life"));
                    break;
            }
            return string.Format("{0}", sb.ToString());
        }
    }
}
