/*
 * Condition that compares the number of raids the source controller's battlefield reports for the
 * current turn with the filter's count, plus matching description text. Only SourceType.This is
 * evaluated; other source types log a warning and fail.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;
using PRIDEREN.Abilities;
using UnityEngine;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.AttackedCurrentTurn)]
    public class AttackedCurrentTurnCondition : ConditionBase
    {
        public AttackedCurrentTurnCondition()
            : base()
        {
            
        }

        public override bool Check(AbilityEventData pAbilityEventData, ConditionData conditionData)
        {
            // A condition without a filter always fails.
            if (conditionData.Filter == null)
                return false;

            FilterData filter = conditionData.Filter;
            TargetGroup targetGroup = pAbilityEventData.TargetGroup;

            if (conditionData.SourceType == SourceType.This)
            {
                // GetRaidsCurrentTurn supplies the value that filter.Count.Check compares.
                int raidCount = pAbilityEventData.SourceController.BattlefieldController.GetRaidsCurrentTurn();
                return filter.Count.Check(raidCount);
            }
            else
            {
                Debug.LogWarning(conditionData.SourceType + " not supported for " + GetType().Name);
            }

            return false;
        }

        /// <summary>
        /// Text is built from a leading space, " no" for a count equal to 0, a subject from
        /// DescriptionGenerator and a control suffix only for DifferenceGreaterEqual. It always
        /// ends with " in the current turn", e.g. Equal 0 gives " your creature attacked no
        /// &lt;subject&gt; in the current turn".
        /// </summary>
        public override string GetDescription(CardData cardData, ConditionData conditionData)
        {
            FilterData filter = conditionData.Filter;

            // A null count gives empty text before any building starts.
            if (filter.Count == null)
            {
                return string.Empty;
            }

            var sb = new StringBuilder();
            sb.Append(" your creature attacked");

            if (filter.Count != null && filter.Count.Value == 0 && filter.Count.ComparisonType == ComparisonType.Equal)
            {
                sb.Append(" no");
            }

            sb.AppendFormat(" {0}", DescriptionGenerator.GetSubject(filter, "card", false));

            if (filter.Count.ComparisonType == ComparisonType.DifferenceGreaterEqual)
            {
                switch (filter.ControlType)
                {
                    case ControlType.Control:
                        sb.Append(" than your opponent");
                        break;
                    case ControlType.DontControl:
                        sb.Append(" then you");
                        break;
                    default:
                        break;
                }
            }

            sb.Append(" in the current turn");


            return string.Format("{0}", sb.ToString());
        }
    }
}
