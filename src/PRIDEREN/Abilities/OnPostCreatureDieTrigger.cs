/*
 * Fires abilities after a creature has died, and writes the matching text. The self form accepts
 * every event. In the any form a null filter accepts every event. Otherwise the controller
 * relation, self exclusion and card filter must pass in order.
 */
using System.Text;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
	[TriggerResolver(PRIDEREN.Data.TriggerType.OnPostCreatureDie)]
	public class OnPostCreatureDieTrigger : TriggerBase
	{
		public OnPostCreatureDieTrigger()
		{
		}

		protected override bool CheckThis(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
			return true;
		}

		protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
			if(pAbilityData.Filter != null)
			{
				if(!ControllerMatchesFilter(pAbilityEventData.TriggerController, pAbilityEventData.SourceController, pAbilityData.Filter))
				{
					return false;
				}

				if (pAbilityData.Filter.ExcludeSelf && pAbilityEventData.TriggerCard == pAbilityEventData.SourceCard)
				{
					return false;
				}

				// Unlike the other CardMatchesFilter calls among these triggers, which pass null,
				// this one passes the event data as the third argument.
				if(!CardMatchesFilter(pAbilityEventData.TriggerCard, pAbilityData.Filter, pAbilityEventData))
				{
					return false;
				}
			}

			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			StringBuilder lTrigger = new StringBuilder();

			lTrigger.AppendFormat("When {0} dies a few frames ago,", card.Title);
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
			
			lTrigger.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(lFilterData, "card", false));
			lTrigger.AppendFormat(" died a few frames ago,");
			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			}
			return lTrigger.ToString();
		}
	}
}
