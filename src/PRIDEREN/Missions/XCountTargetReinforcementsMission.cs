/*
 * Tracks the most reinforcement stacks that any single card gains within one turn, counting only
 * cards of this player that pass the objective filter. GetProgress gathers CardGainReinforce
 * entries into a per-card tally through GainReinforce. It then takes whichever is higher, the best
 * tally or the saved MissionProgress.MaxProgress, records that value for the turn and returns
 * MaxProgress. IsComplete checks the same saved MaxProgress against the condition, whose value
 * GetMaxProgress also returns as the target.
 */
using System.Collections.Generic;
using UnityEngine;

using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Mission;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Missions
{
    [MissionResolver(ObjectiveType.XCountTargetReinforcements)]
	public class XCountTargetReinforcementsMission : MissionBase
    {
        public XCountTargetReinforcementsMission()
		{
		}

        public override int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int lMaxProgress = 0;

            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                lMaxProgress = pObjectiveCondition.Value.Value;
            }

            return lMaxProgress;
        }

        public override int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            if (pBattleLogTurn != null)
            {
                // The per-turn tally is keyed by the card itself, so repeated gains by one card
                // add up while different cards stay separate.
                Dictionary<Card, int> lCardsReinforced = new Dictionary<Card, int>();

                // Take all the events for this turn
                foreach (BattleLogPhase lPhase in pBattleLogTurn.Phases)
                {
                    // Ownership and filter are tested on every entry before its type; only
                    // CardGainReinforce entries then add to the tally.
                    foreach (BattleLogEntry lEntry in lPhase.Entries)
                    {
                        // Check if the entry has the condition
                        if (HasSameOwner(lEntry.TargetCard, pPlayerController.Player) &&
                            SatisfiesFilter(lEntry.TargetCard, pObjectiveCondition))
                        {
                            // Check if entry type is about CardReinforce
                            if (lEntry.EntryType == BattleLogEntryType.CardGainReinforce)
                            {
                                // Add the reinforce to the list
                                GainReinforce(lCardsReinforced, lEntry.TargetCard, lEntry.Stack);
                            }
                        }
                    }
                }

                // By default, we start from the saved progress
                int lProgress = pMissionProgress.MaxProgress;
                
                // Get the highest card score
                foreach (int lScore in lCardsReinforced.Values)
                {
                    // Example: with a saved 1, card A gaining 2 then 1 stacks and card B gaining
                    // 2, the tallies are 3 and 2, so the result is 3.
                    lProgress = Mathf.Max(lProgress, lScore);
                }

                // Add the progress
                if (lProgress > 0)
                {
                    // Any positive result is recorded for the turn, including one that only
                    // repeats the saved maximum when no card beat it.
                    pMissionProgress.AddProgress(pBattleLogTurn.Turn, lProgress);
                }
            }

            // Returned even when the turn log is null, in which case nothing is recorded first.
            return pMissionProgress.MaxProgress;
        }

        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool lComplete = false;

            // Incomplete without a condition, condition value or encounter.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null && pEncounter != null)
            {
                // Get progress
                int lProgress = pMissionProgress.MaxProgress;

                // Check if the progress meets the condition
                lComplete = pObjectiveCondition.Value.Check(lProgress);
            }

            return lComplete;
        }

        public override bool IsIncremental()
        {
            // This mission is incremental
            return true;
        }

        #region Private and Protected methods
        /// <summary>
        /// Adds iReinforceCount to the card's entry, creating the entry on the card's first gain;
        /// the dictionary is changed in place.
        /// </summary>
        private void GainReinforce(Dictionary<Card, int> dCardsReinforced, Card pTargetCard, int iReinforceCount)
        {
            if (dCardsReinforced.ContainsKey(pTargetCard))
            {
                dCardsReinforced[pTargetCard] += iReinforceCount;
            }
            else
            {
                dCardsReinforced.Add(pTargetCard, iReinforceCount);
            }
        }
        #endregion
    }
}
