/*
 * Level progression data by progression name. Converts between level and experience: total or
 * additional experience for a level, and the level reached at a total experience.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface ILevelProgressionDatabase : IDatabase
    {
        List<Entity> GetGameLevelProgression();
        LevelProgressionData GetGameLevelProgressionByName(string levelProgressionName);
        int GetTotalExperienceForLevel(string levelProgressionName, int level);
        int GetAdditionalExperienceForLevel(string levelProgressionName, int level);
        int GetLevelByTotalExperience(string levelProgressionName, int experience);
    }
}
