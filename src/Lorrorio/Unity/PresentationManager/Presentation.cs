/*
 * Runs a stack of states as a coroutine. Init maps the states and transitions by guid. Run then
 * takes each pending target path, exits the states above the prefix it shares with the current
 * stack, enters the rest, and polls the stack for the next target. A matching transition runs its
 * init step before a path change and its done step after it. States that take focus are tracked on
 * a second stack, so the state below can be told it lost or regained focus. Every wait inside Run
 * yields the active target, so a caller driving the enumerator sees it frame by frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Core;
using UnityEngine;

namespace Lorrorio.Unity.PresentationManager
{
    [Serializable]
    public sealed class Presentation : Base
    {
        /// <summary>
        /// These are the serialized definitions; Init indexes them by guid into the maps below,
        /// which are rebuilt on each Init.
        /// </summary>
        [SerializeField]
        List<PresentationState> _states = new List<PresentationState>();
        [SerializeField]
        List<PresentationTransition> _transitions = new List<PresentationTransition>();
        /// <summary>
        /// Parameter names; a name's index here is the position of its value in _parameters.
        /// </summary>
        [SerializeField]
        List<string> _keys = new List<string>();
        
        readonly Dictionary<string, PresentationState> _statesMap = new Dictionary<string, PresentationState>();
        readonly Dictionary<string, PresentationTransition> _transitionsMap = new Dictionary<string, PresentationTransition>();
        
        /// <summary>
        /// States entered so far, root at index 0; the top is the innermost state.
        /// </summary>
        readonly Stack _current = new Stack();

        /// <summary>
        /// Holds only the entered states that take focus, in entry order; its top is the state that
        /// currently has focus.
        /// </summary>
        readonly Stack _focusStack = new Stack();

        /// <summary>
        /// Index into _transitions of the transition matched for the current path change, or -1
        /// when none matched.
        /// </summary>
        int _currentTransition = -1;

        /// <summary>
        /// Scratch target that CheckTransition fills and that is reset after each use; the dummy
        /// receives checks whose results are thrown away.
        /// </summary>
        readonly RelativeTarget _relativeTarget = new RelativeTarget();
        readonly RelativeTarget _dummyRelativeTarget = new RelativeTarget();

        /// <summary>
        /// _absoluteTarget is the pending next target, _activeTarget the one being applied, and
        /// _currentTarget the path rebuilt as states are kept or entered, which transition sources
        /// are matched against.
        /// </summary>
        readonly AbsoluteTarget _absoluteTarget = new AbsoluteTarget();
        readonly AbsoluteTarget _activeTarget = new AbsoluteTarget();
        readonly AbsoluteTarget _currentTarget = new AbsoluteTarget();
        readonly AbsoluteTarget _dummyAbsoluteTarget = new AbsoluteTarget();

        readonly List<object> _parameters = new List<object>();

        /// <summary>
        /// List-backed stack whose States list is the live storage, bottom first; Pop and Peek on
        /// an empty stack index -1 and throw ArgumentOutOfRangeException.
        /// </summary>
        sealed class Stack
        {
            readonly List<PresentationState> _states = new List<PresentationState>();
            public int Count
            {
                get
                {
                    return _states.Count;
                }
            }
            public IList<PresentationState> States
            {
                get
                {
                    return _states;
                }
            }
            public void Push(PresentationState state)
            {
                _states.Add(state);
            }
            public PresentationState Pop()
            {
                var result = _states[_states.Count - 1];
                _states.RemoveAt(_states.Count - 1);
                return result;
            }
            public PresentationState Peek()
            {
                return _states[_states.Count - 1];
            }
            public void Clear()
            {
                _states.Clear();
            }
        }

        [Serializable]
        public sealed class ExplicitTarget
        {
            [SerializeField]
            List<string> _path;
            public ExplicitTarget(List<string> path)
            {
                this._path = path;
            }
            public IList<string> Path
            {
                get
                {
                    return _path;
                }
            }
        }

        public IList<string> Keys
        {
            get
            {
                return _keys;
            }
        }

        public IList<object> Parameters
        {
            get
            {
                return _parameters;
            }
        }

        public IDictionary<string, string> StatesNames
        {
            get
            {
                // Built fresh on each read, mapping guid to name; ToDictionary throws
                // ArgumentException if two states share a guid.
                return _states.ToDictionary(x => x.Guid, x => x.Name);
            }
        }

        public IDictionary<string, string> StatesGuid
        {
            get
            {
                // Maps name to guid; two states with the same name make this throw
                // ArgumentException.
                return _states.ToDictionary(x => x.Name, x => x.Guid);
            }
        }

        public string ActiveTargetName
        {
            get
            {
                return _activeTarget.Name;
            }
        }

        public AbsoluteTarget ActiveTarget
        {
            get
            {
                return _activeTarget;
            }
        }

        public bool Initialized { get; private set; }

        public PresentationTransition CurrentTransition
        {
            get
            {
                if (_currentTransition == -1)
                {
                    return null;
                }
                return _transitions[_currentTransition];
            }
        }

        /// <summary>
        /// Lets each state repair its steps; Init does the same for each state before mapping it.
        /// </summary>
        public void FixSteps()
        {
            foreach (var state in _states)
            {
                state.FixSteps();
            }
        }

        /// <summary>
        /// Clears both stacks and the pending and relative targets so a re-init starts empty. Every
        /// state is mapped before any state's Init runs, and transitions follow the same order. A
        /// duplicate guid makes Dictionary.Add throw.
        /// </summary>
        public override void Init(IPresentationHost host)
        {
            base.Init(host);
            _current.Clear();
            _focusStack.Clear();
            _absoluteTarget.Reset();
            _relativeTarget.Reset();
            _statesMap.Clear();
            for (var i = 0; i < _states.Count; i++)
            {
                _states[i].FixSteps();
                _statesMap.Add(_states[i].Guid, _states[i]);
            }
            for (var i = 0; i < _states.Count; i++)
            {
                _states[i].Init(host);
            }
            _transitionsMap.Clear();
            for (var i = 0; i < _transitions.Count; i++)
            {
                _transitionsMap.Add(_transitions[i].Guid, _transitions[i]);
            }
            for (var i = 0; i < _transitions.Count; i++)
            {
                _transitions[i].Init(host);
            }
            Initialized = true;
        }

        public IEnumerator<Target> Run(IList<string> states, IList<object> parameters = null)
        {
            // Wraps the state path in a target with an empty name.
            return Run(new AbsoluteTarget(string.Empty, states), parameters);
        }

        /// <summary>
        /// Converts named parameters to the positional layout of Keys; unknown names are dropped
        /// and unnamed slots stay null. Example: Keys [speed, mode] with (mode, 3) gives [null, 3].
        /// </summary>
        public IEnumerator<Target> Run(AbsoluteTarget initialTarget, params KeyValuePair<string, object>[] parameters)
        {
            var parameterArray = new object[Keys.Count];
            for (var i = 0; i < parameters.Length; i++)
            {
                var keyIndex = Keys.IndexOf(parameters[i].Key);
                if ((0 <= keyIndex) &&
                    (keyIndex < parameterArray.Length))
                {
                    parameterArray[keyIndex] = parameters[i].Value;
                }
            }
            return Run(initialTarget, parameterArray);
        }
        /// <summary>
        /// Appends the parameters and sets the pending target. It then loops while states are
        /// entered or a valid target is pending, and it also stops after exits that leave nothing
        /// entered and no valid target.
        /// </summary>
        public IEnumerator<Target> Run(AbsoluteTarget initialTarget, IList<object> parameters)
        {
            if (parameters != null)
            {
                _parameters.AddRange(parameters);
            }
            _absoluteTarget.Init(initialTarget);
            while((_current.Count > 0) ||
                   _absoluteTarget.IsValid)
            {
                // Picks the first transition whose From path equals the path reached so far and
                // whose To path equals the pending target.
                _currentTransition = _transitions.FindIndex(x =>
                    x.From.PathGuidsEquals(_currentTarget) &&
                    x.To.PathGuidsEquals(_absoluteTarget));
                if (_currentTransition != -1)
                {
                    var init = CoreTask.Wrap(_transitions[_currentTransition].ExecuteInit());
                    if (init.Prime())
                    {
                        StartCoroutine(init);
                        while (!init.Done)
                        {
                            yield return _activeTarget;
                        }
                    }
                }
                // Moves the pending target into the active one and clears the pending slot, so
                // states can set a new one during this pass; _currentTarget is rebuilt from
                // scratch below.
                _activeTarget.Reset();
                _currentTarget.Reset();
                _activeTarget.Init(_absoluteTarget);
                _absoluteTarget.Reset();
                if (_activeTarget.IsSet)
                {
                    // Find base of new targeted state
                    var baseCount = 0;
                    // Counts the leading states shared by the target and the stack, stopping at a
                    // state marked Reload. Example: stack A/B/C with target A/B/D gives 2, so C is
                    // exited and D entered; if B is marked Reload in the target the count is 1, so
                    // B and C are exited and B and D entered.
                    while ((baseCount < _activeTarget.NewStates.Count) &&
                           (baseCount < _current.Count))
                    {
                        var newTargetState = _activeTarget.NewStates[baseCount];
                        if (newTargetState.Reload ||
                            (newTargetState.Guid != _current.States[baseCount].Guid))
                        {
                            break;
                        }
                        _currentTarget.NewStates.Add(_activeTarget.NewStates[baseCount]);
                        ++baseCount;
                    }
                    // Exit until base on current state
                    for (var i = _current.Count - 1; i >= baseCount; i--)
                    {
                        var state = _current.Pop();
                        // Leaving the state that holds focus hands focus back to the state below
                        // it on the focus stack, whose GainFocus runs before the leaving state's
                        // Exit.
                        if ((_focusStack.Count > 0) &&
                            (_focusStack.Peek() == state))
                        {
                            _focusStack.Pop();
                            if (_focusStack.Count > 0)
                            {
                                var focusedState = _focusStack.Peek();
                                if (focusedState != null && focusedState.StateTakesFocus)
                                {
                                    var gainFocus = CoreTask.Wrap(focusedState.GainFocus());
                                    if (gainFocus.Prime())
                                    {
                                        StartCoroutine(gainFocus);
                                        while (!gainFocus.Done)
                                        {
                                            yield return _activeTarget;
                                        }
                                    }
                                }
                            }
                        }
                        var exit = CoreTask.Wrap(state.Exit());
                        if (exit.Prime())
                        {
                            StartCoroutine(exit);
                            while (!exit.Done)
                            {
                                yield return _activeTarget;
                            }
                        }
                    }
                    // With nothing entered and no valid target, Run finishes here without entering
                    // anything or running the transition's done step.
                    if ((_current.Count == 0) &&
                        (!_activeTarget.IsValid))
                    {
                        break;
                    }
                    // Enter base
                    for (var i = baseCount; i < _activeTarget.NewStates.Count; i++)
                    {
                        var stateGuid = _activeTarget.NewStates[i].Guid;
                        // Looks up the live state by guid; an unknown guid makes the indexer throw
                        // KeyNotFoundException.
                        var state = _statesMap[stateGuid];
                        // The state is pushed before Enter runs, so during Enter it is already the
                        // top of the stack.
                        _current.Push(state);
                        var enter = CoreTask.Wrap(state.Enter());
                        if (enter.Prime())
                        {
                            StartCoroutine(enter);
                            while (!enter.Done)
                            {
                                yield return _activeTarget;
                            }
                        }
                        // A focus-taking state first makes the previous focus holder run
                        // LoseFocus, then becomes the top of the focus stack.
                        if (state.StateTakesFocus)
                        {
                            if (_focusStack.Count > 0)
                            {
                                var stacked = _focusStack.Peek();
                                var loseFocus = CoreTask.Wrap(stacked.LoseFocus());
                                if (loseFocus.Prime())
                                {
                                    StartCoroutine(loseFocus);
                                    while (!loseFocus.Done)
                                    {
                                        yield return _activeTarget;
                                    }
                                }
                            }
                            _focusStack.Push(state);
                        }
                        _currentTarget.NewStates.Add(
                            _activeTarget.NewStates[i]);
                    }
                }
                if (_currentTransition != -1)
                {
                    var done = CoreTask.Wrap(_transitions[_currentTransition].ExecuteDone());
                    if (done.Prime())
                    {
                        StartCoroutine(done);
                        while (!done.Done)
                        {
                            yield return _activeTarget;
                        }
                    }
                }
                // Polls the stack every frame, top first, until some state sets a pending target
                // that differs from the current path.
                while (!_absoluteTarget.IsSet)
                {
                    var i = _current.Count - 1;
                    for (; i >= 0; i--)
                    {
                        var state = _current.States[i];
                        // The first state that sets either a relative or an absolute target ends
                        // the scan.
                        state.CheckTransition(_relativeTarget, _absoluteTarget);
                        if (_relativeTarget.IsSet ||
                            _absoluteTarget.IsSet)
                        {
                            if (_relativeTarget.IsSet)
                            {
                                // A relative target from the top with no steps back and no new
                                // states changes nothing and is discarded.
                                if ((_relativeTarget.BackCount == 0) &&
                                    (_relativeTarget.NewStates.Count == 0) &&
                                    _relativeTarget.FromTopOfStack)
                                {
                                    _relativeTarget.Reset();
                                    break;
                                }
                                // A top-relative target is resolved against the whole stack only
                                // when none of its new states equal one already in the active
                                // target.
                                if (_relativeTarget.FromTopOfStack)
                                {
                                    var intersection = _activeTarget.NewStates.Intersect(_relativeTarget.NewStates);
                                    if (!intersection.Any())
                                    {
                                        _absoluteTarget.Init(_current.States, _current.Count, _relativeTarget);
                                    }
                                }
                                else
                                {
                                    // Otherwise the path is resolved against the stack up to and
                                    // including the state that asked, at index i.
                                    _absoluteTarget.Init(_current.States, i + 1, _relativeTarget);
                                }
                                _relativeTarget.Reset();
                            }
                            // A target whose length or any state differs from the stack, or that
                            // reloads a state, is kept; one equal to the current path is reset and
                            // ignored.
                            if (_absoluteTarget.NewStates.Count != _current.Count)
                            {
                                break;
                            }
                            var j = 0;
                            for (; j < _current.Count; j++)
                            {
                                var targetState = _absoluteTarget.NewStates[j];
                                var currentState = _current.States[j];
                                if (targetState.Reload ||
                                    (targetState.Guid != currentState.Guid))
                                {
                                    break;
                                }
                            }
                            if (_current.Count != j)
                            {
                                break;
                            }
                            _absoluteTarget.Reset();
                            break;
                        }
                    }
                    // Continues from the index where the scan stopped, including that state, so
                    // the lower states still run CheckTransition with their results discarded.
                    for (; i >= 0; i--)
                    {
                        var state = _current.States[i];
                        state.CheckTransition(_dummyRelativeTarget, _dummyAbsoluteTarget);
                        _dummyRelativeTarget.Reset();
                        _dummyAbsoluteTarget.Reset();
                    }
                    // Waits a frame when nothing was set; otherwise it returns to the outer loop
                    // to apply the new target.
                    if (!_absoluteTarget.IsSet)
                    {
                        yield return _activeTarget;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // Parameters belong to one run and are cleared when it ends.
            _parameters.Clear();
        }

        /// <summary>
        /// True only when the key is known, a value was supplied at its position, and that value is
        /// not null.
        /// </summary>
        public bool HasParameter(string key)
        {
            var parameterIndex = Keys.IndexOf(key);
            if ((0 <= parameterIndex) &&
                (parameterIndex < _parameters.Count))
            {
                return _parameters[parameterIndex] != null;
            }
            return false;
        }

        public T GetParameter<T>(string key)
        {
            return GetParameter<T>(key, default(T));
        }

        /// <summary>
        /// Returns defaultValue when the key is unknown, past the supplied values, or null; a
        /// stored value of another type makes the cast throw InvalidCastException.
        /// </summary>
        public T GetParameter<T>(string key, T defaultValue)
        {
            var parameterIndex = Keys.IndexOf(key);
            if ((0 <= parameterIndex) &&
                (parameterIndex < _parameters.Count) &&
                (_parameters[parameterIndex] != null))
            {
                return (T)_parameters[parameterIndex];
            }
            return defaultValue;
        }

        public override string ToString()
        {
            // Joins the stack's names with '/' and renders the active target through a freshly
            // built guid-to-name map.
            return string.Format("Current: {0} -> Target: {1}",
                string.Join("/", _current.States.Select(x => x.Name).ToArray()),
                _activeTarget.ToString(StatesNames));
        }

        /// <summary>
        /// Gets the current state from the presentation state manager, the current state is the state that is
        /// at the top of the state stack.
        /// </summary>
        /// <returns>The current state on success, NULL otherwise</returns>
        public PresentationState GetCurrentState()
        {
            if (_current.States.Count >= 1)
            {
                return _current.States[_current.States.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// Gets the name of the current state.
        /// </summary>
        /// <returns>The name of the current state, empty string if there is no current state</returns>
        public string GetCurrentStateName()
        {
            var currentState = GetCurrentState();
            if (currentState != null)
            {
                return currentState.Name;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the top state's preload wait; with an empty stack Peek throws.
        /// </summary>
        public IEnumerator WaitCurrentPreload()
        {
            var currentState = _current.Peek();
            return currentState.WaitPreload();        
        }

        /// <summary>
        /// Queues a target with an empty name and no states. If Run applies it, the shared prefix
        /// is zero, so every entered state is exited.
        /// </summary>
        public void Kill()
        {
            _absoluteTarget.Init(string.Empty, new string[0]);
        }
    }
}
