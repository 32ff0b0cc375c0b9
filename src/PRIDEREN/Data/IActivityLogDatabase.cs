/*
 * Activity log entities: all entries, one static log, or one entry by id.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IActivityLogDatabase : IDatabase
    {
        List<Entity> GetActivityLogEntries();
        Entity GetStaticActivityLog();
        Entity GetActivityLogEntry(string id);
    }
}
