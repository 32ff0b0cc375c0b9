/*
 * Planeswalker entities: all, the playable ones, or one by id.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IPlaneswalkerDatabase : IDatabase
    {
        IEnumerable<Entity> GetAllPlaneswalkers();
        IEnumerable<Entity> GetPlayablePlaneswalkers();
        Entity GetPlaneswalker(string id);
    }
}
