/*
 * Resolves the end-step trigger. CheckAny accepts every event without a filter, controller or
 * condition test, and CheckThis logs an error and returns true. Only the description reads the
 * filter's ControlType, which chooses whose end step is named before conditions are appended.
 */
using System.Text;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnBeginEndStep)]
    public class OnBeginEndStepTrigger : TriggerBase
    {
        #region Constructors
        public OnBeginEndStepTrigger()
            : base()
        {
        }
        #endregion

        #region Methods

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            Debug.LogError("[OnEndStepTrigger] 'SourceType.This' (i.e. The card) does not have an end step!");
            return true;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // Whose end step it is goes untested here; only the description reads ControlType.
            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            return kLogicErrorString;
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The filter is dereferenced without a null check, so it must be set for the text to
            // build.
            FilterData lFilterData = abilityData.Filter;
            stringBuilder.Append("At the beginning of");
            // Example: Control gives "At the beginning of your end step,", and All gives "At the
            // beginning of any players end step,".
            if (lFilterData.ControlType == ControlType.Control)
            {
                stringBuilder.Append(" your");
            }
            else if (lFilterData.ControlType == ControlType.DontControl)
            {
                stringBuilder.Append(" your opponents");
            }
            else
            {
                stringBuilder.Append(" any players");
            }
            stringBuilder.Append(" end step,");
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }
            return stringBuilder.ToString();
        }
        #endregion
    }
}
