/*
 * A process-wide registry: handlers live in a static dictionary keyed by enum value, shared by all
 * callers, until they are removed. A key's list is created on its first add and is never deleted,
 * even when it becomes empty.
 */
using System;
using System.Collections.Generic;

namespace Solmevio.Trigger
{
    /// <summary>
    /// Calls the handlers added for an event key when the event is triggered.
    /// </summary>
    public class OktTriggerManager
    {
        private static readonly Dictionary<Enum, List<Action<OktTriggerEvent>>> _handlers = new Dictionary<Enum, List<Action<OktTriggerEvent>>>();

        public static void AddEvent(Enum key, Action<OktTriggerEvent> handler)
        {
            List<Action<OktTriggerEvent>> list;
            if (!_handlers.TryGetValue(key, out list))
            {
                list = new List<Action<OktTriggerEvent>>();
                _handlers.Add(key, list);
            }
            // Duplicates are not checked, so adding the same handler twice makes it run twice per
            // trigger.
            list.Add(handler);
        }

        public static void RemoveEvent(Enum key, Action<OktTriggerEvent> handler)
        {
            List<Action<OktTriggerEvent>> list;
            if (_handlers.TryGetValue(key, out list))
            {
                list.Remove(handler);
            }
        }

        /// <summary>
        /// Removes every handler that the target added.
        /// </summary>
        public static void RemoveEvent(object target)
        {
            foreach (var list in _handlers.Values)
            {
                // Matches on the delegate's Target, which is null for static methods, so passing
                // null removes every static handler.
                list.RemoveAll(h => h.Target == target);
            }
        }

        public static void TriggerEvent(Enum key, params object[] parameters)
        {
            List<Action<OktTriggerEvent>> list;
            if (_handlers.TryGetValue(key, out list))
            {
                var triggerEvent = new OktTriggerEvent(key, parameters);
                // Iterates a copy, so a handler may add or remove handlers for this key mid-loop;
                // those changes take effect from the next trigger.
                foreach (var handler in list.ToArray())
                {
                    handler(triggerEvent);
                }
            }
        }
    }
}
