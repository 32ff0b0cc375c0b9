/*
 * Tracks the objective with the shared GameStats.XCreatureDead counter. GetProgress returns that
 * counter, GetMaxProgress returns the condition's target value, and IsComplete hands the counter
 * to the condition's Check, so neither the turn log nor the saved MissionProgress plays a part. It
 * extends MissionBase and adds a protected IsCardExiled helper that tests a single log entry.
 */
using UnityEngine;

using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Data;
using PRIDEREN.Controller;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XCreatureDead)]
    public class XCreatureDeadMission : MissionBase
    {
        #region Public methods
        public XCreatureDeadMission()
        {
        }

        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool complete = false;
            // A null stats object, condition or condition value yields false.
            if (pGameStats != null && pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                complete = pObjectiveCondition.Value.Check(pGameStats.XCreatureDead);
            }

            return complete;
        }

        public override int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int progress = 0;
            // Missing stats give 0 progress instead of an exception.
            if (pGameStats != null)
            {
                progress = pGameStats.XCreatureDead;
            }

            return progress;
        }

        public override int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int progress = 0;
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                progress = pObjectiveCondition.Value.Value;
            }

            return progress;
        }

        public override bool IsIncremental()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// True only for a MoveCard entry whose destination is the Exile location. Any other entry
        /// type, or a move to another location, returns false. The entry's fields are read without
        /// a null check.
        /// </summary>
        protected bool IsCardExiled(BattleLogEntry pEntry)
        {
            bool exiled = false;
            if (pEntry.EntryType == BattleLogEntryType.MoveCard &&
                pEntry.DestinationLocation == LocationType.Exile)
            {
                exiled = true;
            }

            return exiled;
        }
    }
}
