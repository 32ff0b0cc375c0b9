/*
 * Holds when at least one creature subtype appears on a threshold number of creatures or more in
 * the location. The threshold is Count.Value, with a minimum of 1. Check takes the cards as
 * GetCardsFromLocation returns them and tallies each subtype across creature cards. It succeeds on
 * the first tally that reaches the threshold. GetDescription phrases the rule as a deck sharing
 * that many subtypes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Abilities;

namespace PRIDEREN.Conditions
{
	[ConditionResolver(ConditionType.CardsShareSameSubtype)]
	public class CardsShareSubtypeCondition : ConditionBase 
	{
		public override bool Check (AbilityEventData pAbilityEventData, ConditionData pConditionData)
		{
			FilterData pFilterData = pConditionData.Filter;
			if (null == pFilterData || null == pFilterData.Count) 
			{
				return true;
			}

			// The threshold is at least 1, so a threshold of 1 passes whenever any creature has a
			// subtype.
			int nMax = Mathf.Max (1, pFilterData.Count.Value);

			List<Card> lCards = AbilityUtils.GetCardsFromLocation (pAbilityEventData, pConditionData.Filter, GameController);
			
			Dictionary<CardSubType, int> noSubtype = new Dictionary<CardSubType, int> ();

			for (int index = 0; index < lCards.Count; index++) 
			{
				Card card = lCards [index];

				if (card != null)
				{

					// Only creature cards with a subtype list contribute to the tallies.
					if (card.SubTypes != null && card.IsCreature)
					{
						for (int j = 0; j < card.SubTypes.Count; j++)
						{
							CardSubType subType = card.SubTypes [j];

							int iCount = 0;

							// A new subtype starts from iCount 0, so its first occurrence stores
							// 1.
							if (noSubtype.TryGetValue (subType, out iCount))
							{
								noSubtype [subType] = iCount + 1;
							}
							else
							{
								noSubtype.Add (subType, iCount + 1);
							}
						}
					}
				}
			}

			if (noSubtype.Count > 0)
			{
				foreach (KeyValuePair<CardSubType, int> pair in noSubtype) 
				{
					// Example: with a threshold of 3, three creatures that share a subtype reach a
					// tally of 3, and Check returns true.
					if (pair.Value >= nMax)
						return true;
				}
			}


			// With no creatures, or with every tally below the threshold, the condition fails.
			return false;
		}

		public override string GetDescription (CardData pCard, ConditionData pConditionData)
		{
			

			if (null != pConditionData && null != pConditionData.Filter && null != pConditionData.Filter.Count) 
			{
				bool bDontControl = ControlType.DontControl == pConditionData.Filter.ControlType;

				string strTargetDeck = string.Empty;
				if (bDontControl) {
					strTargetDeck = "opponent's Deck";
				} else {
					strTargetDeck = "your Deck";
				}

				int minSubtype = pConditionData.Filter.Count.Value;
				string strMinSubtype = string.Empty;
				// A value of 1 or less takes the singular "subtype".
				if (minSubtype <= 1) {
					strMinSubtype = string.Format ("{0} subtype", minSubtype);
				} else {
					strMinSubtype = string.Format ("{0} subtypes", minSubtype);
				}

				return string.Format ("{0} share {1}", strTargetDeck, strMinSubtype);
			}

			return string.Empty;
		}
	}
}
