/*
 * Looks up a single box entity by its string id.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IBoxDatabase : IDatabase
    {
        Entity GetBox(string id);
    }
}
