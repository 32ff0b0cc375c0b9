/*
 * Resolves the ascend trigger for cards in play only. The This case never matches, and the Any
 * case passes unless the filter's controller rule rejects the event. The descriptions read "When
 * <title> Ascend," or "Whenever <subject> Ascend,", each followed by any conditions, and effect
 * text refers back to the card as "that creature".
 */
using System.Text;
using UnityEngine;
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnAscend)]
    public class OnAscendTrigger : TriggerBase
    {
        #region Constructors
        public OnAscendTrigger()
            : base()
        {
        }
        #endregion

        #region Methods
        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // Ascend abilities sourced from the card itself are never resolved, so only CheckAny
            // can fire.
            return false;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // A null filter applies no restriction and the event matches. No card, type or
            // ExcludeSelf rule is checked here; only who controls the source matters.
            if (abilityData.Filter != null)
            {
                // Check who control filters.
                switch (abilityData.Filter.ControlType)
                {
                    // Control requires the ability's source and the triggering card to share a
                    // controller. For example, source controller A and trigger controller B return
                    // false.
                    case ControlType.Control:
                        if (abilityEventData.SourceController != abilityEventData.TriggerController)
                        {
                            return false;
                        }
                        break;
                    case ControlType.DontControl:
                        if (abilityEventData.SourceController == abilityEventData.TriggerController)
                        {
                            return false;
                        }
                        break;
                    // Any other ControlType, such as All, lets every controller through.
                    default:
                        // No change.
                        break;
                }
            }

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.AppendFormat("When {0} Ascend,", card.Title);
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
            stringBuilder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(lFilterData, "card"));
            stringBuilder.AppendFormat(" Ascend,");
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Effect text uses this phrase when it refers to the card that triggered the ability.
        /// </summary>
        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        {
            return "that creature";
        }
        #endregion
    }
}
