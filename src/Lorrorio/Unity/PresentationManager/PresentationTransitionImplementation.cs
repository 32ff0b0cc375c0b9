namespace Lorrorio.Unity.PresentationManager
{
    using System.Collections;
    using System.Collections.Generic;
    using Flow;
    using UnityEngine;

    /// Represents a base implementation of transition. Can be attached by PresentationTransition component
    public abstract class PresentationTransitionImplementation : MonoBehaviour
    {
        private Presentation _presentation;

        /// Invoked by PresentationTransition step name.\n
        /// Only executes a step which a child implemented by overriding
        public IEnumerator<FlowExecutionStatus> Get(PresentationTransitionStep step)
        {
            switch (step)
            {
                case PresentationTransitionStep.Init: return Init();
                case PresentationTransitionStep.StateResolved: return StateResolved();
                case PresentationTransitionStep.Done: return Done();

                default: return null;
            }
        }

        /// Probably your insterested in
        public Presentation Presentation
        {
            get
            {
                if (_presentation == null)
                {
                    var parentObject = GetComponent<PresentationHostComponent>();
                    _presentation = parentObject.Presentation;
                }

                return _presentation;
            }
        }

        /// Defines is transition implementation inherites PresentationTransitionImplementation
        /// with overriding PresentationTransitionStep method
        public bool Has(PresentationTransitionStep step)
        {
            // Same override test as the state implementation: a step counts only when a subclass
            // redeclares its method.
            var method = GetType().GetMethod(step.ToString());
            return method.DeclaringType != typeof(PresentationTransitionImplementation);
        }

        /// Do some sutff during Init step
        /// Returns ready status once. The framework calls next
        /// transition step after execution   
        public virtual IEnumerator<FlowExecutionStatus> Init()
        {
            // The status object is reused for every yield, so callers must read it before
            // advancing.
            var status = new FlowExecutionStatus();

            //skip as soon as possible
            while (true)
            {
                yield return status.SetReady();
                yield return status.SetBreak();
            }
        }

        /// Do some sutff during StateResolved step
        /// Returns ready status once. The framework calls next
        /// transition step after execution
        public virtual IEnumerator<FlowExecutionStatus> StateResolved()
        {
            var status = new FlowExecutionStatus();

            //skip as soon as possible
            while (true)
            {
                yield return status.SetReady();
                yield return status.SetBreak();
            }
        }

        /// Do some sutff during Done step
        /// Returns ready status once. The framework calls next
        /// transition step after execution
        public virtual IEnumerator<FlowExecutionStatus> Done()
        {
            var status = new FlowExecutionStatus();

            //skip as soon as possible
            while (true)
            {
                yield return status.SetReady();
                yield return status.SetBreak();
            }
        }
    }
}
