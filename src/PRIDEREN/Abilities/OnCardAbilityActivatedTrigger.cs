/*
 * Resolves the trigger raised when a card's ability is activated, matching on how the activation's
 * selection ended and which option was chosen. Both checks compare the ability's expected
 * selection status with the event's, then test the chosen option against the filter's Count
 * comparison; a missing filter or Count fails. GetStatusText supplies the shared status clause for
 * both descriptions. The descriptions differ in naming the card or the vanguard, and in when an
 * index is shown.
 */
using System;
using System.Text;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Selectors;
using PRIDEREN.Effects;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnCardAbilityActivated)]
    public class OnCardAbilityActivatedTrigger : TriggerBase
    {
        #region Constructors
        public OnCardAbilityActivatedTrigger()
            : base()
        {
        }
        #endregion

        #region Methods
        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // Starts false, so a status mismatch or a missing Count leaves the check failed.
            bool lResult = false;
            // Selection status.
            if (abilityData.GetSelectionStatus() == abilityEventData.SelectionStatus)
            {
                if (abilityData.Filter != null && abilityData.Filter.Count != null)
                {
                    // Here Count works as a comparison against the selected option rather than as
                    // a quantity, and the second argument is null.
                    lResult = abilityData.Filter.Count.Check(abilityEventData.SelectedOption, null);
                }
            }
            return lResult;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // Same test as CheckThis; no controller or card filter is applied.
            if (abilityData.GetSelectionStatus() == abilityEventData.SelectionStatus)
            {
                if (abilityData.Filter != null && abilityData.Filter.Count != null)
                {
                    return abilityData.Filter.Count.Check(abilityEventData.SelectedOption, null);
                }
            }
            return false;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            FilterData pFilterData = abilityData.Filter;
            stringBuilder.AppendFormat("When {0} activates ability", card.Title);
            stringBuilder.Append(GetStatusText(abilityData));
            // An index is shown only for comparisons other than Equal. Filter itself is
            // dereferenced unchecked and must be set.
            if (pFilterData.Count != null && pFilterData.Count.ComparisonType != ComparisonType.Equal)
            {
                // Passes true to GetComparisonValue for this card-specific phrasing, while
                // GetDescriptionAny passes false.
                stringBuilder.AppendFormat(" at index {0}", DescriptionGenerator.GetComparisonValue(abilityData.Filter.Count, true));
            }
            // Unlike GetDescriptionAny, this does not append conditions.
            stringBuilder.Append(",");
            return stringBuilder.ToString();
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            FilterData pFilterData = abilityData.Filter;
            stringBuilder.Append("Whenever");
            // Only Control and DontControl add a subject. Any other ControlType leaves "Whenever"
            // followed directly by the status text.
            if (pFilterData.ControlType == ControlType.Control)
            {
                stringBuilder.Append(" your vanguard uses ability");
            }
            else if (pFilterData.ControlType == ControlType.DontControl)
            {
                stringBuilder.Append(" your opponent's vanguard uses ability");
            }
            stringBuilder.Append(GetStatusText(abilityData));
            // Here the index appears whenever Count's value is above 0, whatever the comparison
            // type. For example, Value 2 adds " at index " followed by the formatted comparison.
            if (pFilterData.Count != null && pFilterData.Count.Value > 0)
            {
                stringBuilder.AppendFormat(" at index {0}", DescriptionGenerator.GetComparisonValue(abilityData.Filter.Count, false));
            }
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Maps the ability's expected selection status to a clause. Active and unlisted statuses
        /// add nothing, so plain activations read without a qualifier.
        /// </summary>
        private string GetStatusText(AbilityData pAbilityData)
        {
            switch (pAbilityData.GetSelectionStatus())
            {
                case SelectionStatus.Canceled:
                    return ", if Cancelled, ";
                case SelectionStatus.Success:
                    return ", if Successfully cast, ";
                case SelectionStatus.Error:
                    return ", if Failed, ";
                case SelectionStatus.Active:
                default:
                    return string.Empty;
            }
        }
        #endregion
    }
}
