/*
 * Base class for condition resolvers. Each subclass supplies Check and GetDescription and shares a
 * cached GameController and an in-place filter pass that most count conditions use.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Abilities;
using Opencoding.Console;

namespace PRIDEREN.Conditions
{
	public abstract class ConditionBase
	{
		public abstract bool Check (AbilityEventData pAbilityEventData, ConditionData conditionData);

		public abstract string GetDescription (CardData card, ConditionData conditionData);

		private GameController _gameController;

		protected GameController GameController
		{
			get {
				// The first access caches GameController.Instance. While Instance is null, the
				// lookup repeats on later accesses.
				if (null == _gameController) {
					_gameController = GameController.Instance;
				}

				return _gameController;
			}
		}

		/// <summary>
		/// Removes from lCards, in place, each card that is the source when ExcludeSelf is set,
		/// fails SatisfiesFilter on CardId, or fails AbilityUtils.CheckCard. Callers then read
		/// lCards.Count as the number of passing cards.
		/// </summary>
		protected void ApplyFilter(List<Card> lCards, AbilityEventData pAbilityEventData, FilterData pFilterData)
		{
			for (int index = 0; index < lCards.Count; index++) 
			{
				Card card = lCards [index];
				
				if (pFilterData.ExcludeSelf && pAbilityEventData.SourceCard == card)
				{
					// index-- after each removal keeps the loop on the card that slid into this
					// slot.
					lCards.RemoveAt(index--);
				}
				else if (false == lCards[index].SatisfiesFilter (pFilterData.CardId)) 
				{
					lCards.RemoveAt (index--);
				} 
				else if (false == PRIDEREN.AbilityUtils.CheckCard (lCards[index] ,pFilterData, pAbilityEventData.SourceController, pAbilityEventData)) 
				{
					lCards.RemoveAt (index--);
				}
			}
		}
	}
}
