using UnityEngine;

using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.Data;
using PRIDEREN.Controller;

namespace PRIDEREN.Mission
{
    /// <summary>
    /// Counts cards cast by this player that pass the objective filter. Each turn's count is saved,
    /// and completion checks MaxProgress.
    /// </summary>
    [MissionResolver(ObjectiveType.XCastCardSingleTurn)]
    public class XCastCardSingleTurnMission : MissionBase
    {
        public XCastCardSingleTurnMission()
        {
        }

        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool complete = false;
            // Without an encounter or an objective value this never reports complete. Only
            // MaxProgress is checked, not GetTotalProgress.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null && pEncounter != null)
            {
                // Check if the progress is equal to the objective condition N-cards value
                complete = pObjectiveCondition.Value.Check(pMissionProgress.MaxProgress);
            }
            
            return complete;
        }

        /// <summary>
        /// Adds up Stack over this turn's CardCast entries whose source card passes the filter and
        /// is owned by the player. For example, two casts with Stack 2 and 1 give 3 for this turn.
        /// </summary>
        public override int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int progress = 0;

            if (pBattleLogTurn != null && pBattleLogTurn.Phases != null)
            {
                // Take all the events for this turn
                foreach (BattleLogPhase lPhase in pBattleLogTurn.Phases)
                {
                    if (lPhase.Entries != null)
                    {
                        foreach (BattleLogEntry lEntry in lPhase.Entries)
                        {
                            // Check if the entry type is correct to calculate this mission
                            if (lEntry.EntryType == BattleLogEntryType.CardCast)
                            {
                                // Source card
                                Card sourceCard = lEntry.SourceCard;

                                // Check the conditions
                                if (SatisfiesFilter(sourceCard, pObjectiveCondition) &&
                                    HasSameOwner(sourceCard, pPlayerController.Player))
                                {
                                    // There is progress, so we add it
                                    progress += lEntry.Stack;
                                }
                            }
                        }
                    }
                }

                // If we have progress, we add it
                if (progress > 0)
                {
                    // A turn is recorded only when it adds something. The value returned below is
                    // the saved MaxProgress, not this turn's count.
                    pMissionProgress.AddProgress(pBattleLogTurn.Turn, progress);
                }

                // Get the progress from the mission
                progress = pMissionProgress.MaxProgress;
            }

            // Returns 0 when there is no battle log turn or it has no phases, even if progress was
            // saved before.
            return progress;
        }

        public override int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int progress = 0;

            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                // Retrieves the required count of cast card from the objective condition
                progress = pObjectiveCondition.Value.Value;
            }

            return progress;
        }

        public override bool IsIncremental()
        {
            // This mission is incremental
            return true;
        }
    }
}
