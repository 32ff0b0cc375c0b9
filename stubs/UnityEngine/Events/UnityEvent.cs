// Stand-in for Unity's UnityEngine.Events.UnityEvent (not the engine).
using System;
namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        /// <summary>
        /// Removes only the last equal listener, unlike Unity, which removes every match.
        /// </summary>
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { InvokePersistent(Type.EmptyTypes); foreach (Delegate d in Listeners) ((UnityAction)d)(); }
    }
}
