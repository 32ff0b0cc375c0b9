/*
 * Counts cards the controller's player draws in each battle-log turn by adding the Stack of every
 * DrawCard entry from that player. It implements IMissionBase directly, is registered for
 * XDrawCardSingleTurn, and uses MaxProgress for both the returned value and completion. Each
 * positive turn total goes to AddProgress before MaxProgress is read back.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(new[] { ObjectiveType.XDrawCardSingleTurn })]
    public class XDrawCardThisFight : IMissionBase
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

            // When a turn is given, its Phases and every phase's Entries must be non-null, because
            // neither is checked.
            if (pBattleLogTurn != null)
            {
                foreach (BattleLogPhase phase in pBattleLogTurn.Phases)
                {
                    foreach (BattleLogEntry entry in phase.Entries)
                    {
                        if (entry.EntryType == BattleLogEntryType.DrawCard && entry.SourcePlayer == pPlayerController.Player)
                        {
                            // Stack is the number of draws the entry stands for, so an entry with
                            // Stack 2 adds 2.
                            value += entry.Stack;
                        }
                    }
                }
            }

            // With a null turn the value stays 0, so pBattleLogTurn.Turn is not read and the
            // stored MaxProgress is still returned.
            if(value > 0)
            {
                pMissionProgress.AddProgress(pBattleLogTurn.Turn, value);
            }

            // Reload in case the maximum amount has been reached
            value = pMissionProgress.MaxProgress;

            return value;
        }

        // Checks MaxProgress against the condition, and only when an encounter is present.
        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool result = false;

            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null &&
                pEncounter != null)
            {
                int maxDrawCount = pMissionProgress.MaxProgress;

                if (pObjectiveCondition.Value.Check(maxDrawCount))
                {
                    result = true;
                }
            }

            return result;
        }

        // Always reports the mission as incremental.
        public bool IsIncremental()
        {
            return true;
        }
    }
}
