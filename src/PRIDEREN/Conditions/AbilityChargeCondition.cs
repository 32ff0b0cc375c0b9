/*
 * Condition that compares the source card's ability-charge count from its Stats component with the
 * filter's count, plus matching description text. Only SourceType.This is evaluated; any other
 * source type logs a warning and fails.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;
using PRIDEREN.Controller;
using PRIDEREN.Abilities;
using UnityEngine;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.AbilityCharge)]
    public class AbilityChargeCondition : ConditionBase
    {
        public AbilityChargeCondition() : base()
        {
        }

        public override bool Check(AbilityEventData pAbilityEventData, ConditionData conditionData)
        {
            // A condition without a filter always fails.
            if (conditionData.Filter == null)
                return false;

			FilterData filter  = conditionData.Filter;
			TargetGroup targetGroup = pAbilityEventData.TargetGroup;

            if (conditionData.SourceType == SourceType.This)
            {
				Stats stats = pAbilityEventData.SourceCard.GetComponent<Stats>();
				int cnt = stats.GetAbilityCharges();
				return filter.Count.Check(cnt);
			}
			else
			{
				Debug.LogWarning(conditionData.SourceType + " not supported for " + GetType().Name);
			}

			return false;
        }

		/// <summary>
		/// Builds "you have", adds " no" for a count equal to 0, then " ability charges", and
		/// appends a control suffix only for DifferenceGreaterEqual; e.g. Equal 0 gives "you have
		/// no ability charges".
		/// </summary>
		public override string GetDescription(CardData cardData, ConditionData conditionData)
		{
			var filter = conditionData.Filter;

			// A null count gives empty text.
			if (filter.Count == null)
			{
				return string.Empty;
			}

			var sb = new StringBuilder();
			sb.Append("you have");

			if (filter.Count != null && filter.Count.Value == 0 && filter.Count.ComparisonType == ComparisonType.Equal)
			{
				sb.Append(" no");
			}

			sb.AppendFormat(" ability charges");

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

			return string.Format("{0}", sb.ToString());
		}
	}
}
