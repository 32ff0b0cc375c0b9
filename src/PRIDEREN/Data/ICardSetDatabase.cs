/*
 * Typed CardSetData lookups: all sets, one by SeriesType, or a list by FormatType.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface ICardSetDatabase : IDatabase
    {
        List<CardSetData> GetAllCardSets();
        CardSetData GetCardSetBySeries(SeriesType series);
        List<CardSetData> GetCardSetsByFormat(FormatType format);
    }
}
