/*
 * Decides whether a combat-damage trigger fires and writes its rules text. The This form tests the
 * card that was dealt damage, read from the event's context card. When no card was hit, it fires
 * only if the filter's type list names Planeswalker. The Any form tests the dealing card, read
 * from the event's trigger card, against the filter and then applies ExcludeSelf.
 */
using System.Text;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnDealCombatDamage)]
	public class OnDealCombatDamage : TriggerBase
	{
        public OnDealCombatDamage()
		{
		}

        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // If the filter has no type filter or an empty type list, the method falls through and
            // fires for every combat damage target, players included. The filter itself is
            // dereferenced without a null test.
            if(abilityData.Filter.CardTypeFilter != null && abilityData.Filter.CardTypeFilter.CardTypes.Count > 0)
            {
                if(null == abilityEventData.ContextCard)
                {
                    // A null context card means a player was hit. That passes only when
                    // Planeswalker is one of the listed types.
                    return abilityData.Filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker);
                }
                else
                {
                    // Unlike the ability-damage resolver, this uses the base CardMatchesFilter
                    // with no reference card or event data.
                    return CardMatchesFilter(abilityEventData.ContextCard, abilityData.Filter);
                }
            }

            return true;
        }


        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // The filter match runs before the self-exclusion check. Either one failing rejects
            // the event.
            if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
            {
                return false;
            }

            // With ExcludeSelf set, combat damage dealt by the ability's own card does not trigger
            // it.
            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            {
                return false;
            }

            return true;
        }


        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendFormat("When {0} deals combat damage", card.Title);

            // The " to a ..." phrase lists the filter's types joined with "or". It appears only
            // when that list is non-empty, which matches the case where CheckThis restricts the
            // target.
            if(abilityData.Filter.CardTypeFilter != null && abilityData.Filter.CardTypeFilter.CardTypes.Count > 0)
            {
                builder.AppendFormat(" to a {0}", DescriptionGenerator.GetCollection<CardType>(abilityData.Filter.CardTypeFilter.CardTypes, true, BooleanOperator.Or));
            }

            builder.Append(",");

            if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return builder.ToString();
        }



        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            FilterData filterData = abilityData.Filter;

            builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filterData));

            builder.AppendFormat(" deals combat damage,");

            if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return builder.ToString();
        }

        public override string GetContextSubject(CardData card, AbilityData abilityData)
        {
            // A fixed phrase that effect text uses for the context, which is the target that took
            // combat damage.
            return "the damaged target";
        }
    }

}
