/*
 * Compares the number of raids that the source controller's BattlefieldController reports for the
 * previous turn with the filter's Count, and builds a matching sentence. Only source type This is
 * evaluated; other source types log a warning and fail.
 */
using System.Text;
using PRIDEREN.Abilities;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(Data.ConditionType.RaidCount)]
    public class RaidCountCondition : ConditionBase
    {
        public override bool Check(AbilityEventData pAbilityEventData, Data.ConditionData conditionData)
        {
            if (conditionData.Filter == null)
            {
                return false;
            }
            Data.FilterData filter = conditionData.Filter;
            TargetGroup targetGroup = pAbilityEventData.TargetGroup;

            if (conditionData.SourceType == Data.SourceType.This)
            {
                // In this branch the count always belongs to the source controller, whatever the
                // filter's control type.
                int raidCount = pAbilityEventData.SourceController.BattlefieldController.GetRaidsPreviousTurn();
                return filter.Count.Check(raidCount);
            }            
            Debug.LogWarning(conditionData.SourceType + " not supported for " + GetType().Name);
            return false;
        }
        public override string GetDescription(Data.CardData cardData, Data.ConditionData conditionData)
        {
            Data.FilterData filterData = conditionData.Filter;
            if (filterData.Count == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("you raided");
            // An exact count of zero reads as 'no': Count Equal 0 yields 'you raided no' followed
            // by the subject text and ' in the previous turn'.
            if (filterData.Count != null && filterData.Count.Value == 0 && filterData.Count.ComparisonType == Data.ComparisonType.Equal)
            {
                sb.Append(" no");
            }
            sb.AppendFormat(" {0}", DescriptionGenerator.GetSubject(filterData, "card"));
            // A DifferenceGreaterEqual count adds a comparison phrase whose wording depends on
            // Control or DontControl. Other control types add no phrase.
            if (filterData.Count.ComparisonType == Data.ComparisonType.DifferenceGreaterEqual)
            {
                switch (filterData.ControlType)
                {
                    case Data.ControlType.Control:
                        sb.Append(" than your opponent");
                        break;
                    case Data.ControlType.DontControl:
                        sb.Append(" then you");
                        break;
                }

            }
            sb.Append(" in the previous turn");
            return string.Format("{0}", sb.ToString());
        }
    }
}
