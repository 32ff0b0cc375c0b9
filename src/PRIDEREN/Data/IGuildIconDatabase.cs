/*
 * Guild icon entities: the full list, or one by id.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IGuildIconDatabase : IDatabase
    {
        List<Entity> GetIcons();
        Entity GetIcon(string id);
    }
}
