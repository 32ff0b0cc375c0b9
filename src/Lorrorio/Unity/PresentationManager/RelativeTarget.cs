/*
 * Describes a navigation target relative to a stack of states: how many levels to step back, and
 * which path elements to add, optionally counted from the top of the stack. Each setter changes
 * this instance and returns it, so calls can be chained. The string-based SetPath turns names into
 * path elements through a name-to-identifier dictionary, reading ".." as a back step and a leading
 * "~" as a data-propagation flag. IsSet records whether a path or back count was supplied. Reset
 * and Init clear it first.
 */
using System;
using System.Collections.Generic;

namespace Lorrorio.Unity.PresentationManager
{
    public sealed class RelativeTarget : Target, ITarget
    {
        public bool _fromTopOfStack = false;
        public int _backCount = 0;
        public string _name;
        public readonly List<PathElement> _newStates = new List<PathElement>();

        public RelativeTarget() { }

        /// <summary>
        /// Only added states count here, so a target built with SetBackCount alone has IsSet true
        /// but IsValid false.
        /// </summary>
        public bool IsValid => NewStates.Count > 0;
        public bool IsSet { get; private set; }

        public bool FromTopOfStack => _fromTopOfStack;
        public int BackCount => _backCount;
        public override string Name => _name;

        public override IList<PathElement> NewStates => _newStates;

        public void Init(RelativeTarget relativeTarget)
        {
            // Clearing first means the copy never keeps states or counts left over from an earlier
            // use.
            Reset();
            base.Init(relativeTarget);
            _fromTopOfStack = relativeTarget._fromTopOfStack;
            _backCount = relativeTarget.BackCount;
            _name = relativeTarget.Name;
            _newStates.AddRange(relativeTarget.NewStates);
            IsSet = true;
        }

        public RelativeTarget SetBackCount(int backCount)
        {
            _backCount = backCount;
            IsSet = true;
            return this;
        }

        /// <summary>
        /// Unlike the other setters, naming alone does not mark the target as set.
        /// </summary>
        public RelativeTarget SetName(string name)
        {
            _name = name;
            return this;
        }

        public RelativeTarget SetPath(bool fromTopOfStack, IEnumerable<PathElement> newStates)
        {
            _newStates.Clear();
            _backCount = 0;
            _fromTopOfStack = fromTopOfStack;
            _newStates.AddRange(newStates);
            IsSet = true;
            return this;
        }

        /// <summary>
        /// Example: ["..", "..", "~Menu"] gives a back count of 2 and one element with Menu's
        /// identifier and data propagation on. A ".." adds to the back count wherever it appears,
        /// so its position among the names is not kept.
        /// </summary>
        public RelativeTarget SetPath(bool fromTopOfStack, IDictionary<string, string> statesGuid, params string[] newStatesName)
        {
            _newStates.Clear();
            _backCount = 0;
            _fromTopOfStack = fromTopOfStack;
            for (int i = 0; i < newStatesName.Length; i++)
            {
                if (newStatesName[i] == "..")
                {
                    _backCount++;
                }
                else
                {
                    string name = newStatesName[i];
                    int length = name.Length;
                    // TrimStart strips every leading '~', so "~~Menu" also looks up "Menu".
                    name = name.TrimStart('~');
                    bool dataPropagation = name.Length != length;
                    try
                    {
                        _newStates.Add(new PathElement(statesGuid[name], dataPropagation));
                    }
                    catch (Exception e)
                    {
                        // A missing name becomes a MissingStateException carrying the trimmed
                        // name, and other failures propagate unchanged. In both cases the elements
                        // added before the failure stay in the list.
                        if (e is KeyNotFoundException)
                        {
                            throw new MissingStateException(name);
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
            IsSet = true;
            return this;
        }

        public RelativeTarget SetPath(PathReferenceMode mode, IDictionary<string, string> statesGuid, params string[] newStatesName)
        {
            // Any mode other than FromTopOfStack maps to false.
            return SetPath(mode == PathReferenceMode.FromTopOfStack, statesGuid, newStatesName);
        }

        public RelativeTarget AddData<T>(string key, T t)
        {
            if (_data == null)
            {
                // The dictionary is created only on first use.
                _data = new Dictionary<string, object>();
            }
            // Dictionary.Add throws ArgumentException when the key already exists.
            _data.Add(key, t);
            return this;
        }

        public override void Reset()
        {
            // The base state is cleared before this class's own fields.
            base.Reset();
            _newStates.Clear();
            _fromTopOfStack = false;
            _backCount = 0;
            _name = null;
            IsSet = false;
        }
    }
}
