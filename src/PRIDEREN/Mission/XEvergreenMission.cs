/*
 * Reads one counter from the GameStats.XEvergreen dictionary, using the condition's EvergreenVar
 * as the key. GetProgress returns that counter and IsComplete checks it against the condition.
 * MissionProgress is not touched, so nothing is recorded per turn.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(new[] { ObjectiveType.XEvergreen })]
    public class XEvergreenMission : IMissionBase
    {
        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool result = false;

            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null &&
                pGameStats != null &&
                pGameStats.XEvergreen != null)
            {
                int value = 0;
                // A key that is not in the dictionary is treated as 0, and Check is still run on
                // that 0.
                if (pGameStats.XEvergreen.ContainsKey(pObjectiveCondition.EvergreenVar))
                {
                    value = pGameStats.XEvergreen[pObjectiveCondition.EvergreenVar];
                }

                result = pObjectiveCondition.Value.Check(value);
            }

            return result;
        }

        public int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int value = 0;

            // Every guard must hold, and the key must be present, for the counter to be read.
            // Otherwise GetProgress returns 0.
            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null &&
                pGameStats != null &&
                pGameStats.XEvergreen != null &&
                pGameStats.XEvergreen.ContainsKey(pObjectiveCondition.EvergreenVar))
            {
                value = pGameStats.XEvergreen[pObjectiveCondition.EvergreenVar];
            }

            return value;
        }

        // The target is the condition's Value.Value, or 0 when the condition or its Value is
        // missing.
        public int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int value = 0;

            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null)
            {
                value = pObjectiveCondition.Value.Value;
            }

            return value;
        }

        // Always reports the mission as incremental.
        public bool IsIncremental()
        {
            return true;
        }
    }
}
