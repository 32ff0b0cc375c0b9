/*
 * Decides whether a creature being buffed fires an ability, and writes its rules text. CheckThis
 * accepts the event unless the ability's ExtraBoolValue is set and the context card shares the
 * source card's StaticID. CheckAny tests, in order, self exclusion, counters, location, then the
 * card filter with event data. A null filter accepts every buff. The descriptions read "When
 * <title> is buffed," or "Whenever <subject> is buffed,", and GetTriggerSubject names "the buffed
 * creature".
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;
using UnityEngine;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnCreatureIsBuffed)]
    public class OnCreatureIsBuffedTrigger : TriggerBase
    {
        public OnCreatureIsBuffedTrigger()
       : base()
        { }

        /// <summary>
        /// For example, with ExtraBoolValue true, a source with StaticID 7 and a context card with
        /// StaticID 7 is rejected. A context card with StaticID 8, a null context or a null source
        /// passes, as does any event when the flag is false.
        /// </summary>
        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            //Special case for allowing a target to receive the buff but not trigger the ability
            if (abilityEventData.SourceCard != null && abilityData.ExtraBoolValue == true &&
                abilityEventData.ContextCard != null && abilityEventData.ContextCard.StaticID == abilityEventData.SourceCard.StaticID)
            { return false; }

            return true;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            if (abilityData.Filter == null)
            { return true; }

            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            { return false; }

            if (abilityData.Filter.Counters != null)
            {
                // A counter requirement rejects the event when there is no trigger card, since
                // Stats is read from that card.
                if (abilityEventData.TriggerCard == null)
                { return false; }

                Stats stats = abilityEventData.TriggerCard.GetComponent<Stats>();
                if (!abilityData.Filter.Counters.Check(stats.Counters))
                { return false; }
            }

            // LocationType.None means any location. Otherwise the buffed card must be in exactly
            // that location.
            if (abilityData.Filter.LocationType != LocationType.None && abilityData.Filter.LocationType != abilityEventData.TriggerCard.Location)
            { return false; }

            // The event data goes to the filter check along with the card, as in the death
            // trigger.
            if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter, abilityEventData))
            { return false; }

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("When {0} is buffed,", card.Title);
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
            stringBuilder.AppendFormat(" is buffed,");

            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return stringBuilder.ToString();
        }

        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        { return "the buffed creature"; }
    }
}
