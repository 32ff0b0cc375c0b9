/*
 * Scores a gem swap by the supports on its matched gems. Player-controlled supports count with
 * m_fPlayerWeight, opponent-controlled ones with m_fOpponentWeight, and the weighted sum is scaled
 * by m_fTotalWeight. Supports controlled by neither player add nothing.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Model;

namespace PRIDEREN.DecisionFlex
{
	public class SupportConsideration : GemSwapConsideration
	{
		[SerializeField]
		float m_fTotalWeight = 1f;
		[SerializeField]
		float m_fPlayerWeight = 1f;
		[SerializeField]
		float m_fOpponentWeight = 1f;

		protected override float MakeConsideration 
		(
			PlayerController pPlayer,
			PlayerController pOpponent, 
			BoardController pBoard, 
			GemSwapOutcome pGemSwapOutcome
		)
		{
			int iAlliedSupportCount = 0;
			int iOpponentSupportCount = 0;

			for (int iMatchResult = 0; iMatchResult < pGemSwapOutcome.MatchResults.Count; ++iMatchResult) {
				for (int j = 0; j < pGemSwapOutcome.MatchResults[iMatchResult].Matches.Count; ++j) {

					Match pMatch = pGemSwapOutcome.MatchResults[iMatchResult].Matches[j];
					for (int iGemForSupport = 0; iGemForSupport < pMatch.Gems.Count; iGemForSupport++) 
					{
						Support pSupporter = pBoard.Board.GetGem(pMatch.Gems[iGemForSupport].X,
																pMatch.Gems[iGemForSupport].Y).Support;
						// With the default positive weights, opponent supports raise the score too
						// unless m_fOpponentWeight is set negative.
						if (null != pSupporter 
							&& pSupporter.Card.Controller == pPlayer)
						{
							iAlliedSupportCount++;
						}
						else if (null != pSupporter
							&& pSupporter.Card.Controller == pOpponent)
						{
							iOpponentSupportCount++;
						}
					}
				}
			}

			float fAlliedSupportPoints = iAlliedSupportCount * m_fPlayerWeight;
			float fOpponentSupportPoints = iOpponentSupportCount * m_fOpponentWeight;

			// E.g. 2 allied and 1 opponent support with player weight 1, opponent weight 0.5 and
			// total weight 2 give (2 + 0.5) * 2 = 5.
			return (fAlliedSupportPoints + fOpponentSupportPoints) * m_fTotalWeight;
		}
    }
}
