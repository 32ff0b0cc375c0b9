/*
 * Decides whether a creature's attack fires an ability, and writes its rules text. Two trigger
 * types share this logic: the post-attack resolver is an empty subclass, so it checks and
 * describes attacks exactly like the plain one. CheckAny tests, in order, self exclusion,
 * counters, location and the shared card filter, and rejects on the first failure. A null filter
 * accepts every attack. CheckThis accepts every event, and the subject helpers name the attacker
 * and the blocker.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using System.Text;
using UnityEngine;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnCreatureAttackPost)]
    public class OnCreatureAttackPostTrigger : OnCreatureAttackTrigger
    {
    }

    [TriggerResolver(TriggerType.OnCreatureAttack)]
    public class OnCreatureAttackTrigger : TriggerBase
    {
        public OnCreatureAttackTrigger()
       : base()
        { }

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        { return true; }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            if (abilityData.Filter == null)
            { return true; }

            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            { return false; }

            // A counter requirement needs a trigger card to read Stats from. With no trigger card
            // the event is rejected rather than compared.
            if (abilityData.Filter.Counters != null)
            {
                if (abilityEventData.TriggerCard == null)
                { return false; }

                Stats stats = abilityEventData.TriggerCard.GetComponent<Stats>();
                if (!abilityData.Filter.Counters.Check(stats.Counters))
                { return false; }
            }

            // LocationType.None means any location. Otherwise the attacker must be in exactly that
            // location.
            if (abilityData.Filter.LocationType != LocationType.None && abilityData.Filter.LocationType != abilityEventData.TriggerCard.Location)
            { return false; }

            if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
            { return false; }

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat("When {0} attacks,", card.Title);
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

            // The counter phrase is added only when the required value is above zero, using the
            // comparison text from GetComparisonValue. A zero-valued requirement is still checked
            // in CheckAny but does not appear in the text.
            if (filter.Counters != null && filter.Counters.Value > 0)
            {
                stringBuilder.AppendFormat(" with {0} +1/+1 counters on it",
                    DescriptionGenerator.GetComparisonValue(filter.Counters));
            }

            stringBuilder.AppendFormat(" attacks,");

            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return stringBuilder.ToString();
        }

        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        { return "the attacking creature"; }

        public override string GetContextSubject(CardData card, AbilityData abilityData)
        { return "the blocking creature"; }
    }
}
