/*
 * Decides whether a card's transformation fires an ability, and writes that ability's rules text.
 * The attribute tags the class with TriggerType.OnTransform. The inherited Check first applies the
 * filter's control rule. It then calls CheckThis or CheckAny according to the ability's source
 * type, and finally runs any conditions. GetDescription picks the matching text builder in the
 * same way.
 */
using System.Text;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnTransform)]
    public class OnTransformTrigger : TriggerBase
    {
        public OnTransformTrigger()
        {
        }

        /// <summary>
        /// An ability watching its own card accepts every transform event here, so only the base
        /// control rule and the conditions can still reject it.
        /// </summary>
        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            return true;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter)) return false;
            // With ExcludeSelf set, the card that owns the ability does not fire its own any-card
            // trigger when it transforms.
            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard) return false;

            if (abilityData.Filter != null)
            {
                switch (abilityData.Filter.ControlType)
                {
                    case ControlType.Control:
                        // Control requires the source and trigger controllers to be the same
                        // player and DontControl requires them to differ; any other control type
                        // passes.
                        if (abilityEventData.SourceController != abilityEventData.TriggerController)
                            return false;
                        break;
                    case ControlType.DontControl:
                        if (abilityEventData.SourceController == abilityEventData.TriggerController)
                            return false;
                        break;
                }
            }

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            // For a card titled Golem this yields "When Golem transforms,". Any conditions follow
            // after a space, and each part ends in a comma.
            builder.AppendFormat("When {0} transforms,", card.Title);

            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
                builder.AppendFormat(" {0},", PRIDEREN.Model.DescriptionGenerator.GetConditions(card, abilityData.Conditions));

            return builder.ToString();
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();
            FilterData filterData = abilityData.Filter ;

            builder.AppendFormat("Whenever {0}", PRIDEREN.Model.DescriptionGenerator.GetSubject(filterData, "card", false));
            builder.AppendFormat(" transforms,");

            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));

            return builder.ToString();
        }

        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        {
            return "that creature";
        }
    }
}
