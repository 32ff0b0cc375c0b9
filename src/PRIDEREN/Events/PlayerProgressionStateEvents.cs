/*
 * The sole player-progression screen event is Close, with value zero.
 */
namespace PRIDEREN.Events
{
    public enum PlayerProgressionStateEvents
    {
        Close = 0
    }
}
