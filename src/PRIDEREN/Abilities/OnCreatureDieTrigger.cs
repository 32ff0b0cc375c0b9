/*
 * Decides whether a card's death fires an ability, and writes its rules text. With a filter set,
 * CheckAny tests the controllers first, then self exclusion, then the card filter, which here also
 * receives the event data. Without a filter every death fires. CheckThis accepts every event. The
 * descriptions read "When <title> dies," or "Whenever <subject> dies,", with conditions appended.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;
using UnityEngine;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnCreatureDie)]
    public class OnCreatureDieTrigger : TriggerBase
    {
        public OnCreatureDieTrigger()
       : base()
        { }

        protected override bool CheckThis(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
        { return true; }

        protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
        {
            if (pAbilityData.Filter != null)
            {
                // Controller matching is delegated to ControllerMatchesFilter, which gets the
                // trigger controller, the source controller and the filter, rather than using an
                // inline ControlType switch.
                if (!ControllerMatchesFilter(pAbilityEventData.TriggerController, pAbilityEventData.SourceController, pAbilityData.Filter))
                { return false; }

                if (pAbilityData.Filter.ExcludeSelf)
                {
                    if (pAbilityEventData.TriggerCard == pAbilityEventData.SourceCard)
                    { return false; }
                }

                // This call passes the event data along with the card and filter, unlike the
                // two-argument form used by most other triggers in this document.
                if (!CardMatchesFilter(pAbilityEventData.TriggerCard, pAbilityData.Filter, pAbilityEventData))
                { return false; }
            }

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("When {0} dies,", card.Title);
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return stringBuilder.ToString();
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            var filter = abilityData.Filter;
            stringBuilder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filter, "card"));
            stringBuilder.AppendFormat(" dies,");

            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return stringBuilder.ToString();
        }
    }
}
