/*
 * Encounter lookups. Batches are read by id list and returned as typed EncounterData or as raw
 * entities. Typed lookups resolve the objective, rewards, special rule and tutorial event from
 * their string references.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IEncounterDatabase : IDatabase
    {
        List<EncounterData> GetEncounters(List<string> ids);
        List<Entity> GetEncounterEntities(List<string> ids);
        ObjectiveData GetEncounterObjective(string objectiveRef);
        RewardsData GetEncounterObjectiveReward(string objectiveRef);
        RewardsData GetEncounterReward(string rewardRef);
        EncounterSpecialRuleData GetEncounterSpecialRule(string specialRuleRef);
        EncounterTutorialEventData GetEncounterTutorialEvent(string tutorialEventRef);
    }
}
