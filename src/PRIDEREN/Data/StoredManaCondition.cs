/*
 * Sums a per-card amount read from ManaData and compares the sum with the filter's Count.
 * GetTargetMana chooses the amount, StoredMana here, and subclasses override it to read another
 * field while reusing Check.
 */
using System.Collections.Generic;
using PRIDEREN.Model;

namespace PRIDEREN.Data
{
    [Conditions.ConditionResolver(ConditionType.StoredMana)]
    public class StoredManaCondition : Conditions.ConditionBase
    {
        public override bool Check(Abilities.AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            FilterData filterData = pConditionData.Filter;
            // A missing filter or count makes the condition pass.
            if (filterData == null || filterData.Count == null)
            {
                return true;
            }

            int nCheckValue = 0;
            // For This, the source card's accumulated mana is read. With no source card the value
            // stays 0.
            if (pConditionData.SourceType == SourceType.This)
            {
                Card card = pAbilityEventData.SourceCard;
                if (card != null)
                {
                    nCheckValue = GetTargetMana(card.Mana.Accumulated);
                }
            }
            else
            {
                // Other source types total the amount over the cards that pass CheckCard, so two
                // cards holding 2 and 3 give 5.
                List<Card> lLocations = AbilityUtils.GetCardsFromLocation(pAbilityEventData, filterData, GameController);
                for (int i = 0; i < lLocations.Count; i++)
                {
                    Card card = lLocations[i];
                    // Cards that fail CheckCard are removed and skipped; only cards passing it add
                    // their mana. The i-- keeps the index on the element that shifted into place.
                    if (!AbilityUtils.CheckCard(card, filterData, pAbilityEventData.SourceController, pAbilityEventData))
                    {
                        lLocations.RemoveAt(i--);
                    }
                    else
                    {
                        nCheckValue += GetTargetMana(card.Mana.Accumulated);
                    }
                }
            }

            return filterData.Count.Check(nCheckValue);
        }

        public override string GetDescription(CardData card, ConditionData conditionData)
        {
            return string.Empty;
        }

        /// <summary>
        /// Override point that sets which ManaData field is measured.
        /// </summary>
        protected virtual int GetTargetMana(ManaData pManaData)
        {
            return pManaData.StoredMana;
        }
    }
}
