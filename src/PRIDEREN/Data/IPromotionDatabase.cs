/*
 * Promotion lookups by id, by PromotionType, or by a data type T constrained to IComponent.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IPromotionDatabase : IDatabase
    {
        Entity GetPromotionWithId(string id);
        List<Entity> GetPromotionsByType(PromotionType type);
        List<Entity> GetPromotionsForData<T>() where T : IComponent;
    }
}
