/*
 * Records the current turn number as progress for each turn in which the player's CardController
 * reports that ascend is not active. It returns MaxProgress and checks that figure for completion.
 * The stored value is a turn number, not a count of events.
 */
using UnityEngine;
using PRIDEREN.Mission;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Missions
{
    [MissionResolver(new[] { ObjectiveType.XRoundAscend })]
    public class XRoundAscendMission : IMissionBase
    {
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

        public int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            // Turn 0 and a null turn are skipped. On turn 5 with ascend inactive, AddProgress(5,
            // 5) is called, passing the turn as both the key and the amount.
            if (pBattleLogTurn != null && pBattleLogTurn.Turn > 0 && !pPlayerController.CardController.IsAscendActive())
            {
                pMissionProgress.AddProgress(pBattleLogTurn.Turn, pBattleLogTurn.Turn);
            }

            // MaxProgress is returned even when nothing was added this turn.
            return pMissionProgress.MaxProgress;
        }

        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool result = false;

            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null &&
                pEncounter != null)
            {
                // Check compares the condition against MaxProgress, the figure built from the
                // recorded turn numbers.
                int maxRound = pMissionProgress.MaxProgress;
                result = pObjectiveCondition.Value.Check(maxRound);
            }

            return result;

        }

        public bool IsIncremental()
        {
            return true;
        }
    }
}
