// Stand-in for Unity's UnityEngine.Events.UnityAction (not the engine): the listener delegate of a UnityEvent without arguments.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
