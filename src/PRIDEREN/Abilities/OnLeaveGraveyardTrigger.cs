/*
 * Handles the trigger for a card leaving the graveyard and writes its When or Whenever text. The
 * self form accepts every event. The any form tests only the trigger card against the filter, and
 * only when both a filter and a trigger card exist.
 */
using System.Text;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
	[TriggerResolver(PRIDEREN.Data.TriggerType.OnLeaveGraveyard)]
	public class OnLeaveGraveyardTrigger : TriggerBase
	{
		public OnLeaveGraveyardTrigger()
		{
		}

		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return true;
		}

		/// <summary>
		/// Starts out valid, and only a failed filter match can clear it, so a null filter or a
		/// null trigger card lets the event through.
		/// </summary>
		protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			bool lValid = true;
			if(abilityData.Filter != null)
			{
				if(abilityEventData.TriggerCard != null)
				{
					if(!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter, null))
					{
						lValid = false;
					}
				}
			}
			return lValid;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			StringBuilder lTrigger = new StringBuilder();
			lTrigger.AppendFormat("When {0} leaves the graveyard", card.Title);
			lTrigger.Append(",");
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
			lTrigger.AppendFormat(" leaves the graveyard,");
			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			}
			return lTrigger.ToString();
		}

		/// <summary>
		/// Unlike the exile trigger, the text refers back to the moved card as a creature rather
		/// than a card.
		/// </summary>
		public override string GetTriggerSubject(CardData card, AbilityData abilityData)
		{
			return "that creature";
		}
	}
}
