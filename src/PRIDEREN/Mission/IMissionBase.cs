/*
 * Contract for a mission type: given game stats, the player controller, the encounter and an
 * objective condition, it decides completion, reports current and maximum progress, and says
 * whether progress is incremental.
 */
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    public interface IMissionBase
    {
        bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition);

        /// <summary>
        /// Only GetProgress takes a BattleLogTurn, and GetMaxProgress is the only check without a
        /// MissionProgress.
        /// </summary>
        int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition);

        int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition);

        bool IsIncremental();
    }
}
