/*
 * The only event the player profile raises is Close, with value zero.
 */
namespace PRIDEREN.Events
{
    public enum PlayerProfileEvents
    {
        Close = 0
    }
}
