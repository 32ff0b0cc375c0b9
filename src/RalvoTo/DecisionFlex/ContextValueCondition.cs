using UnityEngine;

namespace RalvoTo.DecisionFlex
{
    /// <summary>
    /// Check the existence and value of a context, used for bool
    /// type of context.
    /// </summary>
    public class ContextValueCondition : Condition
    {
        [SerializeField]
        private string _contextName;

        protected override bool MakeCheck(IContext context)
        {
            // The result is the bool stored under this name, which is set in the inspector.
            return context.GetContext<bool>(_contextName);
        }
    }
}
