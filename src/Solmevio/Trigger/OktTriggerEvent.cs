using System;

namespace Solmevio.Trigger
{
    /// <summary>
    /// A triggered event as its handlers get it: the event key and the values it was triggered
    /// with.
    /// </summary>
    public class OktTriggerEvent
    {
        private readonly object[] _params;

        public OktTriggerEvent(Enum key, object[] parameters)
        {
            Key = key;
            _params = parameters ?? new object[0];
        }

        public Enum Key { get; private set; }

        public T GetParam<T>(int index)
        {
            return index < _params.Length ? (T)_params[index] : default(T);
        }
    }
}
