/*
 * Resolves the activated-ability trigger. A check on the card itself always passes, while a check
 * against cards in play logs an error and never passes. The rules text is built from the ability
 * filter: Count, Power, Toughness, Counters and ConvertedCost serve as the suspend, amount,
 * shield, trapped and adapt values, and any conditions are appended.
 */
using System.Text;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.Activated)]
    public class ActivatedTrigger : TriggerBase
    {
        #region Constructors
        public ActivatedTrigger()
            : base()
        {

        }
        #endregion

        #region Methods
        /// <summary>
        /// Any activation that reaches a This-sourced ability is accepted without checking a filter
        /// or a controller.
        /// </summary>
        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            return true;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            Debug.LogError("[ActivatedTrigger] 'SourceType.Any' (i.e. Cards in play) should never resolve other activated abilites!");
            return false;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();

            // Count, Power and Toughness are read without null checks, so the filter must carry
            // all three. Counters and ConvertedCost are optional and stay 0 below when missing.
            int suspend = abilityData.Filter.Count.Value;
            int power = abilityData.Filter.Power.Value;
            int toughness = abilityData.Filter.Toughness.Value;
            int trap = 0;
            int adapt = 0;

            if (abilityData.Filter.Counters != null)
            {
                trap = abilityData.Filter.Counters.Value;
            }
            if (abilityData.Filter.ConvertedCost != null)
            {
                adapt = abilityData.Filter.ConvertedCost.Value;
            }
            // Each later part starts with a space and ends in a comma, so the text always ends
            // with a comma. Example: Count 2, Toughness 1, Power 0 and Counters 3 give "T:<colors>
            // Suspend 2, Shield 1, Trapped,".
            if (suspend > 0)
            {
                stringBuilder.AppendFormat("T:{0} Suspend {1},", DescriptionGenerator.GetCollection(abilityData.Filter.ManaColorFilter.ManaColors), suspend);
            }
            else
            {
                stringBuilder.AppendFormat("T:{0},", DescriptionGenerator.GetCollection(abilityData.Filter.ManaColorFilter.ManaColors));
            }
            if (toughness > 0)
            {
                stringBuilder.AppendFormat(" Shield {0},", toughness);
            }
            if (power > 0)
            {
                stringBuilder.AppendFormat(" Amount {0},", power);
            }
            if (trap > 0)
            {
                // Only the presence of counters matters here; their value is not printed.
                stringBuilder.AppendFormat(" Trapped,");
            }
            if (adapt > 0)
            {
                stringBuilder.AppendFormat(" Adapt {0},", adapt);
            }
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }
            return stringBuilder.ToString();
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            // Matches CheckAny: a cards-in-play source has no valid text, so the shared error
            // string is returned.
            return kLogicErrorString;
        }
        #endregion
    }
}
