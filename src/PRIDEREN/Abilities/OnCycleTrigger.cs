/*
 * Decides whether a card being cycled fires an ability, and writes its rules text. CheckAny runs
 * the card filter, then self exclusion, then a ControlType test between the source's and the
 * cycled card's controllers, and rejects on the first failure. CheckThis accepts every event. The
 * descriptions read "When <title> is cycled," or "Whenever <subject> is cycled,", and
 * GetTriggerSubject names the cycled card "that card".
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;
using UnityEngine;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnCycle)]
    public class OnCycleTrigger : TriggerBase
    {
        public OnCycleTrigger()
       : base()
        { }

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        { return true; }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
            { return false; }
            // Under ExcludeSelf, the source card being cycled is rejected here even when it
            // matches the filter.
            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            { return false; }

            if (abilityData.Filter != null)
            {
                // Control needs equal controllers, DontControl needs unequal ones, and any other
                // value passes. For example, when an opponent cycles, Control rejects and
                // DontControl passes.
                switch (abilityData.Filter.ControlType)
                {
                    case ControlType.Control:
                        if (abilityEventData.SourceController != abilityEventData.TriggerController)
                        { return false; }
                        break;
                    case ControlType.DontControl:
                        if (abilityEventData.SourceController == abilityEventData.TriggerController)
                        { return false; }
                        break;
                }
            }

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // For a card titled X with no conditions the result is "When X is cycled,". With
            // conditions, " <conditions>," is appended.
            stringBuilder.AppendFormat("When {0} is cycled,", card.Title);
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
            // With conditions the result reads "Whenever <subject> is cycled, <conditions>,", with
            // the subject built for a generic card.
            stringBuilder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filter, "card"));
            stringBuilder.AppendFormat(" is cycled,");

            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns a fixed phrase, whatever the card or ability data.
        /// </summary>
        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        { return "that card"; }
    }
}
