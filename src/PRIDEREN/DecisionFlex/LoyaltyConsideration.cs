/*
 * Rewards gem swaps that match Planeswalker gems, weighted by where the player's most expensive
 * ability sits relative to the loyalty already accumulated. GetMostExpensiveAbility picks the
 * costliest first entry among the player's ability groups. MakeConsideration then gives that
 * weighted score to any swap with a Planeswalker match, and 0 to every other swap or when there
 * are no abilities.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using PRIDEREN.Data;

namespace PRIDEREN.DecisionFlex
{
	public class LoyaltyConsideration : GemSwapConsideration
	{
		[SerializeField]
		private float m_fLoyaltyWeight = 1f;

		protected override float MakeConsideration 
		(
			PlayerController pPlayer,
			PlayerController pOpponent, 
			BoardController pBoard, 
			GemSwapOutcome pGemSwapOutcome
		)
		{
			var lPlayerAbilties = pPlayer.PlaneswalkerAbilityController.GetAbilities();
			PlaneswalkerAbilityData pMostExpensiveAbility = GetMostExpensiveAbility(lPlayerAbilties);
			if (null != pMostExpensiveAbility)
			{
				var fLoyaltyAccumulated = pPlayer.PlaneswalkerAbilityController.PlaneswalkerAbilityPool.Accumulated;
				// InverseLerp(accumulated, pool max, cost) places the cost between the accumulated
				// loyalty and the pool maximum, clamped to 0..1; e.g. accumulated 2, max 10, cost
				// 6 gives 0.5.
				var fPositionOfAbility = Mathf.InverseLerp(fLoyaltyAccumulated
															, Constants.kPlaneswalkerAbilityPoolMax
															, pMostExpensiveAbility.Cost);

				for (int i = 0; i < pGemSwapOutcome.MatchResults.Count; ++i)
				{
					for (int j = 0; j < pGemSwapOutcome.MatchResults[i].Matches.Count; ++j)
					{
						var eMatchType = pGemSwapOutcome.MatchResults[i].Matches[j].Type;
						// Returns on the first Planeswalker match, so several such matches score
						// the same as one.
						if (eMatchType == GemType.Planeswalker)
						{
							return fPositionOfAbility * m_fLoyaltyWeight;
						}
					}
				}
			}

			return 0f;
		}

		PlaneswalkerAbilityData GetMostExpensiveAbility(List<List<PlaneswalkerAbilityData>> lAbilities)
		{
			var iMaxCost = int.MinValue;
			PlaneswalkerAbilityData pAbilityData = null;
			if(null != lAbilities)
			{
				for (var i = 0; i < lAbilities.Count; ++i)
				{
					// Only the first entry of each inner list is compared, and on equal costs the
					// earlier group is kept.
					var iCost = lAbilities[i][0].Cost;
					if(iCost > iMaxCost)
					{
						iMaxCost = iCost;
						pAbilityData = lAbilities[i][0];
					}
				}
			}
			return pAbilityData;
		}

	}
}
