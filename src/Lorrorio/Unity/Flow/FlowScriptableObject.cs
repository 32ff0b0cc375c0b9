/*
 * Hosts a flow in a ScriptableObject asset and initializes it after every Unity deserialization,
 * with this asset as its host.
 */
using UnityEngine;

namespace Lorrorio.Unity.Flow
{
    public abstract class FlowScriptableObject : HostScriptableObject, IFlowHost, ISerializationCallbackReceiver
    {
        public abstract IFlow Flow { get; }

        public void OnBeforeSerialize()
        {
        }
        public void OnAfterDeserialize()
        {
            Flow.Init(this);
        }
    }
}
