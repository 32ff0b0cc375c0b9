/*
 * Dispatches parameterless UnityEvents indexed by the integer values of an enum T. The non-generic
 * base lets nodes address events by index or name without knowing T. The generic overloads convert
 * an enum value to its index, while the base overloads take the index or the enum name directly.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using System.Linq;

namespace Lorrorio.Unity.PresentationManager
{
    public abstract class EventDispatcher<T> : EventDispatcherBase
        where T : struct, IConvertible
    {
        private readonly UnityEvent[] _events;

        public EventDispatcher()
        {
            // EventCount is read once here to size the array, with one UnityEvent per slot.
            _events = new UnityEvent[EventCount];
            for (int i = 0; i < _events.Length; i++)
                _events[i] = new UnityEvent();
        }

        public Type EventType
        {
            get { return typeof(T); }
        }

        public override int EventCount
        {
            get
            {
                // Computed by reflection on every access as the largest enum value plus one; for
                // example, values 0, 1 and 5 give 6 slots, of which 2 to 4 have no name. Cast<int>
                // requires an int-based enum, negative values fall outside the array, and an empty
                // enum makes Max throw.
                return Enum.GetValues(typeof(T)).Cast<int>().Max() + 1;
            }
        }

        public override string GetEventName(int index)
        {
            // Returns null for a slot with no named enum member.
            return Enum.GetName(EventType, index);
        }

        public void TriggerEvent(T eventType)
        {
            int index = eventType.ToInt32(null);
            _events[index].Invoke();
        }

        public void AddListener(T eventType, UnityAction callback)
        {
            int index = eventType.ToInt32(null);
            _events[index].AddListener(callback);
        }

        public void RemoveListener(T eventType, UnityAction callback)
        {
            int index = eventType.ToInt32(null);
            _events[index].RemoveListener(callback);
        }

        // EventDispatcherBase

        public override void TriggerEvent(int index)
        {
            _events[index].Invoke();
        }

        public override void AddListener(int index, UnityAction callback)
        {
            _events[index].AddListener(callback);
        }

        public override void RemoveListener(int index, UnityAction callback)
        {
            _events[index].RemoveListener(callback);
        }

        public override void TriggerEvent(string eventName)
        {
            // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
            // member of T.
            int index = (int)Enum.Parse(EventType, eventName);
            _events[index].Invoke();
        }
    }

    public abstract class EventDispatcherBase : ScriptableObject
    {
        public abstract int EventCount { get; }
        public abstract string GetEventName(int index);
        public abstract void TriggerEvent(string eventName);
        public abstract void TriggerEvent(int index);
        public abstract void AddListener(int index, UnityAction callback);
        public abstract void RemoveListener(int index, UnityAction callback);

        public object ParameterObject { get; set; }
    }

}
