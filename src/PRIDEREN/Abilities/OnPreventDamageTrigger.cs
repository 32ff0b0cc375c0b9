/*
 * Decides whether a damage prevention fires an ability, and writes its text. The self form always
 * fires. The filtered form has a shortcut for events with no card when the filter lists
 * planeswalkers. Otherwise it applies the card filter only when a card is present, then applies
 * ExcludeSelf.
 */
namespace PRIDEREN.Abilities
{
	using System.Text;
	using UnityEngine;
	using PRIDEREN.Data;
	using PRIDEREN.Model;

	[TriggerResolver(TriggerType.OnPreventDamage)]
    public class OnPreventDamageTrigger : TriggerBase
	{
        public OnPreventDamageTrigger()
			: base()
		{
		}

		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return true;
		}

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			// A prevention event can arrive without a trigger card. If the type filter includes
			// Planeswalker in that case, the ability fires with no further checks.
			if(abilityData.Filter.CardTypeFilter != null && abilityData.Filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker) && abilityEventData.TriggerCard == null)
			{
				return true;
			}

			// With no trigger card, and outside the planeswalker shortcut, the card filter is
			// skipped entirely.
			if(abilityEventData.TriggerCard != null && !base.CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
				return false;

            if (abilityData.Filter.ExcludeSelf && (abilityEventData.TriggerCard == abilityEventData.SourceCard))
                return false;

			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
            var builder = new StringBuilder();

            builder.AppendFormat("When {0} prevents damage,", card.Title);

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
            var builder = new StringBuilder();
			var filter = abilityData.Filter;

            builder.Append("whenever");

			// Control gives "whenever you prevents damage <subject>,". Other control types besides
			// DontControl add no verb, giving "whenever <subject>,".
			if(filter.ControlType == ControlType.Control)
			{
                builder.Append(" you prevents damage");
			}
			else if(filter.ControlType == ControlType.DontControl)
			{
                builder.Append(" your opponent prevents damage");
			}

            builder.AppendFormat(" {0},", DescriptionGenerator.GetSubject(filter, "card", false));

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			
			return builder.ToString();
		}
	}
}
