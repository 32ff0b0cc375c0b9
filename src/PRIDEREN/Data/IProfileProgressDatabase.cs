/*
 * Returns the full list of profile progress entities.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IProfileProgressDatabase : IDatabase
    {
        List<Entity> GetProfileProgress();
    }
}
