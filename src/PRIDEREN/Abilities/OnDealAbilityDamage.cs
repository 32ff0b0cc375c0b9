/*
 * Decides whether an ability-damage trigger fires and writes its rules text. CheckThis and
 * CheckAny override TriggerBase checks. CheckAny tries a card path first: when the filter's type
 * list is empty or names Creature, Support or Spell and a card was hit, it runs the library
 * matcher. Otherwise it tries a player path: when the filter names Planeswalker, no card was hit
 * and a trigger controller is set, it compares that controller with the source's controller. The
 * two description methods build a trigger clause that ends in a comma, followed by any conditions,
 * each with its own trailing comma.
 */
using UnityEngine;
using PRIDEREN.Data;
using System.Collections.Generic;
using PRIDEREN.Model;
using System.Linq;
using System.Text;

namespace PRIDEREN.Abilities{
	/// <summary>
	/// Resolver for TriggerType.OnDealAbilityDamage. The This form tests the card damaged by this
	/// ability's own card against the filter. The Any form tests the damaged card, or the damaged player when no card
	/// was hit.
	/// </summary>
	[TriggerResolver(TriggerType.OnDealAbilityDamage)]
	public class OnDealAbilityDamage : TriggerBase 
	{
		
        public OnDealAbilityDamage()
		{
		}

        protected override bool CheckThis(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
        {
            // The damaged card is the context card (the trigger card is this ability's own card).
            // Damage to a player hits no card and passes a filter that names Planeswalker or no
            // card type.
            if(pAbilityEventData.ContextCard == null)
            {
                CardTypeFilterData pTypeFilter = pAbilityData.Filter.CardTypeFilter;
                // Worked case: with a type list of only Creature and damage to a player, the list
                // is non-empty and has no Planeswalker, so this returns false.
                return pTypeFilter == null || pTypeFilter.CardTypes.Count == 0 || CheckForPlaneswalker(pAbilityData.Filter);
            }
            // The library matcher takes a collection, so the single damaged card is wrapped in a
            // one-element list. The source card is passed as the reference card.
            return Library.CardsMatchesFilter(new List<Model.Card>(){pAbilityEventData.ContextCard}, pAbilityData.Filter, pAbilityEventData.SourceCard, 1, pAbilityEventData);
        }

        protected override bool CheckAny(AbilityEventData pAbilityEventData, AbilityData pAbilityData)
        {
            // With a null filter both branches are skipped, so the Any form does not fire.
            if(pAbilityData.Filter != null)
            {
                // This branch is checked first. A filter naming both Creature and Planeswalker
                // takes it whenever a card was hit. Here the trigger card is both the card being
                // tested and the reference card, whereas CheckThis passes the source card as the
                // reference.
                if(CheckForOtherCardTypes(pAbilityData.Filter) && pAbilityEventData.TriggerCard != null)
                {
                    return Library.CardsMatchesFilter(new List<Model.Card>(){pAbilityEventData.TriggerCard}, pAbilityData.Filter, pAbilityEventData.TriggerCard, 1, pAbilityEventData);
                }
                else if(CheckForPlaneswalker(pAbilityData.Filter) && pAbilityEventData.TriggerController != null && pAbilityEventData.TriggerCard == null)
                {
                    // Control passes only when the player who was hit is the source's controller,
                    // and DontControl only when it is another player. Any other ControlType
                    // accepts the player.
                    switch(pAbilityData.Filter.ControlType){
                    case ControlType.Control:
                        return pAbilityEventData.SourceController == pAbilityEventData.TriggerController;
                    case ControlType.DontControl:
                        return pAbilityEventData.SourceController != pAbilityEventData.TriggerController;
                    default:
                        return true;
                    }
                }
            }


            // Also reached when the filter's types include none of Creature, Support, Spell or
            // Planeswalker.
            return false;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendFormat("When {0} deals damage", card.Title);

            // The filter is dereferenced without a null test. The " to a ..." phrase is added only
            // for a non-empty type list, joined with "or".
            if(abilityData.Filter.CardTypeFilter != null && abilityData.Filter.CardTypeFilter.CardTypes.Count > 0)
            {
                builder.AppendFormat(" to a {0}", DescriptionGenerator.GetCollection<CardType>(abilityData.Filter.CardTypeFilter.CardTypes, true, BooleanOperator.Or));
            }

            // The comma closes the trigger clause. The conditions text and the effect text follow
            // it.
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

            // GetSubject renders the whole filter as the subject noun phrase, so the text does not
            // separate card damage from player damage.
            builder.AppendFormat("Whenever {0}", DescriptionGenerator.GetSubject(filterData));

            builder.AppendFormat(" deals damage,");

            if(abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                builder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }

            return builder.ToString();
        }

        public override string GetContextSubject(CardData card, AbilityData abilityData)
        {
            // A fixed phrase used when effect text refers to the context, which here is the
            // damaged card or player.
            return "the damaged target";
        }

        /// <summary>
        /// Returns false if the filter, its type filter or its type list is null. Otherwise it
        /// returns whether Planeswalker is in the list.
        /// </summary>
        private bool CheckForPlaneswalker(FilterData pFilterData)
        {
            if(pFilterData != null && pFilterData.CardTypeFilter != null && pFilterData.CardTypeFilter.CardTypes != null)
            {
                return pFilterData.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker);
            }
            return false;
        }

        /// <summary>
        /// Returns true for an empty type list, which means any card type, or for a list with
        /// Creature, Support or Spell. Returns false for a null filter, type filter or list. For
        /// example, {} gives true, {Planeswalker} gives false and {Planeswalker, Creature} gives
        /// true.
        /// </summary>
        private bool CheckForOtherCardTypes(FilterData pFilterData)
        {
            if(pFilterData != null && pFilterData.CardTypeFilter != null && pFilterData.CardTypeFilter.CardTypes != null)
            {
                bool hasCreature = pFilterData.CardTypeFilter.CardTypes.Contains(CardType.Creature);
                bool hasSupport = pFilterData.CardTypeFilter.CardTypes.Contains(CardType.Support);
                bool hasSpell = pFilterData.CardTypeFilter.CardTypes.Contains(CardType.Spell);

                // The empty test comes after the Contains lookups. Those lookups find nothing in
                // an empty list, so the order does not change the result.
                if (pFilterData.CardTypeFilter.CardTypes.Count == 0) return true;
                else return (hasCreature || hasSpell || hasSupport);
            }
            return false;
        }
	}
}
