// Stand-in for Unity's UnityEngine.EventSystems.IDragHandler (not the engine): receives OnDrag from ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
