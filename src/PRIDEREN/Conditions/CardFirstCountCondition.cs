/*
 * Takes a window of cards from the start of a location, drops those that fail the filter, and
 * compares how many remain against the filter count. Check trims the list to Count.Value, with a
 * minimum of 1, before filtering, so only cards inside that window can count. GetDescription
 * writes "the first" followed by the number when it exceeds one. On the battlefield it picks
 * "creature", "support" or "card" from the card-type filter, then appends the controller, the
 * location and the subject from DescriptionGenerator.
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
	[ConditionResolver(ConditionType.CardFirstCount)]
	public class CardFirstCountCondition : ConditionBase 
	{
		public override bool Check (AbilityEventData pAbilityEventData, ConditionData pConditionData)
		{
			FilterData pFilterData = pConditionData.Filter;
			if (null == pFilterData || null == pFilterData.Count) 
			{
				return true;
			}

			// Max with 1 keeps a window of at least one card even when the count value is zero or
			// negative.
			int nMax = Mathf.Max (1, pFilterData.Count.Value);

			List<Card> lCards = AbilityUtils.GetCardsFromLocation (pAbilityEventData, pConditionData.Filter, GameController);
			// Example: 7 cards with count 3 gives RemoveRange(3, 4), which keeps indices 0 to 2.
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
					// Stepping index back after RemoveAt makes the loop revisit the slot that the
					// next card shifted into.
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


			// Example: a window of 3 with one failing card leaves 2, and Count.Check compares
			// those 2 using its own comparison type.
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
			sb.Append ("the first ");

			// A count of 1 or less omits the number, giving "the first card".
			if (filterData.Count.Value > 1) 
			{
				sb.Append (string.Format ("{0}", filterData.Count.Value));
			}

			if (LocationType.Battlefield == filterData.LocationType) 
			{
				// A filter naming both Creature and Support falls back to "card"; naming just one
				// of them uses that word.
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
					// With no controller wording, a count above one selects "there are"; otherwise
					// "there is".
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



			// The count chooses the verb handed to GetSubject: plural " are" when above one, else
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
