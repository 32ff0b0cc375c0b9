/*
 * Booster entities, looked up by id or by tag.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IBoosterDatabase : IDatabase
    {
        Entity GetBooster(string id);
        IEnumerable<Entity> GetBoostersByTag(string tag);
    }
}
