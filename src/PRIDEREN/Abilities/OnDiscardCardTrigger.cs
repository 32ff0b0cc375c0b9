/*
 * Decides whether a discard trigger fires and writes its rules text. The This form fires
 * unconditionally and has no description. The Any form tests the discarded card, read from the
 * event's trigger card, against the filter, then applies ExcludeSelf. Its text names the
 * discarding player from the filter's ControlType.
 */
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using System.Text;
using PRIDEREN.Model;
using System.Linq;

namespace PRIDEREN.Abilities {
    [TriggerResolver(TriggerType.OnDiscardCard)]
    public class OnDiscardCardTrigger : TriggerBase {

        public OnDiscardCardTrigger()
        {
        }
			
        protected override bool CheckThis(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
        {
            // The This form adds no checks of its own.
            return true;
        }
			
        protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
        {
            // With a null filter, every discard passes.
            if(pAbilityData.Filter != null)
            {
                if(!CardMatchesFilter(pAbilityEventData.TriggerCard, pAbilityData.Filter))
                {
                    return false;
                }
                // ExcludeSelf stops the ability's own card from triggering it when that card is
                // discarded.
                if (pAbilityData.Filter.ExcludeSelf && pAbilityEventData.TriggerCard == pAbilityEventData.SourceCard)
                {
                    return false;
                }
            }

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            // The This form contributes no trigger text.
            return string.Empty;
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            FilterData filterData = abilityData.Filter;

            builder.Append("whenever");

            // Control gives "you discard" and DontControl gives "your opponent discards". Any
            // other ControlType adds no verb, so the text reads "whenever <subject>,". The text
            // starts with a lowercase "whenever".
            if(filterData.ControlType == ControlType.Control)
            {
                builder.Append(" you discard");
            }
            else if(filterData.ControlType == ControlType.DontControl)
            {
                builder.Append(" your opponent discards");
            }

            builder.AppendFormat(" {0},", DescriptionGenerator.GetSubject(filterData));

            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return builder.ToString();
        }

    }



}
