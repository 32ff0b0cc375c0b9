/*
 * Counts all damage dealt by this player's filtered cards or by this player, and judges it by
 * MissionProgress.GetTotalProgress instead of MaxProgress. GetProgress sums the turn's DealDamage
 * and Combat entries, records a positive sum for the turn and returns GetTotalProgress. IsComplete
 * runs the condition's Check on that same total. The target of an entry is never inspected.
 */
using UnityEngine;

using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XDealDamageSingleFight)]
	public class XDealDamageSingleFightMission : MissionBase
    {
        public XDealDamageSingleFightMission()
		{
		}
		
		public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats,
                                        PlayerController pPlayer, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool lComplete = false;

            // When a condition, its value and an encounter are present, the result is Check on
            // GetTotalProgress; otherwise it is false.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null && pEncounter != null)
            {
                // Get the progress
                int lProgress = pMissionProgress.GetTotalProgress();
                
                // Check if the progress meets the condition
                lComplete = pObjectiveCondition.Value.Check(lProgress);
 
            }
            
            return lComplete;            
        }
		
		public override int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController,
                                        Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            // Starts at 0 on each call; earlier turns contribute only through MissionProgress.
            int lProgress = 0;
            
            // Null checks
            if (pBattleLogTurn != null && pBattleLogTurn.Phases != null)
            {
                // Take all the events for this turn
                foreach (BattleLogPhase lPhase in pBattleLogTurn.Phases)
                {
                    if (lPhase.Entries != null)
                    {
                        foreach (BattleLogEntry lEntry in lPhase.Entries)
                        {
                            // Check if entry type meets the condition
                            if (lEntry.EntryType == BattleLogEntryType.DealDamage ||
                                lEntry.EntryType == BattleLogEntryType.Combat)
                            {
                                Card lSourceCard = lEntry.SourceCard;

                                // Check the conditions
                                bool lNormalCondition = SatisfiesFilter(lSourceCard, pObjectiveCondition);
                                // Entries from this player's own card that passes the filter.
                                if (lNormalCondition && HasSameOwner(lSourceCard, pPlayerController.Player))
                                {
                                    // One damage field is used per entry, in the order blocker,
                                    // target, attacker. Example: BlockerDamage 0, TargetDamage 2,
                                    // AttackerDamage 5 and Stack 3 add 6; AttackerDamage is
                                    // ignored because TargetDamage was positive.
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
                                    // Other entries, including those whose source card fails the
                                    // owner test, count TargetDamage times Stack when
                                    // SatisfiesFilter on the card passes and the entry's source
                                    // player is this player.
                                    bool lSourcePlayerCondition = SatisfiesFilter(lSourceCard, pObjectiveCondition);
                                    if (lSourcePlayerCondition && lEntry.SourcePlayer == pPlayerController.Player &&
                                        lEntry.TargetDamage > 0)
                                    {
                                        lProgress += lEntry.TargetDamage * lEntry.Stack;
                                    }
                                }
                            }
                        }
                    }
                }

                // Only a positive sum reaches AddProgress, keyed by the turn number.
                if (lProgress > 0)
                {
                    pMissionProgress.AddProgress(pBattleLogTurn.Turn, lProgress);
                }

                // Returns the GetTotalProgress read after recording, not this turn's sum.
                lProgress = pMissionProgress.GetTotalProgress();
            }
			
			// Returns 0 when the turn log or its phases are null.
			return lProgress;
		}
		
        public override int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int lProgress = 0;

            // The target is 0 without a condition value.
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
