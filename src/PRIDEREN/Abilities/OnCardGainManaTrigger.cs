/*
 * Resolves the trigger raised when a card gains mana, telling mana that comes from the match apart
 * from mana granted through another card's effect. FromMatch on the ability decides which kind is
 * wanted: true needs both the context card and the source planeswalker ability data to be absent.
 * The Any case then applies the card filter and ExcludeSelf. Only the Any description has text,
 * and effect text refers to the card as "that card".
 */
using System.Text;
using UnityEngine;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Abilities
{
    [TriggerResolver(TriggerType.OnCardGainMana)]
    public class OnCardGainManaTrigger : TriggerBase
    {
        #region Constructors
        public OnCardGainManaTrigger()
            : base()
        {

        }
        #endregion

        #region Methods
        protected override bool CheckThis(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            // FromMatch true accepts only events that carry neither a context card nor
            // planeswalker ability data.
            if (abilityData.FromMatch)
            {
                if (abilityEventData.ContextCard != null || abilityEventData.SourcePlaneswalkerAbilityData != null)
                {
                    return false;
                }
            }
            else
            {
                // When the ability is not from the match, this fails if either value is missing,
                // so both must be present.
                if (abilityEventData.ContextCard == null || abilityEventData.SourcePlaneswalkerAbilityData == null)
                {
                    return false;
                }
            }
            return true;
        }

        protected override bool CheckAny(AbilityEventData abilityEventData, AbilityData abilityData)
        {
            if (abilityData.FromMatch)
            {
                if (abilityEventData.ContextCard != null || abilityEventData.SourcePlaneswalkerAbilityData != null)
                {
                    return false;
                }
            }
            else
            {
                // Here only both values missing fails, so one is enough. Example: a context card
                // with null planeswalker data fails CheckThis but passes this step.
                if (abilityEventData.ContextCard == null && abilityEventData.SourcePlaneswalkerAbilityData == null)
                {
                    return false;
                }
            }


            // The card filter is applied to the card that gained mana; ExcludeSelf below then
            // dereferences Filter without a null check, so it must be set.
            if (!CardMatchesFilter(abilityEventData.TriggerCard, abilityData.Filter))
            {
                return false;
            }

            // Rejects when the card gaining mana is the ability's own card.
            if (abilityData.Filter.ExcludeSelf && abilityEventData.TriggerCard == abilityEventData.SourceCard)
            {
                return false;
            }

            return true;
        }

        protected override string GetDescriptionThis(CardData card, AbilityData abilityData)
        {
            return kLogicErrorString;
        }

        protected override string GetDescriptionAny(CardData card, AbilityData abilityData)
        {
            StringBuilder stringBuilder = new StringBuilder();
            FilterData lFilterData = abilityData.Filter;
            stringBuilder.Append("Whenever");
            if (lFilterData.ControlType == ControlType.Control)
            {
                stringBuilder.Append(" you gain mana");
            }
            else if (lFilterData.ControlType == ControlType.DontControl)
            {
                stringBuilder.Append(" your opponent gains mana");
            }
            else
            {
                stringBuilder.Append(" any player gains mana");
            }
            // The filter subject follows the verb; for example, Control gives "Whenever you gain
            // mana <subject>,".
            stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetSubject(lFilterData, "card"));
            if (abilityData.Conditions != null && abilityData.Conditions.Count > 0)
            {
                stringBuilder.AppendFormat(" {0},", DescriptionGenerator.GetConditions(card, abilityData.Conditions));
            }
            return stringBuilder.ToString();
        }

        public override string GetTriggerSubject(CardData card, AbilityData abilityData)
        {
            return "that card";
        }
        #endregion
    }
}
