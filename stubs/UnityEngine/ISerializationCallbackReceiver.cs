// Stand-in for Unity's UnityEngine.ISerializationCallbackReceiver (not the engine): called around the engine's serialization.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
