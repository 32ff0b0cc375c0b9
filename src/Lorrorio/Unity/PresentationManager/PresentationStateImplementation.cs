namespace Lorrorio.Unity.PresentationManager
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Flow;
    using UnityEngine;

    /// Represents a script attached to PresentationState
    /// Provides interface to Presentation framework.\n
    /// Can be inheritated to resolve PresentationStep
    public abstract class PresentationStateImplementation : MonoBehaviour
    {
        [SerializeField]
        private bool _stateTakesFocus;

        private Presentation _presentation;

        /// Resolves PresentationStep delegate
        public IEnumerator<FlowExecutionStatus> Get(PresentationStep step)
        {
            switch (step)
            {
                case PresentationStep.Cache: return Cache();
                case PresentationStep.Preload: return Preload();
                case PresentationStep.Resolve: return Resolve();
                case PresentationStep.CheckTransition: return CheckTransition();
                case PresentationStep.GainFocus: return GainFocus();
                case PresentationStep.LoseFocus: return LoseFocus();
                case PresentationStep.Exit: return Exit();

                default: return null;
            }
        }

        /// Presentation property
        public Presentation Presentation
        {
            get
            {
                if (_presentation == null)
                {
                    // Expects a PresentationHostComponent on the same GameObject; the result is
                    // cached after the first lookup.
                    var parentObject = GetComponent<PresentationHostComponent>();
                    _presentation = parentObject.Presentation;
                }

                return _presentation;
            }
        }

        /// The presentation's state names mapped to their guids, as the states' paths name them
        public IDictionary<string, string> StatesGuid { get { return Presentation.StatesGuid; } }

        /// Specifies whether a state implementation takes focus
        /// \see Lorrorio.Unity.PresentationManager.PresentationState.GainFocus()
        /// \see Lorrorio.Unity.PresentationManager.PresentationState.LoseFocus()
        public bool StateTakesFocus { get { return _stateTakesFocus; } }

        /// Indicates whether PresentationState implements PresentationStep
        public bool Has(PresentationStep step)
        {
            // Resolves the public method named after the step, so every PresentationStep value
            // needs a matching public method here.
            var method = GetType().GetMethod(step.ToString());
            // A step counts as implemented only when the subclass overrides its method.
            return method.DeclaringType != typeof(PresentationStateImplementation);
        }

        /// Define Cache step logics
        public virtual IEnumerator<FlowExecutionStatus> Cache()
        {
            // The default yields nothing, so a wrapped step ends at once.
            yield break;
        }

        /// Define Preload step logics
        public virtual IEnumerator<FlowExecutionStatus> Preload()
        {
            yield break;
        }

        /// Define Resolve step logics
        public virtual IEnumerator<FlowExecutionStatus> Resolve()
        {
            yield break;
        }

        /// Define GainFocus step logics
        public virtual IEnumerator<FlowExecutionStatus> GainFocus()
        {
            yield break;
        }

        /// Define LoseFocus step logics
        public virtual IEnumerator<FlowExecutionStatus> LoseFocus()
        {
            yield break;
        }

        /// Define CheckTransition step logics
        public virtual IEnumerator<FlowExecutionStatus> CheckTransition()
        {
            yield break;
        }

        /// Define Exit step logics
        public virtual IEnumerator<FlowExecutionStatus> Exit()
        {
            yield break;
        }

        private static IEnumerator<FlowExecutionStatus> ProfileStep(Func<IEnumerator<FlowExecutionStatus>> flowStep, string profilerSample)
        {
            // The loop yields Current before the first MoveNext, so the first value it gives is
            // whatever Current holds before the step starts.
            var stepEnumerator = flowStep();

            do
            {
                yield return stepEnumerator.Current;
            }
            while (stepEnumerator.MoveNext());
        }
    }
}
