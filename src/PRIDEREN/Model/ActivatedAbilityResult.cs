/*
 * Pairs a board Point with an ActivatedAbility; both are set once in the constructor and cannot be
 * reassigned afterwards.
 */
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Model
{
	public class ActivatedAbilityResult
	{
		public ActivatedAbilityResult(Point pPosition, ActivatedAbility pActivatedAbility)
		{
			this.Position = pPosition;
			this.ActivatedAbility = pActivatedAbility;
		}

		public Point Position { get; private set; }

		public ActivatedAbility ActivatedAbility { get; private set; }
	}
}
