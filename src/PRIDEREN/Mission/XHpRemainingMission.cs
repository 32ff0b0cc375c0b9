/*
 * Uses the player's planeswalker's current HP both as progress and as the figure IsComplete
 * checks. No MissionProgress or battle-log data is used, so each call reflects the HP at that
 * moment.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(new[] {ObjectiveType.XHpRemaining})]
    public class XHpRemainingMission : IMissionBase
    {
        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool result = false;

            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null &&
                pPlayerController != null)
            {
                // Player and its Planeswalker must be non-null here; only the controller itself is
                // tested.
                result = pObjectiveCondition.Value.Check(pPlayerController.Player.Planeswalker.CurrentHp);
            }

            return result;
        }

        public int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int value = 0;

            // A null controller or planeswalker gives 0.
            if (pPlayerController != null &&
                pPlayerController.Player.Planeswalker != null)
            {
                value = pPlayerController.Player.Planeswalker.CurrentHp;
            }

            return value;
        }

        // The target is the condition's Value.Value, or 0 when the condition or its Value is
        // missing.
        public int GetMaxProgress(GameStats pGameStats, PlayerController pPlayer, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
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
