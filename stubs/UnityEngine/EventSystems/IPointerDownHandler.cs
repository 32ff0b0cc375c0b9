// Stand-in for Unity's UnityEngine.EventSystems.IPointerDownHandler (not the engine): receives OnPointerDown from ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }
}
