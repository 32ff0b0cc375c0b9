using UnityEngine;

namespace RalvoTo.DecisionFlex
{
	/// <summary>
	/// Abstract condition class.
	/// </summary>
	public abstract class Condition : MonoBehaviour
	{
        /// <summary>
        /// To implement by derived classes. Used to make the check.
        /// </summary>
        /// <returns>Whether or not the action passed the condition check.</returns>
	    protected abstract bool MakeCheck(IContext context);

        /// <summary>
        /// Check the condition. To be used by clients.
        /// </summary>
        /// <returns>Whether or not the action passed the condition check.</returns>
	    public bool Check(IContext context)
	    {
	        // The only public entry point. Subclasses change the check only through MakeCheck.
	        return MakeCheck(context);
	    }
	}
}
