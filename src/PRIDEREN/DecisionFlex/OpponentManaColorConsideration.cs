/*
 * Scores a gem swap by how many of its gems share the colors listed on the opponent's Mana
 * component, summed color by color and multiplied by _value.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using PRIDEREN.Data;

namespace PRIDEREN.DecisionFlex
{
	public class OpponentManaColorConsideration : GemSwapConsideration
    {
		[SerializeField]
		private float _value = 1f;

		protected override float MakeConsideration (PlayerController player, PlayerController opponent, BoardController board, GemSwapOutcome gemSwapOutcome)
		{
			List<ManaColor> list = opponent.GetComponent<Mana>().Colors;
			int count = 0;
			// A color listed twice is counted twice.
			for(int i = 0; i < list.Count; i++)
			{
				count += gemSwapOutcome.GetGemsCountForColor(list[i]);
			}
			return count * _value;
		}
    }
}
