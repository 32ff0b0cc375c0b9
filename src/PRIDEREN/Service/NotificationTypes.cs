/*
 * Notification categories numbered one to four; zero has no name.
 */
namespace PRIDEREN.Service
{
    public enum NotificationTypes
    {
        Energy = 1,
        Reward = 2,
        Retention = 3,
        Event = 4
    }
}
