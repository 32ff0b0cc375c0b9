/*
 * Compares the planeswalker ability id that the source controller's PlaneswalkerAbilityController
 * reports as used this turn with the filter's Count, treating the id as a plain number. A missing
 * filter fails the check.
 */
using System.Text;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.UsedPlaneswalkerAbility)]
    public class UsedPlaneswalkerAbilityCondition : ConditionBase
    {
        public override bool Check(Abilities.AbilityEventData pAbilityEventData, ConditionData conditionData)
        {
            if (conditionData.Filter == null)
            {
                return false;
            }
            FilterData filter = conditionData.Filter;
            int abilityId = pAbilityEventData.SourceController.PlaneswalkerAbilityController.GetCurrentTurnUsedAbilityId();
            return filter.Count.Check(abilityId);
        }

        public override string GetDescription(CardData cardData, ConditionData conditionData)
        {
            FilterData filterData = conditionData.Filter;
            if (filterData.Count == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            // The clause opens with a space so it can follow other text. A DifferenceGreaterEqual
            // count adds a comparison tail.
            sb.AppendFormat(" the cast ability ID is {0}", DescriptionGenerator.GetComparisonValue(filterData.Count));
            if (filterData.Count.ComparisonType == ComparisonType.DifferenceGreaterEqual)
            {
                sb.Append(" than the target of the ability");
            }
            return sb.ToString();
        }
    }
}
