/*
 * Decides whether an ability fires after combat damage, and writes its text. In the self form the
 * filter's card types describe the damaged target held in ContextCard. In the any form the whole
 * filter applies to the dealing card, TriggerCard. GetContextSubject supplies the phrase that
 * names the context card.
 */
using System.Text;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
	[TriggerResolver(PRIDEREN.Data.TriggerType.OnPostDealCombatDamage)]
	public class OnPostDealCombatDamage : TriggerBase
	{
		public OnPostDealCombatDamage()
		{
		}

		/// <summary>
		/// With no card types listed, every event passes. With types listed and no ContextCard, the
		/// event passes only when Planeswalker is among them; otherwise the context card must match
		/// the whole filter. Example: types {Creature} with no context card return false, while
		/// types {Planeswalker} return true.
		/// </summary>
		protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			if(abilityData.Filter.CardTypeFilter != null && abilityData.Filter.CardTypeFilter.CardTypes.Count > 0)
			{
				if(null == abilityEventData.ContextCard)
				{
					if(abilityData.Filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker))
					{
						return true;
					}
					return false;
				}
				else
				{
					return CardMatchesFilter(abilityEventData.ContextCard, abilityData.Filter, null);
				}
			}
			return true;
		}

		protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
		{
			if(!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter, null))
			{
				return false;
			}

			if(abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
			{
				return false;
			}
			return true;
		}

		protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
		{
			StringBuilder lTrigger = new StringBuilder();
			lTrigger.AppendFormat("After {0} deals combat damage", card.Title);
			// Lists the filter's card types joined with Or after to a, matching the types that
			// CheckThis tests.
			if(abilityData.Filter.CardTypeFilter != null && abilityData.Filter.CardTypeFilter.CardTypes.Count > 0)
			{
				lTrigger.AppendFormat(" to a {0}", DescriptionGenerator.GetCollection<CardType>(abilityData.Filter.CardTypeFilter.CardTypes, true, BooleanOperator.Or));
			}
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
			lTrigger.AppendFormat("After {0}", DescriptionGenerator.GetSubject(lFilterData, "card", false));
			lTrigger.AppendFormat(" deals combat damage,");
			if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
			{
				lTrigger.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
			}

			return lTrigger.ToString();
		}

		public override string GetContextSubject(CardData card, AbilityData abilityData)
		{
			return "the damaged target";
		}
	}

}
