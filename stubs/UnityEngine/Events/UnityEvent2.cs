// Stand-in for Unity's UnityEngine.Events.UnityEvent<T0, T1> (not the engine).
using System;
namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        /// <summary>
        /// Removes only the most recently added equal listener, unlike Unity, which removes every
        /// matching one.
        /// </summary>
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokePersistent(new[] { typeof(T0), typeof(T1) }, arg0, arg1); foreach (Delegate d in Listeners) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }
}
