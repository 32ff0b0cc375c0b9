// Stand-in for Unity's UnityEngine.Events.UnityEventBase (not the engine): the listeners of an event, called in the order added, after the calls set up in the inspector.
using System;
using System.Collections.Generic;
namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] readonly List<Delegate> m_Listeners = new List<Delegate>();
        // The calls the inspector set up, made before the listeners added in code.
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        // The event's parameter types and values go to the calls that take them.
        internal void InvokePersistent(Type[] types, params object[] values) { foreach (PersistentCall c in m_PersistentCalls.ToArray()) c.Invoke(types, values); }
        internal void Add(Delegate d) { if (d != null) m_Listeners.Add(d); }
        internal void Remove(Delegate d) { int i = m_Listeners.LastIndexOf(d); if (i >= 0) m_Listeners.RemoveAt(i); }
        public void RemoveAllListeners() { m_Listeners.Clear(); }
        // A snapshot: listeners added while the event runs wait for the next Invoke; as in the engine, none whose object is destroyed.
        internal Delegate[] Listeners { get { return m_Listeners.FindAll(d => !(d.Target is Object o) || o != null).ToArray(); } }
    }
}
