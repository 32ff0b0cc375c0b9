// Stand-in for Unity's UnityEngine.Events.UnityAction<T0> (not the engine).
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
