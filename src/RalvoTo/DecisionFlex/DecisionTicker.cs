using System.Collections.Generic;
using UnityEngine;

namespace RalvoTo.DecisionFlex
{
    /// <summary>
    /// Makes one AI decision: each child GameObject holding actions is a possible decision, scored
    /// against every context of the ContextFactory beside this component by the considerations on
    /// that child and below it. The additive factors are summed and the multiplicative ones
    /// multiply that sum (or 1 when there are none). An ActionSelector beside this component picks
    /// the choice; without one the best score wins, the first on a tie. The chosen actions are
    /// performed with their context.
    /// </summary>
    public class DecisionTicker : MonoBehaviour
    {
        private ContextFactory _contextFactory;
        private ActionSelector _actionSelector;

        /// <summary>
        /// The last decision made; Invalid before the first and when there was nothing to choose.
        /// </summary>
        public ActionSelection Selection { get; private set; }

        protected virtual void Awake()
        {
            _contextFactory = GetComponent<ContextFactory>();
            _actionSelector = GetComponent<ActionSelector>();
        }

        public void MakeDecision()
        {
            List<ActionSelection> choices = new List<ActionSelection>();
            IList<IContext> contexts = _contextFactory != null ? _contextFactory.AllContexts() : null;

            if (contexts != null)
            {
                for (int c = 0; c < transform.childCount; ++c)
                {
                    GameObject actionObject = transform.GetChild(c).gameObject;
                    if (!actionObject.activeInHierarchy)
                    {
                        continue;
                    }

                    Action[] actions = actionObject.GetComponents<Action>();
                    if (actions.Length == 0)
                    {
                        continue;
                    }

                    Consideration[] considerations = actionObject.GetComponentsInChildren<Consideration>();
                    for (int i = 0; i < contexts.Count; ++i)
                    {
                        choices.Add(new ActionSelection(Score(considerations, contexts[i]), actionObject, new List<IAction>(actions), contexts[i]));
                    }
                }
            }

            Selection = _actionSelector != null ? _actionSelector.Select(choices) : SelectBest(choices);

            if (Selection.IsValid)
            {
                for (int i = 0; i < Selection.Actions.Count; ++i)
                {
                    Selection.Actions[i].Perform(Selection.Context);
                }
            }
        }

        private static float Score(Consideration[] considerations, IContext context)
        {
            bool hasAdditive = false;
            float sum = 0.0f;
            float product = 1.0f;

            for (int i = 0; i < considerations.Length; ++i)
            {
                float factor = considerations[i].Consider(context);
                if (considerations[i].Type == ConsiderationType.Multiplicative)
                {
                    product *= factor;
                }
                else
                {
                    hasAdditive = true;
                    sum += factor;
                }
            }

            return (hasAdditive ? sum : 1.0f) * product;
        }

        private static ActionSelection SelectBest(List<ActionSelection> choices)
        {
            ActionSelection best = ActionSelection.Invalid;
            for (int i = 0; i < choices.Count; ++i)
            {
                if (!best.IsValid || choices[i].IsBetterThan(best.Score))
                {
                    best = choices[i];
                }
            }
            return best;
        }
    }
}
