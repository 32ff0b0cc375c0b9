/*
 * For each battle-log turn, adds the Stack of every entry that Verify accepts for the controller's
 * player, then records the positive sum through AddProgress. GetMaxProgress takes its target from
 * the objective condition. IsIncremental is always true.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    /// <summary>
    /// Shared counter for card moves, with subclasses supplying Verify. Progress and completion
    /// both read GetTotalProgress, the sum over the fight.
    /// </summary>
    public abstract class XMoveCardToFromBase : IMissionBase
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
            int value = 0;

            if (pBattleLogTurn != null)
            {
                // When a turn is given, its Phases and every Entries list must be non-null.
                foreach (BattleLogPhase phase in pBattleLogTurn.Phases)
                {
                    foreach (BattleLogEntry entry in phase.Entries)
                    {
                        // Verify decides which entries count.
                        // XMoveCardFromGraveyardToHandOrBattlefield, for example, accepts MoveCard
                        // entries by that player from Graveyard to Hand or Battlefield.
                        if (Verify(entry, pPlayerController.Player))
                        {
                            // Stack is the number of moves, so an entry with Stack 3 adds 3.
                            value += entry.Stack;
                        }
                    }
                }
            }

            // A null turn leaves value at 0, so AddProgress is skipped and the stored total is
            // still returned.
            if (value > 0)
            {
                pMissionProgress.AddProgress(pBattleLogTurn.Turn, value);
            }

            // Reload in case the maximum amount has been reached
            value = pMissionProgress.GetTotalProgress();

            return value;
        }

        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool result = false;

            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null &&
                pEncounter != null)
            {
                // Completion uses the accumulated total and requires an encounter.
                int moveCount = pMissionProgress.GetTotalProgress();

                if (pObjectiveCondition.Value.Check(moveCount))
                {
                    result = true;
                }
            }

            return result;
        }

        public bool IsIncremental()
        {
            return true;
        }

        /// <summary>
        /// Called once per entry with the controller's player, and returns true when the entry
        /// should count.
        /// </summary>
        protected abstract bool Verify(BattleLogEntry pEntry, Player pPlayer);
    }
}
