/*
 * Builds a full path of presentation states as an ordered list of PathElement entries, each
 * holding a state guid and a reload flag. Every Init overload first calls Reset, which clears the
 * name, the list and the data inherited from Target, then fills the list and sets IsSet. IsValid
 * only reports that the list is non-empty. Paths come from another absolute target, from state
 * names mapped through a name-to-guid dictionary, or from a current stack of states combined with
 * a RelativeTarget that drops entries from the top and appends its own.
 */
namespace Lorrorio.Unity.PresentationManager
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// Absolute presentation target
    [System.Serializable]
    public sealed class AbsoluteTarget : Target, ITarget
    {
        /// <summary>
        /// Leaves the target empty and unset; callers fill it later through one of the Init
        /// overloads.
        /// </summary>
        public AbsoluteTarget()
        {
        }

        /// <summary>
        /// Delegates with baseCount 0 and no relative target, so every given state is copied in
        /// order with reload false.
        /// </summary>
        public AbsoluteTarget(IList<PresentationState> states)
        {
            Init(states);
        }

        /// <summary>
        /// Same as the state-list constructor; any reload flags in the given elements are dropped
        /// to false.
        /// </summary>
        public AbsoluteTarget(IList<PathElement> states)
        {
            Init(states);
        }

        public AbsoluteTarget(string name, IList<string> newStates)
        {
            Init(name, newStates);
        }

        /// Indicates whether the target is valid
        public bool IsValid
        {
            // True once the path holds at least one element, whatever IsSet says; for example,
            // Init with an empty name list leaves IsSet true but IsValid false.
            get { return NewStates.Count > 0; }
        }

        /// Indicates whether the target is set
        public bool IsSet { get; private set; }

        /// Absolute target name
        public override string Name
        {
            get { return _name; }
        }

        /// States stack
        public override IList<PathElement> NewStates
        {
            get
            {
                return _newStates;
            }
        }

        /// <summary>
        /// Backing field for Name; Reset sets it to null, and the dictionary-based Init leaves it
        /// that way because it fills only the path.
        /// </summary>
        [SerializeField]
        private string _name;

        /// States stack
        [SerializeField]
        public List<PathElement> _newStates = new List<PathElement>();

        /// Copies content from another one.
        /// Make instance IsValid and IsSet true
        public void Init(AbsoluteTarget absoluteTarget)
        {
            // Reset runs first so the copied path and data replace, rather than extend, what this
            // instance held; base.Init then copies the source's data into a new dictionary.
            Reset();

            base.Init(absoluteTarget);

            _name = absoluteTarget.Name;
            // PathElement is a struct, so AddRange copies the values and the source's list is not
            // shared.
            _newStates.AddRange(absoluteTarget.NewStates);

            IsSet = true;
        }

        /// Init
        /// Make instance IsValid and IsSet true
        public void Init(string name, IList<string> newStates)
        {
            Reset();

            _name = name;

            for (int i = 0; i < newStates.Count; ++i)
            {
                // Each string is stored directly as the element's guid, with reload off.
                _newStates.Add(new PathElement(newStates[i], false));
            }

            IsSet = true;
        }

        /// Init
        public void Init(IDictionary<string, string> statesGuid, params string[] newStatesNames)
        {
            Reset();

            for (int i = 0; i < newStatesNames.Length; ++i)
            {
                var stateName = newStatesNames[i];
                int length = stateName.Length;

                // A leading '~' marks reload: all leading tildes are trimmed and the flag is set
                // when the length changed, e.g. "~Menu" gives key "Menu" with reload true, while
                // "Menu" gives reload false.
                stateName = stateName.TrimStart('~');

                var relaodFlag = stateName.Length != length;

                // The trimmed name, not the raw one, is the key into the name-to-guid map.
                _newStates.Add(new PathElement(statesGuid[stateName], relaodFlag));
            }

            IsSet = true;
        }

        /// Init
        /// Make instance IsValid and IsSet true
        public void Init(IList<PresentationState> states, int baseCount = 0, RelativeTarget relativeTarget = null)
        {
            Reset();

            // Copies the relative target's data; with a null relative target, no data is copied
            // and the data stays cleared by Reset.
            base.Init(relativeTarget);

            if (relativeTarget != null)
            {
                _name = relativeTarget.Name;

                // Keeps the bottom baseCount minus BackCount states and appends the relative
                // target's states, e.g. baseCount 4, BackCount 1 and two new states gives states 0
                // to 2 followed by those two. Without a relative target, baseCount is ignored and
                // the whole list is copied.
                baseCount -= relativeTarget.BackCount;
                for (int i = 0; i < baseCount; ++i)
                {
                    // Kept states always get reload false; reload flags come only from the
                    // relative target's own elements.
                    _newStates.Add(new PathElement(states[i].Guid, false));
                }

                _newStates.AddRange(relativeTarget.NewStates);
            }
            else
            {
                _newStates.AddRange(states.Select(x => new PathElement(x.Guid, false)));
            }

            IsSet = true;
        }

        /// <summary>
        /// Same steps as the PresentationState overload, but each kept element is rebuilt from its
        /// guid alone, so its reload flag becomes false.
        /// </summary>
        public void Init(IList<PathElement> states, int baseCount = 0, RelativeTarget relativeTarget = null)
        {
            Reset();

            base.Init(relativeTarget);

            if (relativeTarget != null)
            {
                _name = relativeTarget.Name;

                baseCount -= relativeTarget.BackCount;
                for (int i = 0; i < baseCount; ++i)
                {
                    _newStates.Add(new PathElement(states[i].Guid, false));
                }

                _newStates.AddRange(relativeTarget.NewStates);
            }
            else
            {
                _newStates.AddRange(states.Select(x => new PathElement(x.Guid, false)));
            }

            IsSet = true;
        }

        /// Resets instance state, makes IsValid and IsSet false
        public override void Reset()
        {
            // Also clears the inherited data, so a following Init starts from an empty name, path
            // and data.
            base.Reset();

            _name = null;
            _newStates.Clear();

            IsSet = false;
        }
    }

    /// <summary>
    /// One step of a path, compared by both guid and reload flag.
    /// </summary>
    [System.Serializable]
    public struct PathElement
    {
        [SerializeField]
        private string _guid;
        [SerializeField]
        private bool _reload;

        public PathElement(string guid, bool reload)
        {
            _guid = guid;
            _reload = reload;
        }

        public string Guid { get { return _guid; } }
        public bool Reload { get { return _reload; } }

        public override bool Equals(object obj)
        {
            var other = (PathElement) obj;
            return _guid == other._guid && _reload == other._reload;
        }

        /// <summary>
        /// Hashes the guid only, which agrees with Equals because equal elements always have equal
        /// guids.
        /// </summary>
        public override int GetHashCode()
        {
            return _guid.GetHashCode();
        }
    }
}
