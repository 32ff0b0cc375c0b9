/*
 * Decides whether an explore trigger fires and writes its rules text. The This form fires
 * unconditionally. The Any form matches the exploring card, read from the event's trigger card,
 * against the filter and then applies ExcludeSelf. Both forms log a line whenever they fire.
 */
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnExplore)]
    public class OnExploreTrigger : TriggerBase
    {
        public OnExploreTrigger()
        {
        }

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // The log line is written on every call, and the This form then fires.
            Debug.Log("This explored");
            return true;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
            {
                return false;
            }

            // ExcludeSelf stops the ability's own card from triggering it when that card explores.
            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            {
                return false;
            }

            Debug.Log("Any explored");

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            // The This form's text leaves out the ability's conditions and ends with a comma and a
            // space, unlike the other descriptions.
            return string.Format("Whenever {0} Explores, ", card.Title);
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            FilterData filterData = abilityData.Filter;

            // The subject comes from the filter, followed by " explores," and any conditions.
            builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filterData));

            builder.AppendFormat(" explores,");

            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return builder.ToString();
        }
    }
}
