/*
 * Adds up life the controller's player gains in each battle-log turn and records the positive turn
 * sum through AddProgress. The subclass's GetProgressValue decides which stored figure GetProgress
 * returns and IsComplete checks. Both methods call that one hook, so the reported progress and the
 * completion test always use the same number.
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
    /// Shared life-gain tracker. Subclasses choose which stored figure GetProgress returns, and
    /// IsComplete reads the same figure.
    /// </summary>
    public abstract class XGainLifeBaseMission : IMissionBase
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

            // When a turn is given, its Phases and each Entries list must be non-null.
            if (pBattleLogTurn != null)
            {
                foreach (BattleLogPhase phase in pBattleLogTurn.Phases)
                {
                    foreach (BattleLogEntry entry in phase.Entries)
                    {
                        // An entry counts only when it is LifeGained, heals more than 0 and
                        // targets the controller's player. Healing 2 with Stack 3 adds 6.
                        if (entry.EntryType == BattleLogEntryType.LifeGained &&
                            entry.TargetHealed > 0 &&
                            entry.TargetPlayer == pPlayerController.Player)
                        {
                            value += (entry.TargetHealed * entry.Stack);
                        }
                    }
                }
            }

            // A null turn leaves value at 0, so AddProgress and the read of Turn are skipped.
            if (value > 0)
            {
                pMissionProgress.AddProgress(pBattleLogTurn.Turn, value);
            }

            // Reload in case the maximum amount has been reached
            value = GetProgressValue(pMissionProgress);

            return value;
        }

        public bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool result = false;

            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null &&
                pEncounter != null)
            {
                // Reads the figure the subclass picks. pEncounter must be
                // non-null.
                int lifeGained = GetProgressValue(pMissionProgress);

                if (pObjectiveCondition.Value.Check(lifeGained))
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
        /// XGainLifeSingleFightMission returns GetTotalProgress and XGainLifeSingleTurnMission
        /// returns MaxProgress. GetProgress and IsComplete both call this method.
        /// </summary>
        protected abstract int GetProgressValue(MissionProgress pMissionProgress);
    }
}
