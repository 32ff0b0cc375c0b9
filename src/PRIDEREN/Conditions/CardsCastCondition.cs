/*
 * Counts cards cast last turn by the source's controller, by its opponent, or by both, keeps those
 * that pass the filter, and compares that count. The control type decides whose
 * GetCardsCastLastTurn lists are gathered. The opponent is the controller that
 * GameController.GetNextPlayerController returns for the source player's id. GetDescription
 * phrases the result as who cast which cards last turn. The class registers under
 * CardsCastLastTurn.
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
	[ConditionResolver(ConditionType.CardsCastLastTurn)]
	public class CardsCastCondition : ConditionBase 
	{
		public override bool Check (AbilityEventData pAbilityEventData, ConditionData pConditionData)
		{
			FilterData pFilterData = pConditionData.Filter;
			// A missing filter or count means the condition holds without looking at any cast
			// history.
			if (null == pFilterData || null == pFilterData.Count) 
			{
				return true;
			}


            // The cards are gathered into a new list, so the removals below leave the controllers'
            // own lists untouched.
            List<Card> lListCardToCheck = new List<Card>();
            if (pFilterData.ControlType == ControlType.Control)
            {
                lListCardToCheck.AddRange(pAbilityEventData.SourceController.CardController.GetCardsCastLastTurn());
            }
            else if (pFilterData.ControlType == ControlType.DontControl)
            {
                PlayerController lOtherPlayerController = GameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                lListCardToCheck.AddRange(lOtherPlayerController.CardController.GetCardsCastLastTurn());
            }
            else
            {
                // Any control type other than Control or DontControl combines both players' cast
                // lists, source first.
                lListCardToCheck.AddRange(pAbilityEventData.SourceController.CardController.GetCardsCastLastTurn());
                PlayerController lOtherPlayerController = GameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                lListCardToCheck.AddRange(lOtherPlayerController.CardController.GetCardsCastLastTurn());
            }



			for (int index = 0; index < lListCardToCheck.Count; index++) 
			{
				Card card = lListCardToCheck [index];

                // Null entries are dropped and not counted. ExcludeSelf is not consulted in this
                // filter pass.
                if (card == null)
                {
                    lListCardToCheck.RemoveAt(index--);
                }
				else if (false == card.SatisfiesFilter (pFilterData.CardId)) 
				{
                    lListCardToCheck.RemoveAt(index--);
				} 
				else if (false == PRIDEREN.AbilityUtils.CheckCard (card, pFilterData, pAbilityEventData.SourceController, pAbilityEventData)) 
				{

                    // After each RemoveAt, index-- revisits the slot that the next card shifted
                    // into.
                    lListCardToCheck.RemoveAt(index--);
				}
			}


			// Example: 4 cards cast, one null and one failing CheckCard, leaves 2 for Count.Check.
			return pFilterData.Count.Check (lListCardToCheck.Count);
		}

		public override string GetDescription (CardData cardData, ConditionData conditionData)
		{
			FilterData filterData = conditionData.Filter;

			if (null == filterData.Count) {
				return string.Empty;
			}

			StringBuilder sb = new StringBuilder ();
			
			// The control type picks the subject of the sentence, matching which lists Check
			// gathers.
			switch (filterData.ControlType) {
			case ControlType.Control:
				sb.Append ("you casted");
				break;
			case ControlType.DontControl:
				sb.Append ("your opponent casted");
				break;
			default:
				sb.Append ("a player casted");
				break;
			}

			

			// An exact-zero Equal count inserts " no", as in "you casted no ...".
			if (null != filterData.Count && 0 == filterData.Count.Value && ComparisonType.Equal == filterData.Count.ComparisonType) {
				sb.Append (" no");
			}

			
			sb.AppendFormat (" {0}", DescriptionGenerator.GetSubject (filterData, "card", false));

			// DifferenceGreaterEqual adds a comparative tail against the other player.
			if (ComparisonType.DifferenceGreaterEqual == filterData.Count.ComparisonType) {
				switch (filterData.ControlType) {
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

			sb.Append (" last turn");



			return string.Format ("{0}", sb);
		}
	}
}
