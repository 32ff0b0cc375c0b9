// Stand-in for Unity's UnityEngine.EventSystems.IEndDragHandler (not the engine): receives OnEndDrag from ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
