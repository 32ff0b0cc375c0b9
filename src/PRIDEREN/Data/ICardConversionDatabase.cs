/*
 * Card conversions: all entities, or one chosen by Rarity.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface ICardConversionDatabase : IDatabase
    {
        List<Entity> GetCardConversions();
        Entity GetCardConversionByRarity(Rarity rarity);
    }
}
