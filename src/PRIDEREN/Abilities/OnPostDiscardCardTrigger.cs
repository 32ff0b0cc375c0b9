/*
 * Fires abilities after a card is discarded and writes the any-form text. The self form accepts
 * every event and its text is empty. In the any form a null filter accepts every event. Otherwise
 * the card filter and self exclusion must both pass.
 */
using System.Text;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Abilities
{
	[TriggerResolver(PRIDEREN.Data.TriggerType.OnPostDiscardCard)]
	public class OnPostDiscardCardTrigger : TriggerBase
	{
		public OnPostDiscardCardTrigger()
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
				if(!CardMatchesFilter(pAbilityEventData.TriggerCard, pAbilityData.Filter, null))
				{
					return false;
				}

				if(pAbilityData.Filter.ExcludeSelf && pAbilityEventData.TriggerCard == pAbilityEventData.SourceCard)
				{
						return false;
				}
			}
				return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			return string.Empty;
		}

		/// <summary>
		/// This text method checks for a null filter before reading ControlType. With no filter, or
		/// a ControlType other than Control or DontControl, the verb is left out and the subject
		/// follows whenever directly.
		/// </summary>
		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			StringBuilder lTrigger = new StringBuilder();
			FilterData lFilterData = abilityData.Filter;
			lTrigger.Append("whenever");
			if(lFilterData != null && lFilterData.ControlType == ControlType.Control)
			{
				lTrigger.Append(" you discard");
			}
			else if(lFilterData != null && lFilterData.ControlType == ControlType.DontControl)
			{
				lTrigger.Append(" your opponent discards");
			}
			
			lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetSubject(lFilterData, "card", false));
			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			}

			return lTrigger.ToString();
		}
	}
}
