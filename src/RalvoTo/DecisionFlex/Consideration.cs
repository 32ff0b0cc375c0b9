using UnityEngine;

namespace RalvoTo.DecisionFlex
{
    /// <summary>
    /// Consideration: One part of the total score.
    /// </summary>
    public abstract class Consideration : MonoBehaviour
    {
        /// <summary>
        /// Consideration type.
        /// </summary>
        [SerializeField]
        private ConsiderationType _type;

        /// <summary>
        /// List of conditions that should be checked before performing
        /// the consideration.
        /// </summary>
        private Condition[] _conditions;

        /// <summary>
        /// To implement by derived classes. Used to get the consideration factor.
        /// </summary>
        /// <param name="context">Context of time of execution</param>
        /// <returns>The calculated factor</returns>
        protected abstract float MakeConsideration(IContext context);

        /// <summary>
        /// Consideration type.
        /// </summary>
        public ConsiderationType Type
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// Use the inspector to populate the conditions to check
        /// </summary>
        private void Awake()
        {
             // Takes every Condition on this same GameObject. Consider relies on this array, so it
             // must not run before Awake.
             _conditions = GetComponents<Condition>();
        }

        /// <summary>
        /// Calculate the score from this consideration
        /// </summary>
        /// <param name="context">Context of execution</param>
        /// <returns>Value between 0.0 and 1.0</returns>
        public float Consider(IContext context)
        {
            // An empty array goes straight to MakeConsideration.
            for (int i = 0; i < _conditions.Length; ++i)
            {
                if (!_conditions[i].Check(context))
                {
                    // The first failing condition decides the result. Later conditions are not
                    // checked.
                    return GetDefaultValue();
                }
            }

            return MakeConsideration(context);
        }

        /// <summary>
        /// Returns a default value if we are not able to apply the consideration
        /// (ei. Condition is not met, etc). Basically, we need to make sure the
        /// default value does not change the output value.
        /// </summary>
        /// <returns>The value of the consideration result</returns>
        protected float GetDefaultValue()
        {
            // Returns the identity for the combining step: 0.6 + 0 and 0.6 * 1 both stay 0.6.
            switch (_type)
            {
                case ConsiderationType.Additive:
                    return 0.0f;
                case ConsiderationType.Multiplicative:
                    return 1.0f;
                default:
                    // Any other type falls back to the additive identity.
                    return 0.0f;
            }
        }
    }
}
