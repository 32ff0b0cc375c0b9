/*
 * Runs the flow as a coroutine on this MonoBehaviour from Start. It re-initializes the flow after
 * every Unity deserialization so that its runtime lookups are rebuilt.
 */
using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    public abstract class FlowComponent : HostComponent, IFlowHost, ISerializationCallbackReceiver
    {
        public abstract IFlow Flow { get; }

        void Start()
        {
            if (Flow != null) StartCoroutine(Flow.CreateFlowEnumerator(name));
        }
        public void OnBeforeSerialize()
        {
        }
        public void OnAfterDeserialize()
        {
            if (Flow != null) Flow.Init(this);
        }
    }
}
