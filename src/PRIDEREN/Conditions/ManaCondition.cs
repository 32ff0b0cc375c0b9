/*
 * Decides whether a mana count meets a condition's filter, and turns the condition into text.
 * Check picks the count by source type. For Any with a hand location, it totals the colorless mana
 * amount of each Castable among the hand cards that pass AbilityUtils.CheckCard. For Any with a
 * battlefield location, it takes the source controller's PlaneswalkerAbilityController mana
 * amount. Otherwise it reads the source card's own Castable. CheckManaCount then compares that
 * count either directly with the filter's Count or as the part of the source card's converted cost
 * still left to pay.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.Mana)]
    public class ManaCondition : ConditionBase
    {
        public override bool Check(AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            // A missing filter fails the condition outright.
            if (pConditionData.Filter == null)
            {
                return false;
            }
            FilterData cur_Filter = pConditionData.Filter;
            // Fetched up front but used only on the non-Any path, where a source card without a
            // Castable makes the check return false.
            Castable castable = pAbilityEventData.SourceCard.GetComponent<Castable>();

            // Any with a location other than hand or battlefield falls through to false.
            if (pConditionData.SourceType == SourceType.Any)
            {
                if (cur_Filter.LocationType == LocationType.Hand)
                {
                    List<Card> cardsFromLocation = AbilityUtils.GetCardsFromLocation(pAbilityEventData, pConditionData.Filter, GameController);
                    int dynamicManaCount = 0;
                    foreach (Card card in cardsFromLocation)
                    {
                        if (AbilityUtils.CheckCard(card, pConditionData.Filter, pAbilityEventData.SourceController, pAbilityEventData))
                        {
                            Castable castableFromHand = card.GetComponent<Castable>();
                            // Hand cards without a Castable component pass the filter but add
                            // nothing to the total.
                            if (castableFromHand != null)
                            {
                                dynamicManaCount += castableFromHand.GetManaAmount(ManaColor.Colorless);
                            }
                        }
                    }
                    return CheckManaCount(cur_Filter, dynamicManaCount, pAbilityEventData);
                }
                else if (cur_Filter.LocationType == LocationType.Battlefield)
                {
                    return CheckManaCount(cur_Filter, pAbilityEventData.SourceController.PlaneswalkerAbilityController.GetManaAmount(), pAbilityEventData);
                }
                
            }
            else if (castable != null)
            {
                return CheckManaCount(cur_Filter, castable.GetManaAmount(ManaColor.Colorless), pAbilityEventData);
            }
            return false;
        }
        
        /// <summary>
        /// When ConvertedCostRemaining is active, the count is subtracted from the source card's
        /// converted cost, with a floor of zero. A cost of 5 with 3 mana leaves 2, and 7 mana
        /// leaves 0. Otherwise the raw count goes to the Count comparison.
        /// </summary>
        protected bool CheckManaCount (FilterData pFilterData, int iMana, AbilityEventData pAbilityEventData)
        {
            if (pFilterData.ConvertedCostRemaining.ComparisonType != ComparisonType.NotCheck)
            {
                int cmc = ManaUtilities.GetCMC(pAbilityEventData.SourceCard.Mana.Cost);
                int remainingMana = Mathf.Max(0, cmc - iMana);
                return pFilterData.ConvertedCostRemaining.Check(remainingMana, pAbilityEventData);
            }
            else
            {
                return pFilterData.Count.Check(iMana, pAbilityEventData);
            }
        }
        public override string GetDescription(CardData cardData, ConditionData conditionData)
        {
            FilterData filterData = conditionData.Filter;
            if (filterData.Count == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            // Source types other than This and Any add no subject, so the text starts with the
            // mana clause.
            switch (conditionData.SourceType)
            {
                case SourceType.This:
                    sb.AppendFormat("{0} has", cardData.Title);
                    break;
                case SourceType.Any:
                    sb.AppendFormat("{0} has", "the owner of the card");
                    break;
            }
            
            string lManaColors = string.Empty;
            // Builds the color list with a leading space, a comma between middle items and 'and'
            // before the last. Colors A, B, C give ' A, B and C', and A, B give ' A and B'. A null
            // ManaColorFilter or color list leaves the text empty.
            for (int i = 0; filterData.ManaColorFilter != null && filterData.ManaColorFilter.ManaColors != null && i < filterData.ManaColorFilter.ManaColors.Count; i++)
            {
                if (i > 0 && i < filterData.ManaColorFilter.ManaColors.Count - 1)
                {
                    lManaColors += ",";
                }
                else if (i == filterData.ManaColorFilter.ManaColors.Count - 1 && i > 0)
                {
                    lManaColors += " and";
                }
                lManaColors = (lManaColors + " " + filterData.ManaColorFilter.ManaColors[i].ToString());
            }
            sb.AppendFormat(" {0}{1} mana", DescriptionGenerator.GetComparisonValue(filterData.Count), lManaColors);
            return sb.ToString();
        }

    }
}
