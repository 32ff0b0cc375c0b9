/*
 * Decides whether a creature about to attack fires an ability, and writes its text. The self form
 * always fires. The filtered form accepts every attack when no filter is set. Otherwise it applies
 * ExcludeSelf, an optional counters comparison against the attacker's Stats, an optional location
 * match, and finally the shared card filter. Effects name the attacker as the trigger subject and
 * the blocker as the context subject.
 */
namespace PRIDEREN.Abilities
{
	using System.Text;
	using UnityEngine;
	using PRIDEREN.Data;
	using PRIDEREN.Model;

	[TriggerResolver(TriggerType.OnPreCreatureAttack)]
	public class OnPreCreatureAttackTrigger : TriggerBase
	{
		public OnPreCreatureAttackTrigger()
			: base()
		{
		}

		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return true;
		}

		protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
			if(pAbilityData.Filter == null)
				return true;

			if(pAbilityData.Filter.ExcludeSelf && (pAbilityEventData.TriggerCard == pAbilityEventData.SourceCard))
				return false;

			if(pAbilityData.Filter.Counters != null)
			{
				// A counters requirement cannot be measured without a card, so a missing attacker
				// rejects the event.
				if(pAbilityEventData.TriggerCard == null)
					return false;

				var stats = pAbilityEventData.TriggerCard.GetComponent<Stats>();

				// The filter's comparison is run against the counters stored in the attacker's
				// Stats component.
				if(!pAbilityData.Filter.Counters.Check(stats.Counters))
					return false;
			}

			// LocationType.None means no location requirement. Any other value must equal the
			// attacker's current Location.
			if(pAbilityData.Filter.LocationType != LocationType.None && pAbilityData.Filter.LocationType != pAbilityEventData.TriggerCard.Location)
			{
				return false;
			}

			if(!this.CardMatchesFilter(pAbilityEventData.TriggerCard, pAbilityData.Filter))
				return false;

			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData pAbilityData)
		{
			var builder = new StringBuilder();

            builder.AppendFormat("When {0} is about to attack,", card.Title);

			if(pAbilityData.Conditions != null && pAbilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, pAbilityData.Conditions));

			return builder.ToString();
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			var builder = new StringBuilder();
			var filter = abilityData.Filter;

            builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filter, "card", false));

			// The counters phrase appears only when the filter's counter value is above zero,
			// giving "Whenever <subject> with <comparison> +1/+1 counters on it is about to
			// attack,".
			if(filter.Counters != null && filter.Counters.Value > 0)
				builder.AppendFormat(" with {0} +1/+1 counters on it", DescriptionGenerator.GetComparisonValue(filter.Counters, false));
            
            builder.AppendFormat(" is about to attack,");

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}

		public override string GetTriggerSubject(CardData card, AbilityData abilityData)
		{
			return "the attacking creature";
		}

		public override string GetContextSubject(CardData card, AbilityData abilityData)
		{
			return "the blocking creature";
		}
	}
}
