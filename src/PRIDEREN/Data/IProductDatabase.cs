/*
 * Product lookups by id, SKU or tag, the full list of entities or ids, and all IAP cost data.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IProductDatabase : IDatabase
    {
        Entity GetProduct(string id);
        Entity GetProductBySku(string sku);
        List<Entity> GetProducts();
        List<string> GetProductIds();
        IEnumerable<Entity> GetProductsByTag(string tag);
        IEnumerable<ProductIAPCostData> GetAllProductIAPCostData();
    }
}
