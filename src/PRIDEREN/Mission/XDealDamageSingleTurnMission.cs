/*
 * Sums the damage that this player's filtered cards, or this player as source, deal in one turn,
 * whatever the target, and keeps the result in MissionProgress. GetProgress records a positive
 * turn sum under the turn number and returns MissionProgress.MaxProgress. IsComplete checks that
 * same value against the objective condition, and GetMaxProgress reads the target from the
 * condition. The per-entry rules match XDealDamageSingleFightMission, but this class reads
 * MaxProgress rather than GetTotalProgress.
 */
using UnityEngine;

using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XDealDamageSingleTurn)]
    public class XDealDamageSingleTurnMission : MissionBase
    {
        public XDealDamageSingleTurnMission()
        {
        }

        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats,
                                        PlayerController pPlayer, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool lComplete = false;

            // A missing condition, condition value or encounter leaves the mission incomplete.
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
            // The sum is fresh on each call, so only the given turn's entries add to it.
            int lProgress = 0;
            
            // Null checks
            if (pBattleLogTurn.Phases != null)
            {
                // Take all the events for this turn
                foreach (BattleLogPhase lPhase in pBattleLogTurn.Phases)
                {
                    // Phases without entries are skipped.
                    if (lPhase.Entries != null)
                    {
                        foreach (BattleLogEntry lEntry in lPhase.Entries)
                        {
                            // Check if entry type is the correct one to compute the progress
                            if (lEntry.EntryType == BattleLogEntryType.DealDamage ||
                                lEntry.EntryType == BattleLogEntryType.Combat)
                            {
                                // The source card drives both the owner test and the filter in
                                // each branch.
                                Card lSourceCard = lEntry.SourceCard;

                                // Check the conditions
                                bool lSourceCardCondition = SatisfiesFilter(lSourceCard, pObjectiveCondition);
                                // A filtered source card owned by this player credits its damage.
                                if (lSourceCardCondition && HasSameOwner(lSourceCard, pPlayerController.Player))
                                {
                                    // Only the first positive field counts, blocker before target
                                    // before attacker. Example: BlockerDamage 3 and AttackerDamage
                                    // 1 with Stack 2 add 6.
                                    if (lEntry.BlockerDamage > 0)
                                    {
                                        lProgress += lEntry.BlockerDamage * lEntry.Stack;
                                    }
                                    else if (lEntry.TargetDamage > 0)
                                    {
                                        lProgress += lEntry.TargetDamage * lEntry.Stack;
                                    }
                                    else if (lEntry.AttackerDamage > 0)
                                    {
                                        lProgress += lEntry.AttackerDamage * lEntry.Stack;
                                    }
                                }
                                else
                                {
                                    // Fallback when the card test fails: TargetDamage times Stack
                                    // counts if SatisfiesFilter on the card passes and the entry's
                                    // SourcePlayer is this player. Example: TargetDamage 5 with
                                    // Stack 1 adds 5.
                                    bool lSourceCardPlayer = SatisfiesFilter(lSourceCard, pObjectiveCondition);
                                    if (lSourceCardPlayer &&
                                        lEntry.SourcePlayer == pPlayerController.Player && lEntry.TargetDamage > 0)
                                    {
                                        lProgress += lEntry.TargetDamage * lEntry.Stack;
                                    }
                                }
                            }
                        }
                    }
                }

                // Nothing is recorded for a turn whose sum is 0.
                if (lProgress > 0)
                {
                    // There is progress, so we add it
                    pMissionProgress.AddProgress(pBattleLogTurn.Turn, lProgress);
                }
                
                // Get the progress from the mission
                lProgress = pMissionProgress.MaxProgress;
            }
            
            // Returns MaxProgress read after recording, or 0 when Phases is null.
            return lProgress;
        }

        public override int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int lProgress = 0;

            // A null condition or value gives a target of 0.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                lProgress = pObjectiveCondition.Value.Value;
            }

            return lProgress;            
        }

        public override bool IsIncremental()
        {
            // This mission is incremental
            return true;
        }
    }
}
