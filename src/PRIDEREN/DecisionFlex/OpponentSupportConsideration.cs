/*
 * Scores a gem swap by counting matched gems whose board cell holds a Support controlled by the
 * opponent, multiplied by _value. Gem positions come from the outcome and are read through
 * board.Board.GetGem, so the count reflects the supports on those cells.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Model;

namespace PRIDEREN.DecisionFlex
{
	public class OpponentSupportConsideration : GemSwapConsideration
    {
		[SerializeField]
		private float _value = 1f;

		protected override float MakeConsideration (PlayerController player, PlayerController opponent, BoardController board, GemSwapOutcome gemSwapOutcome)
		{
			int opponentSupportCount = 0;

			for (int r = 0; r < gemSwapOutcome.MatchResults.Count; r++)
			{
				for (int m = 0; m < gemSwapOutcome.MatchResults[r].Matches.Count; m++)
				{
					Match match = gemSwapOutcome.MatchResults[r].Matches[m];
					for (int g = 0; g < match.Gems.Count; g++)
					{
						Support supporter = board.Board.GetGem(match.Gems[g].X, match.Gems[g].Y).Support;
						// Gems without a support are skipped, and a position that appears in two
						// matches is counted once per match.
						if (null != supporter && supporter.Card.Controller == opponent)
						{
							opponentSupportCount++;
						}
					}
				}
			}

			return opponentSupportCount * _value;
		}
    }
}
