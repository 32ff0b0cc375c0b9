/*
 * Plane entities: all as a sequence, or one by id.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IPlaneDatabase : IDatabase
    {
        IEnumerable<Entity> GetPlanes();
        Entity GetPlane(string id);
    }
}
