/*
 * Exposes the end-of-turn event through the onEndTurn property.
 */
namespace PRIDEREN.Events
{
    public interface ITurnEventDispatcher
    {
        EndTurnEvent onEndTurn { get; }
    }
}
