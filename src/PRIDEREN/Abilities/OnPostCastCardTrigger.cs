/*
 * Checks the after-cast trigger and writes its text, deriving from OnCastCardTrigger but replacing
 * both checks. The self form accepts every event. The any form runs the trigger card through a
 * fixed series of card tests. The self text reuses the inherited cast text with an After cast
 * prefix.
 */
using System.Text;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Abilities
{
	[TriggerResolver(PRIDEREN.Data.TriggerType.OnPostCastCard)]
	public class OnPostCastCardTrigger : OnCastCardTrigger
	{
		public OnPostCastCardTrigger()
		{
		}
		
		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return true;
		}

		/// <summary>
		/// Stops at the first failure. The order is self exclusion, card id, total and remaining
		/// converted casting cost, and mana colors under the filter's own operator. Then come the
		/// card type, subtype, evergreen and historic filters through SatisfiesFilter.
		/// </summary>
		protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			if(abilityData.Filter.ExcludeSelf)
			{
				if(abilityEventData.TriggerCard == abilityEventData.SourceCard)
				{
					return false;
				}
			}

			if(!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.CardId))
			{
				return false;
			}

			// Each cost rule is skipped when its part of the filter is null.
			if(abilityData.Filter.ConvertedCost != null && !abilityData.Filter.ConvertedCost.Check(abilityEventData.TriggerCard.Mana.ConvertedCastingCost))
			{
				return false;
			}

			if(abilityData.Filter.ConvertedCostRemaining != null && !abilityData.Filter.ConvertedCostRemaining.Check(abilityEventData.TriggerCard.Mana.ConvertedCastingCostRemaining))
			{
				return false;
			}

			// The colors are read from the Mana component on the trigger card.
			if(!(abilityEventData.TriggerCard.GetComponent<Mana>().ContainsAnyColor(abilityData.Filter.ManaColorFilter.ManaColors, abilityData.Filter.ManaColorFilter.Operator)))
			{
				return false;
			}
			
			if(!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.CardTypeFilter))
			{
				return false;
			}

			if(!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.CardSubTypeFilter))
			{
				return false;
			}

			if(!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.EvergreenTypeFilter))
			{
				return false;
			}

			if(!abilityEventData.TriggerCard.SatisfiesFilter(abilityData.Filter.HistoricFilterType))
			{
				return false;
			}

			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			return "After cast, " + base.GetDescriptionThis(card, abilityData);
		}

		protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
		{
			StringBuilder lTrigger = new StringBuilder();
			FilterData lFilterData = abilityData.Filter;
			// Control and DontControl put a verb before the subject. Any instead adds is casted
			// after the subject, and any other value gets only the comma. Example: Control gives
			// after you cast, then the subject and a comma.
			lTrigger.Append("after");
			if(lFilterData.ControlType == ControlType.Control)
			{
				lTrigger.Append(" you cast");
			}
			else if(lFilterData.ControlType == ControlType.DontControl)
			{
				lTrigger.Append(" your opponent casts");
			}

			lTrigger.AppendFormat(" {0}", DescriptionGenerator.GetSubject(lFilterData, "card", false));
			if(lFilterData.ControlType == ControlType.Any)
			{
				lTrigger.Append(" is casted,");
			}
			else
			{
				lTrigger.Append(",");
			}
			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			}

			return lTrigger.ToString();
		}
	}
}
