/*
 * Holds one presentation state: a name, a guid and one PresentationFlow per PresentationStep, and
 * turns each step into a flow enumerator that is run as a coroutine. Init must run before Enter,
 * CheckTransition, GainFocus, LoseFocus, Exit or WaitPreload's task exists, because it builds the
 * enumerators those methods reset and wrap. Enter resets and starts Cache and Preload without
 * waiting, waits for Resolve, then starts the CheckTransition enumerator, which keeps running.
 * CheckTransition later collects any target that enumerator produced. Exit waits until that
 * enumerator can be reset, stops it and runs the Exit step.
 */
namespace Lorrorio.Unity.PresentationManager
{
    using System.Collections;
    using Core;
    using Flow;
    using UnityEngine;

    /// Presentation
    [System.Serializable]
    public sealed class PresentationState : Base
    {
        /// <summary>
        /// Also passed to GetComponent in Init to find the state's PresentationStateImplementation,
        /// and used as the prefix of every enumerator name.
        /// </summary>
        [SerializeField]
        private string _name;
        /// <summary>
        /// Indexed by PresentationStep cast to int, with PresentationStep.Length as the count; each
        /// step property reads its fixed slot.
        /// </summary>
        [SerializeField]
        private PresentationFlow[] _flows = new PresentationFlow[(int) PresentationStep.Length];
        /// <summary>
        /// Generated when an instance is created; AbsoluteTarget builds its path entries from this
        /// value.
        /// </summary>
        [SerializeField]
        private string _guid = System.Guid.NewGuid().ToString();

        /// <summary>
        /// Kept from Enter so WaitPreload can poll it; null until Enter first runs.
        /// </summary>
        private CoreTask _preloadTask;

        /// <summary>
        /// Created with the locking flag set, unlike the other step enumerators; its Release result
        /// is what CheckTransition turns into a target.
        /// </summary>
        private FlowEnumerator<ITarget> _checkTransitionStepEnumerator;
        private IFlowEnumerator _cacheStepEnumerator;
        private IFlowEnumerator _preloadStepEnumerator;
        private IFlowEnumerator _resolveStepEnumerator;
        private IFlowEnumerator _gainFocusStepEnumerator;
        private IFlowEnumerator _loseFocusStepEnumerator;
        private IFlowEnumerator _exitStepEnumerator;

        /// Constructor
        public PresentationState()
        {
            if (_flows.Length < (int)PresentationStep.Length)
            {
                _flows = new PresentationFlow[(int)PresentationStep.Length];
            }
            // Every slot gets a fresh PresentationFlow so the step properties never return null on
            // a new instance.
            for (var i = 0; i < _flows.Length; ++i)
            {
                _flows[i] = new PresentationFlow();
            }
        }

        /// PresentationState name
        public string Name
        {
            get { return _name; }
        }

        /// Unique PresentationState identifier
        /// This value is used to identify PresentationState in \ref Presentation
        public string Guid { get { return _guid; } }

        /// Indicates whether a state takes focus on screen
        public bool StateTakesFocus { get; private set; }

        /// Cache step PresentationFlow instance
        public PresentationFlow CacheStep { get { return _flows[(int)PresentationStep.Cache]; } }

        /// Preload step PresentationFlow instance
        public PresentationFlow PreloadStep { get { return _flows[(int)PresentationStep.Preload]; } }

        /// Resolve step PresentationFlow instance
        public PresentationFlow ResolveStep { get { return _flows[(int)PresentationStep.Resolve]; } }

        /// CheckTransition step PresentationFlow instance
        public PresentationFlow CheckTransitionStep { get { return _flows[(int)PresentationStep.CheckTransition]; } }

        /// GainFocus step PresentationFlow instance
        public PresentationFlow GainFocusStep { get { return _flows[(int)PresentationStep.GainFocus]; } }

        /// LoseFocus step PresentationFlow instance
        public PresentationFlow LoseFocusStep { get { return _flows[(int)PresentationStep.LoseFocus]; } }

        /// Exit step PresentationFlow instance
        public PresentationFlow ExitStep { get { return _flows[(int)PresentationStep.Exit]; } }

        /// Indicates whether PresentationState was correctly initialized
        public bool Initialized { get; private set; }

        /// Ensures width initialization, equals lengh with PresentationStep.Length
        public void FixSteps()
        {
            // Grows a saved array shorter than PresentationStep.Length, keeping existing flows in
            // their slots and filling only the added null slots, e.g. an array two short gets new
            // flows in its last two slots. An array already long enough is not touched.
            if (_flows.Length < (int)PresentationStep.Length)
            {
                var flows = new PresentationFlow[(int)PresentationStep.Length];
                _flows.CopyTo(flows, 0);

                for (var i = 0; i < flows.Length; ++i)
                {
                    if (flows[i] == null)
                    {
                        flows[i] = new PresentationFlow();
                    }
                }

                _flows = flows;
            }
        }

        /// Initialize instance and Nodes
        /// \param host \ref Presentation instance owner
        public override void Init(IPresentationHost host)
        {
            base.Init(host);

            // Every flow is initialized with the host, including flows whose step an
            // implementation later supplies.
            for (var i = 0; i < _flows.Length; ++i)
            {
                _flows[i].Init(host);
            }

            IFlowEnumerator enumerator = null;
            // A null result or a component of another type makes every step fall back to its flow,
            // and StateTakesFocus keeps its earlier value, which is false on a first Init.
            var implementation = GetComponent(_name) as PresentationStateImplementation;

            if (implementation != null)
            {
                StateTakesFocus = implementation.StateTakesFocus;
            }

            // The rule repeated for each step below: a flow with a start node wins; otherwise an
            // implementation that overrides the step's method supplies the enumerator; otherwise
            // the flow's own enumerator is used. The || short-circuits, so the implementation is
            // not consulted when the flow has a start node.
            if (CacheStep.StartNode != null || !TryGetFlowEnumerator(implementation, _name, PresentationStep.Cache, out enumerator))
            {
                // Enumerator names are name-step, e.g. a state named "Menu" gives "Menu-Cache".
                _cacheStepEnumerator = CacheStep.CreateFlowEnumerator(string.Format("{0}-{1}", _name, PresentationStep.Cache));
            }
            else
            {
                _cacheStepEnumerator = enumerator;
            }
            if (PreloadStep.StartNode != null || !TryGetFlowEnumerator(implementation, _name, PresentationStep.Preload, out enumerator))
            {
                _preloadStepEnumerator = PreloadStep.CreateFlowEnumerator(string.Format("{0}-{1}", _name, PresentationStep.Preload));
            }
            else
            {
                _preloadStepEnumerator = enumerator;
            }

            if (ResolveStep.StartNode != null || !TryGetFlowEnumerator(implementation, _name, PresentationStep.Resolve, out enumerator))
            {
                _resolveStepEnumerator = ResolveStep.CreateFlowEnumerator(string.Format("{0}-{1}", _name, PresentationStep.Resolve));
            }
            else
            {
                _resolveStepEnumerator = enumerator;
            }

            if (GainFocusStep.StartNode != null || !TryGetFlowEnumerator(implementation, _name, PresentationStep.GainFocus, out enumerator))
            {
                _gainFocusStepEnumerator = GainFocusStep.CreateFlowEnumerator(string.Format("{0}-{1}", _name, PresentationStep.GainFocus));
            }
            else
            {
                _gainFocusStepEnumerator = enumerator;
            }

            if (LoseFocusStep.StartNode != null || !TryGetFlowEnumerator(implementation, _name, PresentationStep.LoseFocus, out enumerator))
            {
                _loseFocusStepEnumerator = LoseFocusStep.CreateFlowEnumerator(string.Format("{0}-{1}", _name, PresentationStep.LoseFocus));
            }
            else
            {
                _loseFocusStepEnumerator = enumerator;
            }


            // CheckTransition gets a locking enumerator typed on ITarget, chosen by the same rule
            // as the other steps.
            FlowEnumerator<ITarget> tenum = null;
            if (CheckTransitionStep.StartNode != null || !TryGetLockingFlowEnumerator(implementation, _name, PresentationStep.CheckTransition, out tenum))
            {
                _checkTransitionStepEnumerator = CheckTransitionStep.CreateLockingFlowEnumerator<ITarget>(string.Format("{0}-{1}", _name, PresentationStep.CheckTransition));
            }
            else
            {
                _checkTransitionStepEnumerator = tenum;
            }

            if (ExitStep.StartNode != null || !TryGetFlowEnumerator(implementation, _name, PresentationStep.Exit, out enumerator))
            {
                _exitStepEnumerator = ExitStep.CreateFlowEnumerator(string.Format("{0}-{1}", _name, PresentationStep.Exit));
            }
            else
            {
                _exitStepEnumerator = enumerator;
            }

            // Set only after all seven step enumerators have been assigned.
            Initialized = true;
        }

        /// Start Cache, Preload, Resolve and CheckTransition steps, waits for Resolve
        public IEnumerator Enter()
        {
            // GainFocus and LoseFocus are not reset here, and CheckTransition is reset only after
            // Resolve. Exit is reset now so a later Exit call replays it from the start.
            _cacheStepEnumerator.Reset();
            _preloadStepEnumerator.Reset();
            _resolveStepEnumerator.Reset();
            _exitStepEnumerator.Reset();

            // Cache and Preload are started without being awaited; a task whose Prime returns
            // false is not started.
            var cacheStepTask = CoreTask.Wrap(_cacheStepEnumerator);
            if (cacheStepTask.Prime())
            {
                StartCoroutine(cacheStepTask);
            }

            // Stored so WaitPreload can wait for it later.
            _preloadTask = CoreTask.Wrap(_preloadStepEnumerator);
            if (_preloadTask.Prime())
            {
                StartCoroutine(_preloadTask);
            }

            var resolveStepTask = CoreTask.Wrap(_resolveStepEnumerator);
            if (resolveStepTask.Prime())
            {
                // Only Resolve is awaited, so Enter can finish while Cache and Preload are still
                // running.
                yield return StartCoroutine(resolveStepTask);
            }

            // The check step starts only after Resolve. Its first MoveNext runs here, and it is
            // handed to StartCoroutine only if that call returns true.
            _checkTransitionStepEnumerator.Reset();
            if (_checkTransitionStepEnumerator.MoveNext())
            {
                StartCoroutine(_checkTransitionStepEnumerator);
            }
        }

        /// Checks whether any transition should occur
        public void CheckTransition(RelativeTarget relativeTarget, AbsoluteTarget absoluteTarget)
        {
            // A null result leaves both targets unchanged.
            var spawnedObject = _checkTransitionStepEnumerator.Release();
            if (spawnedObject != null)
            {
                // A RelativeTarget result is tested first and copied into relativeTarget;
                // otherwise an AbsoluteTarget result is copied into absoluteTarget.
                var relativeIntruction = spawnedObject as RelativeTarget;
                if (relativeIntruction != null)
                {
                    relativeTarget.Init(relativeIntruction);
                }
                else
                {
                    var absoluteInstruction = spawnedObject as AbsoluteTarget;
                    if (absoluteInstruction != null)
                    {
                        absoluteTarget.Init(absoluteInstruction);
                    }
                }

                // After a result is taken, the enumerator is advanced once more; if it has
                // finished, its coroutine is stopped.
                if (!_checkTransitionStepEnumerator.MoveNext())
                {
                    StopCoroutine(_checkTransitionStepEnumerator);
                }
            }
        }

        /// Execute GainFocus step
        public IEnumerator GainFocus()
        {
            var gainFocusTask = CoreTask.Wrap(_gainFocusStepEnumerator);
            if (gainFocusTask.Prime())
            {
                yield return StartCoroutine(gainFocusTask);
            }
        }

        /// Execute LoseFocus step
        public IEnumerator LoseFocus()
        {
            var loseFocusTask = CoreTask.Wrap(_loseFocusStepEnumerator);
            if (loseFocusTask.Prime())
            {
                yield return StartCoroutine(loseFocusTask);
            }
        }

        /// Execute Exit step
        public IEnumerator Exit()
        {
            // Yields null until the check enumerator reports it can be reset, then stops its
            // coroutine before Exit runs, so no transition check runs alongside the Exit step.
            if (!_checkTransitionStepEnumerator.IsResetable())
            {
                while (!_checkTransitionStepEnumerator.IsResetable())
                {
                    yield return null;
                }
            }

            StopCoroutine(_checkTransitionStepEnumerator);

            var exitTask = CoreTask.Wrap(_exitStepEnumerator);
            if (exitTask.Prime())
            {
                yield return StartCoroutine(exitTask);
            }
        }

        /// <summary>
        /// Yields until the Preload task from Enter is done; it returns at once before the first
        /// Enter or after that task is done.
        /// </summary>
        public IEnumerator WaitPreload()
        {
            if (_preloadTask != null && !_preloadTask.Done)
            {
                while (!_preloadTask.Done)
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Wraps the implementation's step method with the locking flag on; only the
        /// CheckTransition step is built this way.
        /// </summary>
        private static FlowEnumerator<T> CreateLockingFlowEnumerator<T>(PresentationStateImplementation stateImplementation, string name, PresentationStep step) where T : class
        {
            return new FlowEnumerator<T>(stateImplementation.Get(step), string.Format("{0}-{1}", name, step), true);
        }

        /// <summary>
        /// Builds the non-locking enumerator, typed on object, that is used for every step except
        /// CheckTransition.
        /// </summary>
        private static IFlowEnumerator CreateFlowEnumerator(PresentationStateImplementation stateImplementation, string name, PresentationStep step)
        {
            return new FlowEnumerator<object>(stateImplementation.Get(step), string.Format("{0}-{1}", name, step), false);
        }

        /// <summary>
        /// Returns false with a null enumerator when there is no implementation or it does not
        /// override the step's method; Init then uses the flow instead.
        /// </summary>
        private static bool TryGetFlowEnumerator(PresentationStateImplementation stateImplementation, string name, PresentationStep step, out IFlowEnumerator flowEnumerator)
        {
            if (stateImplementation == null)
            {
                flowEnumerator = null;
                return false;
            }

            if (!stateImplementation.Has(step))
            {
                flowEnumerator = null;
                return false;
            }

            flowEnumerator = CreateFlowEnumerator(stateImplementation, name, step);

            return true;
        }

        /// <summary>
        /// Same checks as TryGetFlowEnumerator, but it produces the locking enumerator.
        /// </summary>
        private static bool TryGetLockingFlowEnumerator<T>(PresentationStateImplementation stateImplementation, string name, PresentationStep step, out FlowEnumerator<T> flowEnumerator) where T : class
        {
            if (stateImplementation == null)
            {
                flowEnumerator = null;
                return false;
            }

            if (!stateImplementation.Has(step))
            {
                flowEnumerator = null;
                return false;
            }

            flowEnumerator = CreateLockingFlowEnumerator<T>(stateImplementation, name, step);

            return true;
        }
    }
}
