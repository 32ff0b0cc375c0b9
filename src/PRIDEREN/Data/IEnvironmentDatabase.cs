/*
 * Environment entities: the full list, or one by id.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IEnvironmentDatabase : IDatabase
    {
        List<Entity> GetEnvironments();
        Entity GetEnvironment(string id);
    }
}
