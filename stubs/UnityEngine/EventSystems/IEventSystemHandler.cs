// Stand-in for Unity's UnityEngine.EventSystems.IEventSystemHandler (not the engine): base of the UI event handler interfaces.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
}
