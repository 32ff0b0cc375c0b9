/*
 * Adds up the damage this player deals to opponents during one battle turn and keeps it in
 * MissionProgress. GetProgress scans the turn's DealDamage and Combat entries and sums
 * TargetDamage times Stack for qualifying hits on a player other than this one. It records the sum
 * for the turn when positive and returns MissionProgress.MaxProgress. IsComplete tests that same
 * saved value against the condition, and GetMaxProgress supplies the condition's target.
 */
using UnityEngine;

using PRIDEREN.Model;
using PRIDEREN.Controller;
using PRIDEREN.Service;
using PRIDEREN.Data;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XDealDamageOpponentSingleFight)]
    public class XDealDamageOpponentSingleFightMission : MissionBase
    {
        public XDealDamageOpponentSingleFightMission()
        {
        }
        
        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats,
                                        PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool lComplete = false;
            // A null condition, condition value or encounter means incomplete, whatever has been
            // recorded.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null && pEncounter != null)
            {
                // Get the progress
                int lProgress = pMissionProgress.MaxProgress;
                
                // Check if the progress meets the condition
                lComplete = pObjectiveCondition.Value.Check(lProgress);   
            }
            
            return lComplete;            
        }

        public override int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            // The running sum covers this turn only; it starts at 0 on every call, so earlier
            // turns reach the result only through MissionProgress.
            int lProgress = 0;

            // Null checks
            if (pBattleLogTurn != null && pBattleLogTurn.Phases != null)
            {
                // Take all the events for this turn
                foreach (BattleLogPhase lPhase in pBattleLogTurn.Phases)
                {
                    // Phases with a null entry list are skipped.
                    if (lPhase.Entries != null)
                    {
                        foreach (BattleLogEntry lEntry in lPhase.Entries)
                        {
                            // Check if entry type is the correct one to calc the mission
                            if (lEntry.EntryType == BattleLogEntryType.DealDamage || 
                                lEntry.EntryType == BattleLogEntryType.Combat)
                            {
                                // Source player
                                Player lSourcePlayer = lEntry.SourcePlayer;
                                // Source card
                                Card lSourceCard = lEntry.SourceCard;
                                
                                // Check the conditions
                                bool lSourcePlayerCondition = lSourcePlayer != null && lSourcePlayer == pPlayerController.Player &&
                                                          SatisfiesFilter(lSourcePlayer, pObjectiveCondition);
                                // The first test accepts entries whose source player is this
                                // player and passes the filter. This one accepts opponent hits
                                // whose source card is this player's and passes the filter.
                                bool lOpponentCondition = HasSameOwner(lSourceCard, pPlayerController.Player) &&
                                                          lEntry.TargetPlayer != null && 
                                                          lEntry.TargetPlayer != pPlayerController.Player && 
                                                          lEntry.TargetDamage > 0 &&
                                                          SatisfiesFilter(lSourceCard, pObjectiveCondition);
                                // Either test admits the entry, but both paths still pass through
                                // the target check below.
                                if (lSourcePlayerCondition || lOpponentCondition)
                                {
                                    // Damage counts only when it lands on a player who is not this
                                    // player. Example: TargetDamage 4 with Stack 3 adds 12. An
                                    // entry hitting this player, an entry with no target player,
                                    // or one with TargetDamage 0 adds nothing even if it passed
                                    // the tests above.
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

                // Only a positive turn sum is recorded, under the turn's number. The method then
                // returns MissionProgress.MaxProgress as read after the AddProgress call, not this
                // turn's sum.
                if (lProgress > 0)
                {
                    // There is progress, so we add it
                    pMissionProgress.AddProgress(pBattleLogTurn.Turn, lProgress);
                }

                // Get the score from the mission
                lProgress = pMissionProgress.MaxProgress;
            }
            
            // Returns 0 when the log or its phases are null; the saved progress is then not read.
            return lProgress;
        }

        public override int GetMaxProgress(GameStats pGameStats, PlayerController pPlayer, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int lProgress = 0;

            // The target comes from the condition's value, or 0 if either is missing.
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
