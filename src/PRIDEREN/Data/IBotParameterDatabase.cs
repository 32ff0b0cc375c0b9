/*
 * Bot parameters: all as entities, or typed data for a player level.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IBotParameterDatabase : IDatabase
    {
        List<Entity> GetGameBotParameters();
        BotParameterData GetGameBotParameterByPlayerLevel(int playerLevel);
    }
}
