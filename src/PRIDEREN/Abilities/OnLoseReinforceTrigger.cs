/*
 * Fires abilities when a card loses reinforcement, and writes the matching text. The self form
 * accepts every event. In the any form a null filter accepts every event. Otherwise the controller
 * relation, self exclusion and card filter must all pass, in that order.
 */
using System.Text;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
	[TriggerResolver(PRIDEREN.Data.TriggerType.OnLoseReinforce)]
	public class OnLoseReinforceTrigger : TriggerBase
	{
		public OnLoseReinforceTrigger()
		{
		}

		protected override bool CheckThis(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
		{
			return true;
		}

		/// <summary>
		/// ControllerMatchesFilter receives the trigger's controller first and the source's
		/// controller second. Each failed test returns false at once, so the later tests do not
		/// run.
		/// </summary>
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

				if(!CardMatchesFilter(pAbilityEventData.TriggerCard, pAbilityData.Filter, null))
				{
					return false;
				}
			}

			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			StringBuilder lTrigger = new StringBuilder();

			lTrigger.AppendFormat("When {0} loses reinforcement,", card.Title);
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
			lTrigger.AppendFormat(" loses reinforcement,");
			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			}
			return lTrigger.ToString();
		}
	}
}
