// Stand-in for Unity's UnityEngine.Events.UnityEvent<T0> (not the engine).
using System;
namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        /// <summary>
        /// Removes only the last equal listener, unlike Unity, which removes every matching one.
        /// </summary>
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { InvokePersistent(new[] { typeof(T0) }, arg0); foreach (Delegate d in Listeners) ((UnityAction<T0>)d)(arg0); }
    }
}
