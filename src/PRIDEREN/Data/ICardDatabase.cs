/*
 * Card entities, all or by id, plus a Loaded state flag.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface ICardDatabase : IDatabase
    {
        bool Loaded { get; }
        IEnumerable<Entity> GetCards();
        Entity GetCard(string id);
    }
}
