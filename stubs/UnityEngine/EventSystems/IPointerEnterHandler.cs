// Stand-in for Unity's UnityEngine.EventSystems.IPointerEnterHandler (not the engine): receives OnPointerEnter from ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}
