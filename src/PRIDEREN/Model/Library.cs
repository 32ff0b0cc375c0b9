/*
 * Card stack for a player's library. It sets Location to Library on every card it takes, decides
 * whether a filtered search would fail to find enough cards, and counts copies of a card by
 * StaticID.
 */
using System;
using System.Collections.Generic;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using UnityEngine;


namespace PRIDEREN.Model {
    public class Library : CardStack
    {
    	public Library()
    	{
    	}
    	
        public static Library Create() {
            return new GameObject("Library").AddComponent<Library>();
        }

		/// <summary>
		/// Returns false when there is no filter or the filter forbids replenishing. Otherwise
		/// iAmount is raised to at least 1. The result is true when the library holds fewer cards
		/// than that, or when fewer than iAmount of its cards pass the filter. In distinct mode
		/// duplicates are removed first, and a library whose distinct cards reach
		/// Constants.kMaxCardsInDeck returns false.
		/// </summary>
		public bool ShouldReplenishLibrary(FilterData pFilterData, int iAmount, Card pExcludedCard, AbilityEventData pAbilityEventData)
		{
            if (pFilterData != null && !pFilterData.DoNotReplenishLibrary)
            {
            	iAmount = Mathf.Max(iAmount, 1);
	            if (this.Count < iAmount)
	            {
	                return true;
	            }
	
	            List<Card> cards = this.GetChildComponents<Card>();
	
	            if (pFilterData.OnlyShowDistinctCards)
	            {
	                cards = AbilityUtils.RemoveDuplicates(cards);
	                if (cards.Count >= Constants.kMaxCardsInDeck)
	                {
	                    return false;
	                }
	            }
	
	            return !CardsMatchesFilter(cards, pFilterData, pExcludedCard, iAmount, pAbilityEventData);
            }

            return false;
		}

        public override bool AddCard(Card card, StackPosition position = StackPosition.Last)
        {
            card.Location = LocationType.Library;
            return base.AddCard(card, position);
        }
        
        /// <summary>
        /// Counts cards that pass the card id, self-exclusion and AbilityUtils.CheckCard tests, and
        /// returns as soon as iAmount is reached; with iAmount 0 even an empty list returns true.
        /// </summary>
        public static bool CardsMatchesFilter(List<Card> cards, FilterData filter, Card excludedCard, int iAmount, AbilityEventData pAbilityEventData)
        {
            int matchCount = 0;
            for (int iIdx = 0; iIdx < cards.Count; iIdx++)
            {
                Card card = cards[iIdx];

                if (card.SatisfiesFilter(filter.CardId) == false||
                    card.SatisfiesFilter(filter.ExcludeSelf, excludedCard) == false)
                    continue;

                if (!AbilityUtils.CheckCard(card, filter, pAbilityEventData == null ? null : pAbilityEventData.SourceController, pAbilityEventData))
                    continue;

                matchCount++;

                if (matchCount >= iAmount)
                {
                    return true;
                }
            }

            return matchCount >= iAmount;
        }

        /// <summary>
        /// 判断当前卡组牌库中某指定卡牌数目 
        /// </summary>
        /// <returns>当前卡组该卡牌数目.</returns>
        public int CountCardCopies(Card pTargetCard)
        {
            // The target card need not be in this library; every card sharing its StaticID is
            // counted, the target itself included when present.
            int iCount = 0;
            List<Card> cards = GetCards();

            foreach(Card card in cards)
            {
                if(pTargetCard.StaticID.Equals(card.StaticID))
                {
                    iCount++;
                }
            }

            return iCount;
        }
    }
}
