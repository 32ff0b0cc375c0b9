using UnityEngine;

namespace RalvoTo.DecisionFlex
{
    /// <summary>
    /// Action that can be performed by an AI.
    /// </summary>
    public abstract class Action : MonoBehaviour, IAction
    {
        #region IAction Members

        /// <summary>
        /// Actions are components, so they are attached to GameObjects and set up in the inspector.
        /// </summary>
        public abstract void Perform(IContext context);

        #endregion IAction Members
    }
}
