/*
 * Handles the about-to-take-damage trigger, where only the any-card form can fire. CheckThis
 * returns false for every event, while CheckAny returns true for every event without applying the
 * filter. The description methods build a When clause or a Whenever clause, naming the filter's
 * subject in the any form and adding conditions when there are any.
 */
using System.Text;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
	[TriggerResolver(PRIDEREN.Data.TriggerType.OnIsAboutToTakeDamage)]
	public class OnIsAboutToTakeDamageTrigger : TriggerBase
	{
		public OnIsAboutToTakeDamageTrigger()
		{
		}

		/// <summary>
		/// Returning false means the self form never triggers, whatever the event holds.
		/// </summary>
		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return false;
		}

		protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			StringBuilder lTrigger = new StringBuilder();

			lTrigger.AppendFormat("When {0} is about to takes damage,", card.Title);
			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			}
			return lTrigger.ToString();
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			StringBuilder lTrigger = new StringBuilder();
			FilterData lFilterData = abilityData.Filter;
			
			lTrigger.AppendFormat("Whenever {0} is about to", DescriptionGenerator.GetSubject(lFilterData, "card", false));
			lTrigger.AppendFormat(" takes damage,");
			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			}
			return lTrigger.ToString();
		}
	}
}
