/*
 * Takes a window of cards from the end of a location, drops those that fail the filter, and
 * compares how many remain against the filter count. Check reverses the list before trimming it to
 * Count.Value, with a minimum of 1, so the window holds the trailing cards, last one first.
 * GetDescription writes "the last" followed by the number when it exceeds one. It chooses
 * "creature", "support" or "card" from the card-type filter on the battlefield, then adds the
 * controller, the location and the DescriptionGenerator subject.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Abilities;

namespace PRIDEREN.Conditions
{
	[ConditionResolver(ConditionType.CardLastCount)]
	public class CardLastCountCondition : ConditionBase 
	{
		public override bool Check (AbilityEventData pAbilityEventData, ConditionData pConditionData)
		{
			FilterData pFilterData = pConditionData.Filter;
			if (null == pFilterData || null == pFilterData.Count) 
			{
				return true;
			}

			// Max with 1 keeps a window of at least one card, even for a count of zero or below.
			int nMax = Mathf.Max (1, pFilterData.Count.Value);

			List<Card> lCards = AbilityUtils.GetCardsFromLocation (pAbilityEventData, pConditionData.Filter, GameController);
			// Reversing must come before the trim; otherwise RemoveRange would keep the leading
			// cards instead of the trailing ones.
			lCards.Reverse ();
			// Example: 6 cards with count 2. After reversing, RemoveRange(2, 4) keeps the original
			// last two cards.
			if (lCards.Count > nMax) 
			{
				int nRemove = lCards.Count - nMax;
				lCards.RemoveRange (nMax, nRemove);
			}

			for (int index = 0; index < lCards.Count; index++) 
			{
				Card card = lCards [index];

				if (pFilterData.ExcludeSelf && pAbilityEventData.SourceCard == card)
				{
					// Decrementing index after a removal rechecks the slot that the following card
					// moved into.
					lCards.RemoveAt(index--);
				}
				else if (false == card.SatisfiesFilter (pFilterData.CardId)) 
				{
					lCards.RemoveAt (index--);
				} 
				else if (false == PRIDEREN.AbilityUtils.CheckCard (card ,pFilterData, pAbilityEventData.SourceController, pAbilityEventData)) 
				{
					lCards.RemoveAt (index--);
				}
			}
			
			// Only cards that survive the filter inside the window are counted, and Count.Check
			// applies the configured comparison.
			return pFilterData.Count.Check (lCards.Count);
		}

		public override string GetDescription (CardData cardData, ConditionData conditionData)
		{
			FilterData filterData = conditionData.Filter;

			if (null == filterData.Count) 
			{
				return string.Empty;
			}

			StringBuilder sb = new StringBuilder();
			sb.Append ("the last ");

			// A count above one writes the number, as in "the last 3".
			if (filterData.Count.Value > 1) 
			{
				sb.Append (string.Format ("{0}", filterData.Count.Value));
			}

			if (LocationType.Battlefield == filterData.LocationType) 
			{
				// Creature plus Support falls back to "card"; a single one of them names that
				// type; neither gives "card".
				if (filterData.CardTypeFilter.CardTypes.Contains (CardType.Creature)) 
				{
					if (filterData.CardTypeFilter.CardTypes.Contains (CardType.Support)) 
					{
						sb.Append ("card");
					}
					else 
					{
						sb.Append ("creature");
					}
				}
				else if (filterData.CardTypeFilter.CardTypes.Contains (CardType.Support)) 
				{
					sb.Append ("support");
				} 
				else 
				{
					sb.Append ("card");
				}
			}
			else
			{
				sb.Append ("card");
			}


			if (filterData.Count.Value > 1) 
			{
				sb.Append ("s");
			}

			switch (filterData.ControlType) 
			{
				case ControlType.Control:
					sb.Append (" you have");
					break;
				case ControlType.DontControl:
					sb.Append (" your opponent has");
					break;
				default:
					// A count above one reads "there are"; otherwise "there is".
					if (null != filterData.Count && filterData.Count.Value > 1) {
						sb.Append (" there are");
					} else {
						sb.Append (" there is");
					}
					break;
			}

			switch (filterData.LocationType) 
			{
				case LocationType.Battlefield:
					sb.Append (" in play");
					break;
				case LocationType.Graveyard:
					sb.Append (" in the graveyard");
					break;
				case LocationType.Hand:
					sb.Append (" in hand");
					break;
				case LocationType.Library:
					sb.Append (" in the library");
					break;
				default:
					break;
			}



			// A count above one hands the plural " are" to GetSubject; otherwise it hands the
			// singular " is a ".
			if (filterData.Count.Value > 1) {
				sb.Append (string.Format ("{0} ", DescriptionGenerator.GetSubject (filterData, " are", "card", false)));
			} else {
				sb.Append (string.Format ("{0} ", DescriptionGenerator.GetSubject (filterData, " is a ", "card", false)));
			}
			return string.Format ("{0}", sb);
		}
	}
}
