/*
 * Measures the damage this player inflicts on opponents within a turn. GetProgress totals
 * TargetDamage times Stack over the turn's DealDamage and Combat entries that hit another player.
 * Each such entry must come either from this player or from this player's card, passing the
 * objective filter in both cases. A positive total is stored in MissionProgress under the turn
 * number. The method then returns MissionProgress.MaxProgress, which IsComplete also checks
 * against the condition, while GetMaxProgress gives the condition's target.
 */
using UnityEngine;

using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XDealDamageOpponentSingleTurn)]
    public class XDealDamageOpponentSingleTurnMission : MissionBase
    {
        public XDealDamageOpponentSingleTurnMission()
        {
        }

        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats,
                                        PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool lComplete = false;
            
            // Completion requires the condition, its value and an encounter, and then depends only
            // on the stored MissionProgress.MaxProgress.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null && pEncounter != null)
            {
                // Get the progress
                int lProgress = pMissionProgress.MaxProgress;
                
                // Check if the progress meets the condition
                lComplete = pObjectiveCondition.Value.Check(lProgress);
            }
            
            return lComplete;            
        }

        public override int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController,
                                        Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            // The per-call sum begins at 0, so only the current turn's entries feed it.
            int lProgress = 0;

            // Take all the events for this turn
            if (pBattleLogTurn.Phases != null)
            {
                foreach (BattleLogPhase lPhase in pBattleLogTurn.Phases)
                {
                    // Every entry of each phase is visited; phases whose Entries are null are
                    // skipped.
                    if (lPhase.Entries != null)
                    {
                        foreach (BattleLogEntry lEntry in lPhase.Entries)
                        {
                            // Check if the entry type is correct to compute the progress
                            if (lEntry.EntryType == BattleLogEntryType.DealDamage || 
                                lEntry.EntryType == BattleLogEntryType.Combat)
                            {
                                // The source player and the source card feed the two alternative
                                // tests below.
                                Player lSourcePlayer = lEntry.SourcePlayer;
                                Card lSourceCard = lEntry.SourceCard;

                                // Check the conditions
                                bool lSourcePlayerCondition = lSourcePlayer != null && 
                                                              lSourcePlayer == pPlayerController.Player &&
                                                              SatisfiesFilter(lSourcePlayer, pObjectiveCondition);
                                // An entry qualifies if its source player is this player and
                                // passes the filter, or if it hits an opponent with a
                                // filter-passing source card of this player.
                                bool lTargetOpponenetCondition = HasSameOwner(lSourceCard, pPlayerController.Player) &&
                                                                 lEntry.TargetPlayer != null &&
                                                                 lEntry.TargetPlayer != pPlayerController.Player && 
                                                                 lEntry.TargetDamage > 0 &&
                                                                 SatisfiesFilter(lSourceCard, pObjectiveCondition);
                                // Passing either test is not enough by itself: the target check
                                // that follows still applies.
                                if (lSourcePlayerCondition || lTargetOpponenetCondition)
                                {
                                    // Example: an entry against an opponent with TargetDamage 2
                                    // and Stack 4 adds 8. The same entry aimed at this player, or
                                    // with no target player, adds 0.
                                    if (lEntry.TargetPlayer != null && 
                                        lEntry.TargetPlayer != pPlayerController.Player && 
                                        lEntry.TargetDamage > 0)
                                    {
                                        // There is progress, so we add it
                                        lProgress += lEntry.TargetDamage * lEntry.Stack;
                                    }
                                }
                            }
                        }
                    }
                }

                // A turn with no qualifying damage records nothing; otherwise the sum is passed to
                // AddProgress with the turn number.
                if (lProgress > 0)
                {
                    // There is progress, so we add it
                    pMissionProgress.AddProgress(pBattleLogTurn.Turn, lProgress);
                }

                // Get the progress from the mission
                lProgress = pMissionProgress.MaxProgress;
            }
            
            // With no phases, 0 is returned without reading MissionProgress; otherwise the value
            // is MaxProgress read after recording.
            return lProgress;
        }

        public override int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int lProgress = 0;

            // Returns 0 when the condition or its value is missing.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                // Retrieves the damage from the objective condition
                lProgress = pObjectiveCondition.Value.Value;
            }

            return lProgress;            
        }

        public override bool IsIncremental()
        {
            return true;
        }
    }
}
