/*
 * Player-name screen actions; value 3 is unassigned, so GoToActivityLog corresponds to the integer
 * 4.
 */
namespace PRIDEREN.Events
{
    public enum PlayerNameEvent
    {
        Facebook = 0,
        Pass = 1,
        Continue = 2,
        GoToActivityLog = 4
    }
}
