/*
 * Daily reward lookups, overloaded by year and month or by id.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IDailyRewardsDatabase : IDatabase
    {
        List<Entity> GetDailyRewards(int year, int month);
        Entity GetDailyRewards(string id);
    }
}
