/*
 * Reports the XEnergizedGems counter from GameStats both as progress and as the figure IsComplete
 * checks. No MissionProgress is read or written, so the result depends only on the stats passed
 * in.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(new[] {ObjectiveType.xEnergizedGems})]
    public class XEnergizedGemsMission : IMissionBase
    {
        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool result = false;

            // pObjectiveCondition and pGameStats must be non-null here; only the condition's Value
            // and the encounter are tested.
            if (pObjectiveCondition.Value != null &&
                pEncounter != null)
            {
                result = pObjectiveCondition.Value.Check(pGameStats.XEnergizedGems);
            }

            return result;
        }

        public int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int value = 0;

            // Null stats give 0 instead of throwing.
            if (pGameStats != null)
                value = pGameStats.XEnergizedGems;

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
