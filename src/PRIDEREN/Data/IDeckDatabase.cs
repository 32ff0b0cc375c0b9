/*
 * Deck entities: the full list, or one by id.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IDeckDatabase : IDatabase
    {
        List<Entity> GetDecks();
        Entity GetDeck(string id);
    }
}
