/*
 * Operations a reward log records: add, delete and unlock.
 */
namespace PRIDEREN.Service
{
    public enum RewardLogOperationType
    {
        Add = 0,
        Delete = 1,
        Unlock = 2
    }
}
