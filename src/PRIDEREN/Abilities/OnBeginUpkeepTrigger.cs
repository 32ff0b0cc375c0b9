/*
 * Resolves the upkeep trigger. CheckAny accepts every event without any filter test, and CheckThis
 * logs an error and returns true. The description alone uses the filter's ControlType to name
 * whose upkeep it is, then appends conditions.
 */
using System.Text;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnBeginUpkeep)]
    public class OnBeginUpkeepTrigger : TriggerBase
    {
        #region Constructors
        public OnBeginUpkeepTrigger()
            : base()
        {
        }
        #endregion

        #region Methods
        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            Debug.LogError("[OnUpkeepTrigger] 'SourceType.This' (i.e. The card) does not have an upkeep!");
            return true;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // No controller, card or condition test is applied, so every upkeep passes.
            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            return kLogicErrorString;
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The filter must be set, because ControlType is read from it without a null check.
            FilterData lFilterData = abilityData.Filter;
            stringBuilder.Append("At the beginning of");
            // Example: DontControl gives "At the beginning of your opponents upkeep,", and any
            // other value gives "any players".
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
            stringBuilder.Append(" upkeep,");
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }
            return stringBuilder.ToString();
        }
        #endregion
    }
}
