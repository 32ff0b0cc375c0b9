/*
 * Returns the full list of future release entities.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IFutureReleaseDatabase : IDatabase
    {
        List<Entity> GetFutureReleases();
    }
}
