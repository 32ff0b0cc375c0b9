/*
 * Decides whether damage taken fires an ability, and writes its text. The self form always fires.
 * Events with no trigger card follow special rules: a filter listing planeswalkers checks the
 * damage amount, and a filter listing creatures rejects the event. Events with a card go through
 * the card filter and ExcludeSelf.
 */
namespace PRIDEREN.Abilities
{
	using System.Text;
	using UnityEngine;
	using PRIDEREN.Data;
	using PRIDEREN.Model;

	[TriggerResolver(TriggerType.OnTakeDamage)]
    public class OnTakeDamageTrigger : TriggerBase
	{
        public OnTakeDamageTrigger()
			: base()
		{
		}

		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return true;
		}

		protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			// With no card and Planeswalker in the type filter, only the Count comparison matters,
			// and a ComparisonType of Any skips it. For example, a Count that DamageTaken 2 fails
			// rejects the event, while Any accepts it.
			if(abilityData.Filter.CardTypeFilter != null && abilityData.Filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker) && abilityEventData.TriggerCard == null)
			{
				if(abilityData.Filter.Count.ComparisonType != ComparisonType.Any && !abilityData.Filter.Count.Check(abilityEventData.DamageTaken))
					return false;

				return true;
			}

			// With no trigger card, the card filter is skipped.
			if(abilityEventData.TriggerCard != null && !base.CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
				return false;

            if (abilityData.Filter.ExcludeSelf && (abilityEventData.TriggerCard == abilityEventData.SourceCard))
                return false;

			// A creature requirement cannot be met without a card, so the event is rejected. A
			// filter that also lists Planeswalker has already returned above.
			if(abilityEventData.TriggerCard == null && abilityData.Filter.CardTypeFilter != null && abilityData.Filter.CardTypeFilter.CardTypes.Contains(CardType.Creature))
				return false;

			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			var builder = new StringBuilder();

			// The self text reads "When <title> takes damage,", followed by the conditions clause
			// when there is one.
			builder.AppendFormat("When {0} takes damage,", card.Title);

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			var builder = new StringBuilder();
			var filter = abilityData.Filter;

            builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filter, "card", false));
            
            builder.AppendFormat(" takes damage,");

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}
	}
}
