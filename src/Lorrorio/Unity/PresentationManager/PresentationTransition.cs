/*
 * Holds one transition between two absolute targets, From and To, with a guid, a name and one
 * PresentationFlow for each of the Init, StateResolved and Done steps. Init resolves each step to
 * an enumerator by the same rule as states: a flow with a start node wins, then a
 * PresentationTransitionImplementation component found by the transition's name that overrides the
 * step, then the flow's own enumerator. ExecuteInit resets all three enumerators before running
 * the Init step, and ExecuteDone runs Done. No method in this class runs the StateResolved
 * enumerator; it is only built and reset here.
 */
namespace Lorrorio.Unity.PresentationManager
{
    using System.Collections;
    using System.Linq;
    using Core;
    using UnityEngine;
    using Flow;

    /// Transition component
    [System.Serializable]
    public sealed class PresentationTransition : Base
    {
        /// <summary>
        /// Serialized together with _to; the methods in this class do not read them beyond the From
        /// and To getters.
        /// </summary>
        [SerializeField]
        private AbsoluteTarget _from;
        [SerializeField]
        private AbsoluteTarget _to;
        /// <summary>
        /// Indexed by PresentationTransitionStep cast to int, with its Length member as the count.
        /// </summary>
        [SerializeField]
        private PresentationFlow[] _flows = new PresentationFlow[(int)PresentationTransitionStep.Length];
        /// <summary>
        /// Generated when an instance is created and exposed as Guid.
        /// </summary>
        [SerializeField]
        private string _guid = System.Guid.NewGuid().ToString();
        [SerializeField]
        private string _name;

        /// <summary>
        /// Assigned only by Init; ExecuteInit and ExecuteDone use them directly.
        /// </summary>
        private IFlowEnumerator _initStepEnumerator;
        private IFlowEnumerator _stateResolvedStepEnumerator;
        private IFlowEnumerator _doneEnumerator;

        /// Constructor
        /// Initialize the array of PresentationFlow
        public PresentationTransition(string name)
        {
            _name = name;

            // Fills every slot so InitStep, StateResolvedStep and DoneStep never return null on a
            // new instance.
            for (var i = 0; i < _flows.Length; ++i)
            {
                _flows[i] = new PresentationFlow();
            }
        }

        /// Unique identifier of instance. You can receive a reference of the instance \ref Presentation::Resolve using GUID
        public string Guid { get { return _guid; } }

        /// Name of instance
        public string Name { get { return _name; } }

        /// Init step of transition
        public PresentationFlow InitStep { get { return _flows[(int)PresentationTransitionStep.Init]; } }
        /// StateResolved step of transition
        public PresentationFlow StateResolvedStep { get { return _flows[(int)PresentationTransitionStep.StateResolved]; } }
        /// Done step of transition
        public PresentationFlow DoneStep { get { return _flows[(int)PresentationTransitionStep.Done]; } }

        /// AbsoluteTarget from
        public AbsoluteTarget From { get { return _from; } }
        /// AbsoluteTarget to
        public AbsoluteTarget To { get { return _to; } }

        /// Initialize the architecture of the instance. In particular, the instance of PresentationTransitionImplementation will be resolved
        public override void Init(IPresentationHost host)
        {
            // The base is initialized with the host before the flows and before any enumerator is
            // chosen.
            base.Init(host);

            for (var i = 0; i < _flows.Length; ++i)
            {
                _flows[i].Init(host);
            }

            IFlowEnumerator enumerator = null;
            // GetComponent(_name) is called once per step; a result that is not a
            // PresentationTransitionImplementation sends the step to its flow.
            if (InitStep.StartNode != null || !TryGetFlowEnumerator(GetComponent(_name) as PresentationTransitionImplementation, PresentationTransitionStep.Init, out enumerator))
            {
                // Flow-based enumerator names are name-step, e.g. a transition named "Fade" gives
                // "Fade-Init".
                _initStepEnumerator = InitStep.CreateFlowEnumerator(string.Format("{0}-{1}", _name, PresentationTransitionStep.Init));
            }
            else
            {
                _initStepEnumerator = enumerator;
            }

            if (StateResolvedStep.StartNode != null || !TryGetFlowEnumerator(GetComponent(_name) as PresentationTransitionImplementation, PresentationTransitionStep.StateResolved, out enumerator))
            {
                _stateResolvedStepEnumerator = StateResolvedStep.CreateFlowEnumerator(string.Format("{0}-{1}", _name, PresentationTransitionStep.StateResolved));
            }
            else
            {
                _stateResolvedStepEnumerator = enumerator;
            }

            if (DoneStep.StartNode != null || !TryGetFlowEnumerator(GetComponent(_name) as PresentationTransitionImplementation, PresentationTransitionStep.Done, out enumerator))
            {
                _doneEnumerator = DoneStep.CreateFlowEnumerator(string.Format("{0}-{1}", _name, PresentationTransitionStep.Done));
            }
            else
            {
                _doneEnumerator = enumerator;
            }
        }

        /// Executes init step of transition
        public IEnumerator ExecuteInit()
        {
            // All three enumerators are reset here, so each ExecuteInit replays the transition
            // from the start; ExecuteDone resets nothing itself.
            _initStepEnumerator.Reset();
            _stateResolvedStepEnumerator.Reset();
            _doneEnumerator.Reset();

            var task = CoreTask.Wrap(_initStepEnumerator);
            if (task.Prime())
            {
                // Started only when Prime returns true; otherwise the method ends without
                // yielding.
                yield return StartCoroutine(task);
            }
        }

        /// Executes done step of transition
        public IEnumerator ExecuteDone()
        {
            var task = CoreTask.Wrap(_doneEnumerator);
            if (task.Prime())
            {
                yield return StartCoroutine(task);
            }
        }

        private static IFlowEnumerator CreateFlowEnumerator(PresentationTransitionImplementation implementation, PresentationTransitionStep step)
        {
            // Here the enumerator name uses the implementation object's name, not the transition's
            // _name.
            return new FlowEnumerator<object>(implementation.Get(step), string.Format("{0}-{1}", implementation.name, step), false);
        }

        /// <summary>
        /// Returns false with a null enumerator when the implementation is missing or does not
        /// override the step's method.
        /// </summary>
        private static bool TryGetFlowEnumerator(PresentationTransitionImplementation implementation, PresentationTransitionStep step, out IFlowEnumerator flowEnumerator)
        {
            if (implementation == null)
            {
                flowEnumerator = null;
                return false;
            }

            if (!implementation.Has(step))
            {
                flowEnumerator = null;
                return false;
            }

            flowEnumerator = CreateFlowEnumerator(implementation, step);

            return true;
        }
    }
}
