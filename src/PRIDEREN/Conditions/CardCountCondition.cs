/*
 * Counts the cards in a location that pass a filter and compares that count, optionally applies a
 * second filter to a capped subset, and renders the English phrase. Check fetches the cards and
 * prunes them with the base ApplyFilter before testing filterData.Count. Only when that test
 * passes and FilterDataExtra is set does it trim the list to the count value, filter again with
 * the extra filter, and test that count instead. GetDescription builds subject, count and location
 * text, using AppendFilterText once for each filter.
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
	[ConditionResolver(ConditionType.CardCount)]
	public class CardCountCondition : ConditionBase 
	{
		public override bool Check (AbilityEventData pAbilityEventData, ConditionData conditionData)
		{
			FilterData filterData = conditionData.Filter;

			FilterData filterDataExtra = conditionData.FilterDataExtra;

			// A missing filter or count means there is nothing to compare, so the condition holds
			// without a card lookup.
			if (null == filterData || null == filterData.Count) 
			{
				return true;
			}

			List<Card> cards = AbilityUtils.GetCardsFromLocation (pAbilityEventData, filterData, GameController);

			// ApplyFilter removes failing cards in place, so cards.Count is afterwards the number
			// that passed.
			ApplyFilter (cards, pAbilityEventData, filterData);

			bool bResult = filterData.Count.Check (cards.Count);

			if (bResult) 
			{
				if (null != filterDataExtra) 
				{
					// The cap comes from Count.GetValue with the event data. Example: 5 cards
					// passed and the value is 3, so RemoveRange(3, 2) keeps the first 3 for the
					// extra filter.
					int max = Mathf.Min (cards.Count, filterData.Count.GetValue(pAbilityEventData));
					if (cards.Count > max) 
					{
						cards.RemoveRange (max, cards.Count - max);
					}

					ApplyFilter (cards, pAbilityEventData, filterDataExtra);
	
					// The final result is the extra filter's count check alone; the first check
					// only decides whether it runs.
					bResult = filterDataExtra.Count.Check (cards.Count);
				}
			}

			return bResult;
		}

		public override string GetDescription (CardData cardData, ConditionData conditionData)
		{
			FilterData filterData = conditionData.Filter;
			FilterData filterDataExtra = conditionData.FilterDataExtra;

			if (null == filterData.Count) 
			{
				return string.Empty;
			}
			StringBuilder sb = new StringBuilder();

			switch (filterData.ControlType) 
			{
				case ControlType.Control:
					sb.Append ("you have");
					break;
				case ControlType.DontControl:
					sb.Append ("your opponent has");
					break;
				default:
					// A count above zero selects "there are"; otherwise "there is".
					if (filterData.Count.Value > 0) {
						sb.Append ("there are");
					} else {
						sb.Append ("there is");
					}

					break;
			}
				

			AppendFilterText (sb, filterData);


			if (null != filterDataExtra) 
			{
				sb.Append (", and these are");
				// This passes filterDataExtra, so the second clause describes the
				// extra filter's text.
				AppendFilterText (sb, filterDataExtra);
			}

			// Only the primary filter's LocationType is described, and an unlisted location adds
			// nothing.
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


			return string.Format ("{0}", sb);
		}

		private void AppendFilterText(StringBuilder builder, FilterData filter)
		{
			// An exact-zero Equal count reads as " no" before the subject.
			if (null != filter.Count && 0 == filter.Count.Value && ComparisonType.Equal == filter.Count.ComparisonType) {
				builder.Append (" no");
			}

			builder.AppendFormat (" {0}", DescriptionGenerator.GetSubject (filter, "permanent", false));

		 	
			// For DifferenceGreaterEqual, a comparative tail names the other player according to
			// the control type.
			if (ComparisonType.DifferenceGreaterEqual == filter.Count.ComparisonType) 
			{
				switch (filter.ControlType) 
				{
					case ControlType.Control:
						builder.Append (" than your opponent");
						break;
					case ControlType.DontControl:
						builder.Append (" then you");
						break;
					default:
						break;
				}
			}
		}
	}
}
