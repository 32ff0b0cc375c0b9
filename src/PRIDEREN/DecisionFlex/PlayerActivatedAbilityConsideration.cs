/*
 * Scores a gem swap by counting matched gems whose board cell holds an ActivatedAbility controlled
 * by the player, multiplied by _value. Gem positions come from the outcome and are looked up on
 * the board.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Model;

namespace PRIDEREN.DecisionFlex
{
	public class PlayerActivatedAbilityConsideration : GemSwapConsideration
    {
		[SerializeField]
		private float _value = 1f;

		protected override float MakeConsideration (PlayerController player, PlayerController opponent, BoardController board, GemSwapOutcome gemSwapOutcome)
		{
			int relevantAbilities = 0;

			for (int r = 0; r < gemSwapOutcome.MatchResults.Count; r++)
			{
				for (int m = 0; m < gemSwapOutcome.MatchResults[r].Matches.Count; m++)
				{
					Match match = gemSwapOutcome.MatchResults[r].Matches[m];
					for (int g = 0; g < match.Gems.Count; g++)
					{
						ActivatedAbility ability = board.Board.GetGem(match.Gems[g].X, match.Gems[g].Y).ActivatedAbility;
						// Cells without an ability are skipped, and a position that appears in two
						// matches is counted once per match.
						if (null != ability && ability.Ability.Controller == player)
						{
							relevantAbilities++;
						}
					}
				}
			}

			return relevantAbilities * _value;
		}
    }
}
