/*
 * Game event lookups: events by id, by tag or all at once, and nodes and chapters by id list.
 * Typed objective, reward and team data are looked up by id.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IGameEventDatabase : IDatabase
    {
        List<Entity> GetGameEventNodes(List<string> ids);
        List<Entity> GetGameEventChapters(List<string> ids);
        ObjectiveData GetGameEventObjective(string id);
        RewardsData GetGameEventReward(string id);
        List<Entity> GetGameEvents();
        Entity GetGameEvent(string id);
        Entity GetGameEventByTag(string tag);
        TeamDisplayData GetGameEventTeam(string sTeamEntityId);
    }
}
