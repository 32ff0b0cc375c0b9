// Stand-in for Unity's UnityEngine.EventSystems.IPointerUpHandler (not the engine): receives OnPointerUp from ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
