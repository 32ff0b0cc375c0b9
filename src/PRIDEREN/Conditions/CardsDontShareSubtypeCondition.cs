/*
 * Holds while no creature subtype appears on a threshold number of creatures or more in the
 * location. The threshold is Count.Value, with a minimum of 1. Check takes the cards exactly as
 * GetCardsFromLocation returns them and tallies each subtype across creature cards; no further
 * filter pass is applied. It fails as soon as one tally reaches the threshold. GetDescription
 * phrases the rule as a deck not sharing that many subtypes.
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
	[ConditionResolver(ConditionType.CardsDontShareSameSubtype)]
	public class CardsDontShareSubtypeCondition : ConditionBase 
	{
		public override bool Check (AbilityEventData pAbilityEventData, ConditionData pConditionData)
		{
			FilterData pFilterData = pConditionData.Filter;
			if (null == pFilterData || null == pFilterData.Count) 
			{
				return true;
			}

			// The threshold is at least 1, so a threshold of 1 fails as soon as any creature has
			// any subtype.
			int nMax = Mathf.Max (1, pFilterData.Count.Value);

			List<Card> lCards = AbilityUtils.GetCardsFromLocation (pAbilityEventData, pConditionData.Filter, GameController);
			
			Dictionary<CardSubType, int> noSubtype = new Dictionary<CardSubType, int> ();

			for (int index = 0; index < lCards.Count; index++) 
			{
				Card card = lCards [index];

				if (card != null)
				{

					// Non-creature cards and cards without a subtype list add nothing to the
					// tallies.
					if (card.SubTypes != null && card.IsCreature)
					{
						for (int j = 0; j < card.SubTypes.Count; j++)
						{
							CardSubType subType = card.SubTypes [j];

							int iCount = 0;

							// TryGetValue leaves iCount at 0 for a new subtype, so the first
							// sighting stores 1.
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
					// Example: with a threshold of 2, two creatures that share one subtype push
					// its tally to 2, and Check returns false.
					if (pair.Value >= nMax)
						return false;
				}
			}


			// With no creatures, or with every tally below the threshold, the condition holds.
			return true;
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
					strTargetDeck = "uour Deck";
				}

				int maxSubType = pConditionData.Filter.Count.Value;
				string strMaxSubType = string.Empty;
				// A value of 1 or less uses the singular "subtype".
				if (maxSubType <= 1) {
					strMaxSubType = string.Format ("{0} subtype", maxSubType);
				} else {
					strMaxSubType = string.Format ("{0} subtypes", maxSubType);
				}

				return string.Format ("{0} does not share {1}", strTargetDeck, strMaxSubType);
			}

			return string.Empty;
		}
	}
}
