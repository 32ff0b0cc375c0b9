/*
 * Decides whether a card losing a shield fires an ability, and writes its text. The self form
 * always fires. The filtered form fires on every event when no filter is set. Otherwise it applies
 * ExcludeSelf and returns the card filter's result directly.
 */
namespace PRIDEREN.Abilities
{
	using System.Text;
	using UnityEngine;
	using PRIDEREN.Data;
	using PRIDEREN.Model;
	using PRIDEREN.Utilities;
	using PRIDEREN.Controller;

	[TriggerResolver(TriggerType.OnShieldTakeDamage)]
    public class OnShieldTakeDamageTrigger : TriggerBase
	{
        public OnShieldTakeDamageTrigger()
			: base()
		{
		}

		protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
            // With no filter, every event fires, including one where the source card is the card
            // losing the shield.
            if (pAbilityData.Filter == null)
			    return true;

			if(pAbilityData.Filter.ExcludeSelf && (pAbilityEventData.TriggerCard == pAbilityEventData.SourceCard))
				return false;

            return this.CardMatchesFilter(pAbilityEventData.TriggerCard, pAbilityData.Filter);
		}

		protected override bool CheckThis(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
			return true;
		}

		protected override string GetDescriptionThis(CardData pCard, AbilityData pAbilityData)
		{
			var builder = new StringBuilder();

			// The self text reads "When <title> loses a shield,", followed by the conditions
			// clause when there is one.
			builder.AppendFormat("When {0} loses a shield,", pCard.Title);

			if(pAbilityData.Conditions != null && pAbilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(pCard, pAbilityData.Conditions));

			return builder.ToString();
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			var builder = new StringBuilder();
			var filter = abilityData.Filter;

			// The filtered text reads "Whenever <subject> loses a shield,".
			builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filter, "card", false));

			builder.AppendFormat(" loses a shield,");

			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
				builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));

			return builder.ToString();
		}
	}
}
