/*
 * Decides whether a trigger fires when a card enters the battlefield before reinforce, and writes
 * its rules text. The This form fires unconditionally. The Any form applies three checks to the
 * entering card, read from the event's trigger card: the filter match with event data,
 * ExcludeSelf, and a controller comparison. Each check is skipped when the filter is null, so a
 * null filter lets every entering card through.
 */
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using System.Text;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities {
    [TriggerResolver(TriggerType.OnEnterBattlefieldBeforeReinforce)]
    public class OnEnterBattlefieldBeforeReinforceTrigger : TriggerBase {

        public OnEnterBattlefieldBeforeReinforceTrigger()
        {
        }

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            return true;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // This overload of CardMatchesFilter also receives the event data.
            if(abilityData.Filter != null && !CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter, abilityEventData))
            {
                return false;
            }

            // ExcludeSelf rejects the event when the entering card is the ability's own card.
            if (abilityData.Filter != null && abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            {
                return false;
            }

            if(abilityData.Filter != null)
            {
                // Control requires the entering card's controller to equal the source's
                // controller, and DontControl requires a different one. Any other ControlType sets
                // no restriction, and the switch falls out to true.
                switch(abilityData.Filter.ControlType)
                {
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
                default :
                    break;
                }
            }

            return true;
        }



        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            // The This form's text names the card and the before-reinforce timing, then adds any
            // conditions.
            builder.AppendFormat("When {0} enters the battlefield before reinforce,", card.Title);

            if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return builder.ToString();
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            FilterData filterData = abilityData.Filter;

            // The Any form's subject comes from the filter, so its type and control restrictions
            // show up in the text.
            builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filterData));

            builder.AppendFormat(" enters the battlefield before reinforce,");

            if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return builder.ToString();
        }

        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        {
            // A fixed phrase that effect text uses for the entering card.
            return "that creature";
        }
    }

}
