/*
 * Identifiers of notification schedules. The values are explicit and sparse, start at one, and
 * have no zero member, so a default-initialized value matches no named schedule.
 */
namespace PRIDEREN.Service
{
    public enum NotificationSchedules
    {
        Energy = 1,
        Reward = 2,
        Retention_1 = 3,
        Retention_2 = 4,
        Retention_3 = 5,
        Retention_4 = 6,
        EventFull = 7,
        DailyRewardForgotten = 8,
        VIPRewardForgotten = 9,
        VIPIsNotAutoRenew = 10,
        NewVIPPeriodStarted = 11,
        GuildLeaderRetention = 990,
        Booster_Timer = 1000,
        EventStart = 2000,
        EventEnd = 3000,
        EventStartPhase1 = 4000
    }
}
