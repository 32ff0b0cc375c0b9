/*
 * Base for gem-swap scores. It reads the player, the opponent, the board and the swap outcome from
 * the decision context. It then hands them to a typed overload that each subclass implements. All
 * four keys are read without a presence check.
 */
using RalvoTo.DecisionFlex;
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Model;

namespace PRIDEREN.DecisionFlex
{
	public abstract class GemSwapConsideration : Consideration
    {
		protected override float MakeConsideration(IContext context)
		{
			PlayerController player = context.GetContext<PlayerController>("Player");
			PlayerController opponent = context.GetContext<PlayerController>("Opponent");
            GemSwapOutcome gemSwapOutcome = context.GetContext<GemSwapOutcome>("GemSwapOutcome");
			BoardController board = context.GetContext<BoardController>("Board");
			return MakeConsideration(player, 
									opponent,
									board,
									gemSwapOutcome);
		}

		protected abstract float MakeConsideration(PlayerController player, PlayerController opponent, BoardController board, GemSwapOutcome gemSwapOutcome);
	}
}
