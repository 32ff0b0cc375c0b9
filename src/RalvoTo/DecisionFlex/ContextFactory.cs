using System.Collections.Generic;
using UnityEngine;

namespace RalvoTo.DecisionFlex
{
    /// <summary>
    /// Sits beside a DecisionTicker and gives it every context (every option) to score.
    /// </summary>
    public abstract class ContextFactory : MonoBehaviour
    {
        public abstract IList<IContext> AllContexts();
    }
}
