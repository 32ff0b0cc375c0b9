/*
 * Extends the creature-death trigger to report afterlife. The inherited death check decides
 * CheckAny, and each accepted match logs a debug message through OnAfterLifeTriggered. The
 * descriptions phrase the event as dying or losing reinforcement, either for this card by title or
 * for any card matching the filter subject, with conditions appended.
 */
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnAfterlife)]
    public class OnAfterLifeTrigger : OnCreatureDieTrigger
    {
        #region Constructors
        public OnAfterLifeTrigger()
            : base()
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Unlike CheckAny, this does not consult the base class, so the This case always passes
        /// and always logs.
        /// </summary>
        protected override bool CheckThis(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
        {
            OnAfterLifeTriggered();
            return true;
        }

        protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
        {
            // Only a match accepted by the inherited death check is logged, and the result is
            // passed through unchanged.
            bool lResult = base.CheckAny(pAbilityEventData, pAbilityData);
            if (lResult)
            {
                OnAfterLifeTriggered();
            }
            return lResult;
        }

        /// <summary>
        /// Only writes a debug log entry and changes no state, so both checks return the same
        /// result with or without it.
        /// </summary>
        protected void OnAfterLifeTriggered()
        {
            Debug.Log("OnAfterLifeTriggered");
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("When {0} dies or loses reinforcement,", card.Title);
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }
            return stringBuilder.ToString();
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            FilterData lFilterData = abilityData.Filter;
            // GetSubject turns the filter into the noun phrase, with "card" passed as the noun.
            stringBuilder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(lFilterData, "card"));
            stringBuilder.AppendFormat(" dies or loses reinforcement,");
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }
            return stringBuilder.ToString();
        }
        #endregion
    }
}
