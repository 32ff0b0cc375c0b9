// Stand-in for Unity's UnityEngine.EventSystems.IBeginDragHandler (not the engine): receives OnBeginDrag from ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }
}
