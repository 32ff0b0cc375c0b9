// Stand-in for Unity's UnityEngine.EventSystems.IInitializePotentialDragHandler (not the engine): receives OnInitializePotentialDrag from ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface IInitializePotentialDragHandler : IEventSystemHandler
    {
        void OnInitializePotentialDrag(PointerEventData eventData);
    }
}
