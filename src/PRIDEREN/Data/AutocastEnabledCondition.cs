/*
 * Tests whether auto-cast is enabled, either on the source card or on every card the filter
 * gathers from a location; SourceType chooses the mode. A filter must be present in either mode,
 * or the result is false. GetDescription supplies no text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Model;
using PRIDEREN.Controller;

namespace PRIDEREN.Data
{
	[PRIDEREN.Conditions.ConditionResolver(ConditionType.AutoCastEnabled)]
    public class AutoCastEnabledCondition : ConditionBase
	{
		public override bool Check (AbilityEventData pAbilityEventData, ConditionData pConditionData)
		{
			if(null != pConditionData.Filter) {
				if(SourceType.This == pConditionData.SourceType) {
					// SourceType == this
					Card sourceCard = pAbilityEventData.SourceCard;
                    // A missing source card or a missing Castable gives false.
                    if(null != sourceCard && null != sourceCard.Castable) {
                        return sourceCard.Castable.AutoCastEnabled;
                    }
				} else {
					// SourceType == any
					List<Card> cards = AbilityUtils.GetCardsFromLocation(pAbilityEventData ,pConditionData.Filter, GameController);
                    // A null or empty card list gives false, so the "all enabled" case needs at
                    // least one card.
                    if (null != cards && 0 < cards.Count)
                    {
                        bool bResult = true;
                        foreach (Card card in cards)
                        {
                            // Any card without Castable, or with auto-cast off, sets the result to
                            // false, and later cards cannot set it back.
                            if(null == card.Castable || false == card.Castable.AutoCastEnabled) {
                                bResult = false;
                            }
                        }

                        return bResult;
                    }
				}
			}
			return false;
		}

		public override string GetDescription (CardData card, ConditionData conditionData)
		{
			// This condition contributes no description text.
			return string.Empty;
		}
	}
}
