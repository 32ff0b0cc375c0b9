/*
 * Decides whether an ability fires when life is lost, and writes its text. The self form always
 * passes. In the any form the trigger card may be null, and a card-less event is judged by the
 * filter's card types. A Planeswalker entry admits it, a Creature entry without Planeswalker
 * rejects it, and with neither it passes.
 */
using System.Text;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
	[TriggerResolver(PRIDEREN.Data.TriggerType.OnLoseLife)]
	public class OnLoseLifeTrigger : TriggerBase
	{
		public OnLoseLifeTrigger()
		{
		}

		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			return true;
		}

		/// <summary>
		/// Order matters here: the Planeswalker test runs before the Creature test, so a filter
		/// listing both types accepts a card-less event. Example: types {Creature, Planeswalker}
		/// with no trigger card return true at the first check. Types {Creature} alone fall through
		/// to the last check and return false.
		/// </summary>
		protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			if(abilityData.Filter.CardTypeFilter != null && abilityData.Filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker))
			{
				if(abilityEventData.TriggerCard == null)
				{
					return true;
				}
			}

			// The card filter runs only when a trigger card exists, so a card-less event skips it.
			if(abilityEventData.TriggerCard != null)
			{
				if(!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter, null))
				{
					return false;
				}
			}

			if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
			{
				return false;
			}

			if(abilityEventData.TriggerCard == null && abilityData.Filter.CardTypeFilter != null && abilityData.Filter.CardTypeFilter.CardTypes.Contains(CardType.Creature))
			{
				return false;
			}

			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			StringBuilder lTrigger = new StringBuilder();

			lTrigger.AppendFormat("When {0} loses life,", card.Title);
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
			lTrigger.AppendFormat(" loses life,");
			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			}
			return lTrigger.ToString();
		}
	}
}
