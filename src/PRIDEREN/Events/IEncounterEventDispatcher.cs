/*
 * Exposes events for selecting an encounter and for exiting one.
 */
namespace PRIDEREN.Events
{
    public interface IEncounterEventDispatcher
    {
        SelectEncounterEvent OnSelectEncounterEvent { get; }

        ExitEncounterEvent OnExitEncounterEvent { get; }
    }
}
