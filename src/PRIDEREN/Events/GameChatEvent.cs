/*
 * Chat actions; value 2 is unassigned, so RefreshNotification corresponds to the integer 3.
 */
namespace PRIDEREN.Events
{
    public enum GameChatEvent
    {
        Open = 0,
        Close = 1,
        RefreshNotification = 3
    }
}
