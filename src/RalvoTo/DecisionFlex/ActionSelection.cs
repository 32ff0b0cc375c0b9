using System.Collections.Generic;
using UnityEngine;

namespace RalvoTo.DecisionFlex
{
	/// <summary>
	/// Possible action selection
	/// </summary>
	public struct ActionSelection
	{
		/// <summary>
		/// A selection that denotes that no action can be performed
		/// </summary>
		public static readonly ActionSelection Invalid = default(ActionSelection);
		
		public float Score;
		public GameObject ActionObject;
		public IList<IAction> Actions;
		public IContext Context;

		public ActionSelection(float score, GameObject actionObject, IList<IAction> actions, IContext context)
			: this()
		{
			Score = score;
			ActionObject = actionObject;
			Actions = actions;
			Context = context;
		}

		/// <summary>
		/// Whether or not the selection is valid (evaluates to true if it has actions)
		/// </summary>
		public bool IsValid { get { return Actions != null; } }

		public bool IsBetterThan(float otherScore)
		{
			// Strict comparison, so an equal score is not better.
			return Score > otherScore;
		}

		public override string ToString()
		{
			return IsValid ? ActionObject.name : "NONE";
		}
	}
}
