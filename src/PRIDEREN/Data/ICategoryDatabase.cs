/*
 * Category entities: one by id, or the full list.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface ICategoryDatabase : IDatabase
    {
        Entity GetCategory(string id);
        List<Entity> GetCategories();
    }
}
