/*
 * Scores a gem swap by its best single match result. A result's points sum, over its matches, the
 * gem count plus the player's match bonus for that gem type times m_fPlayerManaWeight plus the
 * opponent's bonus, floored at zero, times m_fOpponentManaWeight. The highest result total is then
 * multiplied by m_fMaxCountWeight.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Model;

namespace PRIDEREN.DecisionFlex
{
	public class MaxCountConsideration : GemSwapConsideration
	{
		[SerializeField]
		private float m_fMaxCountWeight = 1f;
		[SerializeField]
		private float m_fPlayerManaWeight = 1f;
		[SerializeField]
		private float m_fOpponentManaWeight = 1f;

		protected override float MakeConsideration 
		(
			PlayerController pPlayer,
			PlayerController pOpponent, 
			BoardController pBoard, 
			GemSwapOutcome pGemSwapOutcome
		)
		{
            MatchBonusPool pPlayerBonusPool = pPlayer.Player.Planeswalker.MatchBonusPool;
            MatchBonusPool pOpponentBonusPool = pOpponent.Player.Planeswalker.MatchBonusPool;

            //The max count will represent the highest match count in point gain.
			float fMax = float.MinValue;

            for (int iMatchResult = 0; iMatchResult < pGemSwapOutcome.MatchResults.Count; iMatchResult++) {
                
                float fMatchResultPoints = 0f;

                for (int iMatch = 0; iMatch < pGemSwapOutcome.MatchResults[iMatchResult].Matches.Count; iMatch++) {

                    int iGemCount = pGemSwapOutcome.MatchResults[iMatchResult].Matches[iMatch].Gems.Count;
                    GemType eType = pGemSwapOutcome.MatchResults[iMatchResult].Matches[iMatch].Type;

                    int iPlayerBonus = pPlayerBonusPool.GetMatchBonus(eType);

                    // Only the opponent's bonus is clamped to zero, so a negative player bonus
                    // still lowers the total.
                    int iOpponentBonus = Mathf.Max(pOpponentBonusPool.GetMatchBonus(eType), 0);

                    // E.g. 4 gems, player bonus 2 and opponent bonus 1 with both weights 1 give 7
                    // points for that match.
                    fMatchResultPoints += 
                        (iGemCount) 
                        + (iPlayerBonus * m_fPlayerManaWeight) 
                        + (iOpponentBonus * m_fOpponentManaWeight);
                }

                //Is this match result better than the previous results; remember it as the max.
                if (fMatchResultPoints > fMax) {
                    fMax = fMatchResultPoints;
                }
            }

			return fMax * m_fMaxCountWeight;

		}
    }
}
