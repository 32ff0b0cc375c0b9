/*
 * Base for path targets: subclasses supply an ordered list of PathElement entries and a name, and
 * this class adds a key/value data dictionary, path formatting and equality. Equals compares the
 * name, with null and empty treated as the same, and the full element sequence including reload
 * flags, while PathGuidsEquals compares guids only. The hash uses the last guid, so equal targets
 * hash alike.
 */
using System.Collections.Generic;
using System.Linq;

namespace Lorrorio.Unity.PresentationManager
{
    public abstract class Target : ITarget
    {
        /// <summary>
        /// Null until Init copies another target's data; Reset empties it but keeps the instance.
        /// </summary>
        protected Dictionary<string, object> _data;

        public abstract IList<PathElement> NewStates { get; }
        public abstract string Name { get; }

        protected Target() { }

        public string ToString(IDictionary<string, string> map)
        {
            // Maps each guid back to a name through map and joins them, e.g. the guids of Menu and
            // Shop give "Menu/Shop".
            return string.Join("/", NewStates.Select(x => map[x.Guid]).ToArray());
        }

        public void Init(Target target)
        {
            if (target != null && target._data != null)
            {
                // Copies into a new dictionary so later changes to either target's data do not
                // affect the other.
                _data = new Dictionary<string, object>(target._data);
            }
        }

        public override bool Equals(object obj)
        {
            var target = obj as Target;
            if (target == null)
            {
                return false;
            }
            // Null and empty names count as the same name, so an unnamed target equals one named
            // "" with the same path.
            var nameEquals = (target.Name == Name || (string.IsNullOrEmpty(target.Name) && string.IsNullOrEmpty(Name)));
            // SequenceEqual uses PathElement.Equals, so reload flags must match as well as guids.
            return NewStates.SequenceEqual(target.NewStates) && nameEquals;
        }

        public bool PathGuidsEquals(Target other)
        {
            if (NewStates.Count != other.NewStates.Count)
            {
                return false;
            }

            for (int i = 0; i < NewStates.Count; i++)
            {
                if (NewStates[i].Guid != other.NewStates[i].Guid)
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Empty paths hash to 0; otherwise only the last guid counts, which agrees with Equals
            // because equal targets share their last element.
            return NewStates.Count == 0 ? 0 : NewStates.Last().Guid.GetHashCode();
        }

        public static bool operator ==(Target left, Target right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            // Null on exactly one side is unequal; two nulls were already caught by
            // ReferenceEquals.
            if (ReferenceEquals(left, null))
            {
                return false;
            }
            if (ReferenceEquals(null, right))
            {
                return false;
            }
            return left.Equals(right);
        }

        public static bool operator !=(Target left, Target right)
        {
            return !(left == right);
        }

        public bool Contains(string guid)
        {
            return NewStates.Any(x => x.Guid == guid);
        }

        public bool HasData(string key)
        {
            return _data != null && _data.ContainsKey(key);
        }

        public T GetData<T>(string key)
        {
            // Unlike TryGetData, this has no null or missing-key check and indexes the dictionary
            // directly.
            return (T)_data[key];
        }

        public bool TryGetData<T>(string key, out T data)
        {
            object obj;
            if (_data != null && _data.TryGetValue(key, out obj))
            {
                data = (T)obj;
                return true;
            }
            else
            {
                data = default(T);
                return false;
            }
        }

        public virtual void Reset()
        {
            if (_data != null)
            {
                _data.Clear();
            }
        }
    }
}
