/*
 * Decides whether an enter-the-battlefield trigger fires and writes its rules text. The This form
 * fires unconditionally. The Any form tests the entering card, read from the event's trigger card,
 * in this order: filter match with event data, ExcludeSelf, controller comparison, then the card's
 * previous location against the filter's LastLocationType. The first check that fails returns
 * false. Each check is skipped when the filter is null.
 */
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using System.Text;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities {
    [TriggerResolver(TriggerType.OnEnterBattlefield)]
    public class OnEnterBattlefieldTrigger : TriggerBase {
	
        public OnEnterBattlefieldTrigger()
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
                // controller, and DontControl requires a different one. Other values do not
                // restrict.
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

            // Any and None both turn off the origin check. Otherwise the card's PreviousLocation
            // must equal LastLocationType. For example, a LastLocationType of X fires only for
            // cards that came from X. This reads the card's PreviousLocation without a null test
            // on the trigger card.
            if(abilityData.Filter != null && abilityData.Filter.LastLocationType != LocationType.Any && abilityData.Filter.LastLocationType != LocationType.None && abilityEventData.TriggerCard.PreviousLocation != abilityData.Filter.LastLocationType)
            {
                return false;
            }

            return true;
        }



        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            // The This form's text has no origin phrase, even when LastLocationType restricts the
            // Any form.
            builder.AppendFormat("When {0} enters the battlefield,", card.Title);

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

            builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filterData));

            builder.AppendFormat(" enters the battlefield,");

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
