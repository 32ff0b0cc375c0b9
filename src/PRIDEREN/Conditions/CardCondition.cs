/*
 * Decides whether a card sits at a given stack position, or whether the leading cards of a
 * location all pass a filter, and renders the matching English phrase. Check picks its mode from
 * SourceType. For This, it reads the trigger card's sibling index under its transform parent.
 * Otherwise it fetches cards with AbilityUtils.GetCardsFromLocation, reverses them for Last, and
 * requires every card in the first Count entries to pass. GetDescription follows the same split
 * and registers under ConditionType.Card, so ConditionRunner can find it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Abilities;
using Opencoding.Console;

namespace PRIDEREN.Conditions
{
	[ConditionResolver(ConditionType.Card)]
	public class CardCondition : ConditionBase 
	{
		public override bool Check (AbilityEventData pAbilityEventData, ConditionData conditionData)
		{
			FilterData filterData = conditionData.Filter;

			bool bResult = false;

			if (conditionData.SourceType == SourceType.This) 
			{
				Card card = null;

				// Only TriggerCard supplies a card; any other target type leaves card null, and
				// the check stays false.
				switch (conditionData.TargetType) 
				{
					case TargetType.TriggerCard:
						card = pAbilityEventData.TriggerCard;
						break;
					default:
						break;
				}

				if (null != card)
				{
				

					StackPosition position = conditionData.Position;
					// Position comes from the Unity transform hierarchy. For example, under a
					// parent with 4 children, index 0 is First and index 3 is Last.
					int siblingIndex = card.transform.GetSiblingIndex ();

					// A position other than First or Last leaves bResult false.
					if (position == StackPosition.First)
					{
						if(siblingIndex == 0)
						{
							bResult = true;
						}
					} 
					else if (position == StackPosition.Last) 
					{
						if (siblingIndex == card.transform.parent.childCount - 1)
						{
							bResult = true;
							

						}
					} 
				}
			} 
			else 
			{
				// With no filter or no count there is nothing to test, so the condition holds.
				if (null == filterData || null == filterData.Count) 
				{
					bResult = true;
				} 
				else 
				{
					List<Card> cards = AbilityUtils.GetCardsFromLocation(pAbilityEventData ,filterData, GameController);


					StackPosition position = conditionData.Position;

					if (position == StackPosition.Last) 
					{
						// After reversing, the loop below starts from the list's end, so Last
						// tests the trailing cards.
						cards.Reverse();
					}

					

					// Only the first Count cards are tested, or fewer if the location holds fewer;
					// the count's comparison type is not consulted. Example: Count 3 with 5 cards
					// tests indices 0 to 2. With no cards, or Count 0, the loop never runs and the
					// result stays true.
					int max = Mathf.Min (filterData.Count.Value, cards.Count);
					bResult = true;



					for (int index = 0; index < max; index++) 
					{
						bool bSatisfied = true;

						// Each card must pass three tests in order: it is not the source card when
						// ExcludeSelf is set, it matches CardId, and it passes
						// AbilityUtils.CheckCard for the source controller.
						if (filterData.ExcludeSelf && pAbilityEventData.SourceCard == cards[index]) 
						{
							bSatisfied = false;

						} 
						else if (false == cards[index].SatisfiesFilter (filterData.CardId)) 
						{
							bSatisfied = false;

						} 
						else if (false == PRIDEREN.AbilityUtils.CheckCard (cards [index] ,filterData, pAbilityEventData.SourceController, pAbilityEventData))
						{

							bSatisfied = false;
						}

						// One failing card makes the whole condition false and ends the scan.
						if (false == bSatisfied) 
						{

							bResult = false;
							break;
						}
					}
				}
			}

			return bResult;
		}

		public override string GetDescription (CardData cardData, ConditionData conditionData)
		{
			FilterData filterData = conditionData.Filter;

			if (null == filterData.Count) 
			{
				return string.Empty;
			}

			StringBuilder sb = new StringBuilder();

			

			if (conditionData.SourceType == SourceType.This) 
			{
				switch (conditionData.TargetType) 
				{
					case TargetType.TriggerCard:
						sb.Append ("it");
						break;
					default:
						sb.Append ("unknown(").Append (conditionData.TargetType).Append (")");
						break;
				}
				// The Position enum name is written as is, giving for example "it is the Last
				// card".
				sb.Append (string.Format (" is the {0} card", conditionData.Position));
	
			} 
			else 
			{
				// Example: Position Last with Count 2 yields "the Last 2 ", and the controller
				// wording follows.
				sb.Append (string.Format ("the {0} {1} ", conditionData.Position, conditionData.Filter.Count.Value));
				
				switch (filterData.ControlType) 
				{
					case ControlType.Control:
						sb.Append ("your's");
						break;
					case ControlType.DontControl:
						sb.Append ("opponent's");
						break;
					default:
						// A count above zero selects "there are"; zero or below selects "there
						// is".
						if (null != filterData.Count && 0 < filterData.Count.Value) {
							sb.Append ("there are");
						} else {
							sb.Append ("there is");
						}
						break;
				}
			
				// An exact-zero Equal count inserts " no" before the subject.
				if (null != filterData.Count && 0 == filterData.Count.Value && ComparisonType.Equal == filterData.Count.ComparisonType) {
					sb.Append (" no");
				}
			
				sb.AppendFormat ("{0}", DescriptionGenerator.GetSubject (filterData, "permanent", true));
				
	
				// DifferenceGreaterEqual compares one side against the other, so a comparative
				// tail is added for each control type.
				if (ComparisonType.DifferenceGreaterEqual == filterData.Count.ComparisonType) 
				{
					switch (filterData.ControlType) 
					{
						case ControlType.Control:
							sb.Append (" than your opponent");
							break;
						case ControlType.DontControl:
							sb.Append (" then you");
							break;
						default:
							break;
					}
				}
			}



			return string.Format ("{0}", sb);
		}
	}
}
