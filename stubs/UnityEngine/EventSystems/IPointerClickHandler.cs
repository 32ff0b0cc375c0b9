// Stand-in for Unity's UnityEngine.EventSystems.IPointerClickHandler (not the engine): receives OnPointerClick from ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
