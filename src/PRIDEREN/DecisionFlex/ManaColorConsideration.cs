/*
 * Scores a gem swap as the number of gems of the inspector-chosen _color in its outcome times
 * _value; e.g. 4 gems with _value 0.5 score 2.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using PRIDEREN.Data;

namespace PRIDEREN.DecisionFlex
{
	public class ManaColorConsideration : GemSwapConsideration
    {
		[SerializeField]
		private ManaColor _color;

		[SerializeField]
		private float _value = 1f;

		protected override float MakeConsideration (PlayerController player, PlayerController opponent, BoardController board, GemSwapOutcome gemSwapOutcome)
		{
			return gemSwapOutcome.GetGemsCountForColor(_color) * _value;
		}
    }
}
