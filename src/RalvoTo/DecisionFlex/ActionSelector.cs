using System.Collections.Generic;
using UnityEngine;

namespace RalvoTo.DecisionFlex
{
	/// <summary>
	/// Describes the selection process for which action to use 
	/// (e.g. USE highest value, highest score weighted by grade etc.)
	/// </summary>
	public abstract class ActionSelector : MonoBehaviour
	{
		/// <summary>
		/// Select an action from the list of possible ones.
		/// </summary>
		/// <param name="choices">List of possible choices</param>
		/// <returns>Selected action</returns>
		public abstract ActionSelection Select(IList<ActionSelection> choices);
		
		/// <summary>
		/// IsEnabled is the first member, so it is the default value.
		/// </summary>
		public enum Logging
		{
			IsEnabled,
			IsDisabled
		}
	}
}
