/*
 * Reward screen actions: exit, mark as claimed, or move to the next reward.
 */
namespace PRIDEREN.Events
{
    public enum RewardEvent
    {
        Exit = 0,
        Claimed = 1,
        Next = 2
    }
}
