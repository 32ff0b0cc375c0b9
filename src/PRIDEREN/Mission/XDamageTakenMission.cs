/*
 * Uses the shared GameStats.DamagesTaken total as the mission's progress and the objective
 * condition's value as its target; IsComplete runs the condition's Check on that total. It
 * implements IMissionBase directly and ignores the battle log and the saved MissionProgress.
 */
using UnityEngine;

using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Data;
using PRIDEREN.Controller;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XDamageTaken)]
    public class XDamageTakenMission : IMissionBase
    {
        public XDamageTakenMission()
        {
        }

        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool complete = false;
            // Unlike GetProgress, completion also needs a non-null encounter. Without one, or
            // without stats or a condition value, the result is false.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null && pEncounter != null && pGameStats != null)
            {
                complete = pObjectiveCondition.Value.Check(pGameStats.DamagesTaken);
            }

            return complete;
        }

        public int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int progress = 0;
            // Null stats report 0 progress.
            if (pGameStats != null)
            {
                progress = pGameStats.DamagesTaken;
            }

            return progress;
        }

        public int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int progress = 0;
            // A missing condition or value makes the target 0.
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
    }
}
