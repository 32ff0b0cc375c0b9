/*
 * Scores the largest damage dealt to any single creature in one turn, as credited through this
 * player's filtered cards. GetProgress walks every DealDamage and Combat entry of the turn's log
 * and adds the damage to a per-creature total capped at the condition's target. It then takes
 * whichever is higher, the best creature total or the saved MissionProgress.MaxProgress, and
 * records it only when it beats the saved value. IsComplete checks that saved maximum against the
 * condition, so GetProgress must run for a turn before that turn's damage can complete the
 * mission.
 */
using System.Collections.Generic;
using UnityEngine;

using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XDealDamageCreatureSingleTurn)]
    public class XDealDamageCreatureSingleTurnMission : MissionBase
    {
        public XDealDamageCreatureSingleTurnMission()
        {
        }
        
        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            // Needs a condition, its value and an encounter. Otherwise, or when Check fails on the
            // saved MissionProgress.MaxProgress, the mission is incomplete.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null && pEncounter != null)
            {
                // Get the progress (for given creature)
                int lProgress = pMissionProgress.MaxProgress;

                // Check if the progress meets the condition
                if (pObjectiveCondition.Value.Check(lProgress))
                {
                    return true;
                }
            }

            return false;            
        }

        public override int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int lProgress = 0;
            // Null checks
            if (pBattleLogTurn != null && pBattleLogTurn.Phases != null)
            {
                // Dictionary : Which creature has been damaged for how much ?
                Dictionary<Creature, int> lCreatureDamaged = new Dictionary<Creature, int>();
                
                // The target from the condition caps each creature's running total; GetMaxProgress
                // ignores the stats argument, so null is passed. Example: with a target of 5, a
                // creature hit for 4 and then for 3 is stored as 5, not 7.
                int lMaxProgress = GetMaxProgress(null, pPlayerController, pEncounter, pObjectiveCondition);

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
                                // Creature hurt
                                Card lTargetCard = lEntry.TargetCard;
                                // Only entries whose target card is a creature count; damage to
                                // players or to non-creature cards is ignored.
                                if (lTargetCard != null && lTargetCard.IsCreature)
                                {
                                    // Check the conditions
                                    bool lSourceCardCondition = SatisfiesFilter(lSourceCard, pObjectiveCondition);
                                    // First branch: the source card exists and passes the
                                    // objective filter. Ownership is then tested separately, for
                                    // the source here and for the target below.
                                    if (lSourceCardCondition && lSourceCard != null)
                                    {
                                        // Damage dealt by this player's own filtered card is
                                        // credited to the creature that was hit.
                                        if (HasSameOwner(lSourceCard, pPlayerController.Player))
                                        {
                                            // The target's Creature component is the dictionary
                                            // key, so every entry that hits the same creature adds
                                            // to one total for the turn.
                                            Creature lCreatureUser = lTargetCard.GetComponent<Creature>();
                                            int lDamages = 0;
                                        
                                            // Check if the creature is in the damaged list
                                            if (lCreatureDamaged.ContainsKey(lCreatureUser))
                                            {
                                                lDamages = lCreatureDamaged[lCreatureUser];
                                            }
                                            else
                                            {
                                                // A first hit starts the creature at 0 before this
                                                // entry's damage is added.
                                                lCreatureDamaged.Add(lCreatureUser, lDamages);
                                            }
                                            
                                            // He has been damaged : Check to add it to the damaged list
                                            if (lEntry.BlockerDamage > 0)
                                            {
                                                // Only one damage field is used per entry, blocker
                                                // before target. Example: BlockerDamage 2,
                                                // TargetDamage 3 and Stack 2 give the creature 4,
                                                // and TargetDamage is ignored.
                                                lDamages += lEntry.BlockerDamage * lEntry.Stack;
                                            }
                                            else if (lEntry.TargetDamage > 0)
                                            {
                                                lDamages += lEntry.TargetDamage * lEntry.Stack;
                                            }
                                            
                                            // Stores the running total clamped to the target, so
                                            // no creature's score can exceed the objective value.
                                            lCreatureDamaged[lCreatureUser] = Mathf.Min(lMaxProgress, lDamages);
                                        }
                                        
                                        // Maybe an attacker is a target at the same time, so we check also
                                        if (lEntry.AttackerDamage > 0 && 
                                            HasSameOwner(lTargetCard, pPlayerController.Player) &&
                                            SatisfiesFilter(lTargetCard, pObjectiveCondition))
                                        {
                                            // Here the target creature itself belongs to this
                                            // player and passes the filter. It is credited with
                                            // AttackerDamage times Stack in the same per-creature
                                            // dictionary.
                                            Creature lCreatureUser = lTargetCard.GetComponent<Creature>();

                                            int lDamages = 0;
                                        
                                            // Check if the creature is in the damaged list
                                            if (lCreatureDamaged.ContainsKey(lCreatureUser))
                                            {
                                                lDamages = lCreatureDamaged[lCreatureUser];
                                            }
                                            else
                                            {
                                                lCreatureDamaged.Add(lCreatureUser, lDamages);
                                            }
                                            
                                            // He has been damaged : Check to add it to the damaged list
                                            lDamages += lEntry.AttackerDamage * lEntry.Stack;
                                            
                                            lCreatureDamaged[lCreatureUser] = Mathf.Min(lMaxProgress, lDamages);

                                        }
                                    }
                                    else
                                    {
                                        // Reached when the source card is null or failed the
                                        // filter. The entry counts only if SatisfiesFilter on that
                                        // card now passes, the entry's source player is this
                                        // player and TargetDamage is positive.
                                        bool lSourceCardPlayer = SatisfiesFilter(lSourceCard, pObjectiveCondition);
                                        if (lSourceCardPlayer && lEntry.TargetDamage > 0 && 
                                            lEntry.SourcePlayer == pPlayerController.Player)
                                        {
                                            // Same accumulate-then-clamp steps as above, using
                                            // TargetDamage times Stack.
                                            Creature lCreatureUser = lTargetCard.GetComponent<Creature>();

                                            int lDamages = 0;
                                        
                                            // Check if the creature is in the damaged list
                                            if (lCreatureDamaged.ContainsKey(lCreatureUser))
                                            {
                                                lDamages = lCreatureDamaged[lCreatureUser];
                                            }
                                            else
                                            {
                                                lCreatureDamaged.Add(lCreatureUser, lDamages);
                                            }
                                            
                                            // Card damage something : Check to add it to the damaged list
                                            lDamages += lEntry.TargetDamage * lEntry.Stack;

                                            lCreatureDamaged[lCreatureUser] = Mathf.Min(lMaxProgress, lDamages);
                                        }
                                    
                                    }
                                }
                            }
                        }
                    }
                }
                
                // By default, we start from the saved progress
                lProgress = pMissionProgress.MaxProgress;
                
                // Get the highest creature score
                foreach (int lScore in lCreatureDamaged.Values)
                {
                    // The turn's best creature total competes with the saved maximum. Example:
                    // with a saved 3 and creatures at 2 and 4, the result is 4, which beats 3, so
                    // AddProgress records 4 for this turn. With creatures at 1 and 2, the result
                    // stays 3 and nothing is recorded.
                    lProgress = Mathf.Max(lProgress, lScore);
                }

                // Check if the objective is greater than the saved progress
                if (lProgress > pMissionProgress.MaxProgress)
                {
                    // The progress is accurate one
                    pMissionProgress.AddProgress(pBattleLogTurn.Turn, lProgress);
                }
            }
            
            // Returns that highest value, or 0 when the turn log or its phases are null.
            return lProgress;
        }

        public override int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int lMaxProgress = 0;

            // A missing condition or value gives a target of 0, which in GetProgress also clamps
            // every creature total to 0.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                lMaxProgress = pObjectiveCondition.Value.Value;
            }

            return lMaxProgress;
        }

        public override bool IsIncremental()
        {
            // This mission is incremental
            return true;
        }
    }
}
