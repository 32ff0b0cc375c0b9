/*
 * Reads progress straight from the shared GameStats.XCreatureKilled counter and compares it with
 * the objective condition. GetProgress returns the counter, GetMaxProgress returns the condition's
 * target, and IsComplete returns the condition's Check on the counter. Because it implements
 * IMissionBase directly, it neither walks the battle log nor touches MissionProgress.
 */
using UnityEngine;

using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Data;
using PRIDEREN.Controller;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XCreatureKilled)]
    public class XCreatureKilledMission : IMissionBase
    {
        #region Public methods
        public XCreatureKilledMission()
        {
        }

        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool complete = false;
            // Incomplete whenever the stats, the condition or its value is missing.
            if (pGameStats != null && pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                complete = pObjectiveCondition.Value.Check(pGameStats.XCreatureKilled);
            }

            return complete;
        }

        public int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int progress = 0;
            // Null stats report 0 progress; the battle log argument is not read.
            if (pGameStats != null)
            {
                progress = pGameStats.XCreatureKilled;
            }

            return progress;
        }

        public int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            // A missing condition or value makes the target 0.
            int progress = 0;
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                progress = pObjectiveCondition.Value.Value;
            }

            return progress;
        }

        public bool IsIncremental()
        {
            return true;
        }
        #endregion
    }
}
