/*
 * Exposes the event raised when a planeswalker is selected.
 */
namespace PRIDEREN.Events
{
    public interface IPlaneswalkerEventDispatcher
    {
        SelectPlaneswalkerEvent OnSelectPlaneswalkerEvent { get; }
    }
}
