/*
 * Exposes the single event raised when a deck is selected.
 */
namespace PRIDEREN.Events
{
    public interface IDeckEventDispatcher
    {
        SelectDeckEvent OnSelectDeckEvent { get; }
    }
}
