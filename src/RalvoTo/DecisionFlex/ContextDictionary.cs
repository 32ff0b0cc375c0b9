using System.Collections.Generic;

namespace RalvoTo.DecisionFlex
{
    /// <summary>
    /// A context held as a dictionary of named values. Setting a name again replaces its value.
    /// </summary>
    public class ContextDictionary : IContext
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void SetContext<T>(string name, T value)
        {
            _values[name] = value;
        }

        /// <summary>
        /// A missing name, or a value of another type, gives default(T).
        /// </summary>
        public T GetContext<T>(string name)
        {
            object value;
            if (name != null && _values.TryGetValue(name, out value) && value is T)
            {
                return (T)value;
            }
            return default(T);
        }

        public bool HasContext<T>(string name)
        {
            object value;
            return name != null && _values.TryGetValue(name, out value) && value is T;
        }
    }
}
