/*
 * Records which dispatcher events have fired as boolean gates, without a flow node. The
 * constructor subscribes one listener per event, and Dispose removes them.
 */
using System;
using UnityEngine.Events;

namespace Lorrorio.Unity.PresentationManager
{
    public class EventGates : IDisposable
    {
        private readonly EventDispatcherBase _eventDispatcher;
        private readonly bool[] _gates;
        /// <summary>
        /// Each delegate is kept so Dispose can pass the same instance to RemoveListener; a new
        /// lambda would not match the registered one.
        /// </summary>
        private readonly UnityAction[] _events;

        public EventGates(EventDispatcherBase eventDispatcher)
        {
            _eventDispatcher = eventDispatcher;
            _gates = new bool[_eventDispatcher.EventCount];
            _events = new UnityAction[_eventDispatcher.EventCount];
            for (int i = 0; i < _eventDispatcher.EventCount; i++)
            {
                int gateId = i;
                // The copied index makes each lambda set its own gate rather than the final loop
                // value.
                _events[i] = () => OnEvent(gateId);
                _eventDispatcher.AddListener(gateId, _events[i]);
            }
        }

        private void OnEvent(int gateId)
        {
            _gates[gateId] = true;
        }

        public int GetFirstGateIdAndReset()
        {
            // Returns the lowest raised index, or -1 when none is raised; for example, gates 2 and
            // 4 raised gives 2. All gates are cleared either way.
            int result = FirstGateId();
            ResetGates();
            return result;
        }

        public int FirstGateId()
        {
            for (int i = 0; i < _gates.Length; i++)
                if (_gates[i])
                    return i;
            return -1;
        }

        public void ResetGates()
        {
            for (int i = 0; i < _gates.Length; i++)
                _gates[i] = false;
        }

        public void Dispose()
        {
            // Relies on EventCount matching the value used at construction.
            for (int i = 0; i < _eventDispatcher.EventCount; i++)
                _eventDispatcher.RemoveListener(i, _events[i]);
        }
    }
}
