// Stand-in for Unity's UnityEngine.EventSystems.IPointerExitHandler (not the engine): receives OnPointerExit from ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
