/*
 * Counts cards the controlled player summons, spawns as tokens or casts, turn by turn. Each
 * entry's card must pass the MissionBase card filter. GetProgress sums the Stack of matching
 * entries in one battle-log turn and records the sum in MissionProgress under that turn number.
 * IsComplete then checks the record's MaxProgress rather than a running total, so GetProgress must
 * have been called for the turns being judged.
 */
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Service;
using UnityEngine;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XSummonCardSingleTurn)]
    public class XSummonCardSingleTurnMission : MissionBase
    {
        public XSummonCardSingleTurnMission()
        {

        }

        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool vComplete = false;

            if (pObjectiveCondition != null && pObjectiveCondition.Value != null && pEncounter != null)
            {
                // The fight variant checks GetTotalProgress. This variant checks the record's
                // MaxProgress instead.
                vComplete = pObjectiveCondition.Value.Check(pMissionProgress.MaxProgress);
            }

            return vComplete;
        }

        public override int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int vProgress = 0;


            if (pBattleLogTurn != null && pBattleLogTurn.Phases != null)
            {

                foreach (BattleLogPhase vPhase in pBattleLogTurn.Phases)
                {

                    if (vPhase.Entries != null)
                    {

                        foreach (BattleLogEntry vEntry in vPhase.Entries)
                        {
                            // Entries of any type except summon, token spawn and card cast are
                            // skipped.
                            if (vEntry.EntryType != BattleLogEntryType.CardSummon
                                && vEntry.EntryType != BattleLogEntryType.SpawnToken
                                && vEntry.EntryType != BattleLogEntryType.CardCast)
                            {
                                continue;
                            }

                            Card vSourceCard = vEntry.SourceCard;

                            if (SatisfiesFilter(vSourceCard, pObjectiveCondition))
                            {

                                // Entries from other players are ignored even when their card
                                // passes the filter.
                                if (pPlayerController.Player == vEntry.SourcePlayer)
                                {
                                    // Each matching entry adds its Stack. Two entries with Stack 1
                                    // and 2 in the same turn give 3.
                                    vProgress += vEntry.Stack;
                                }
                            }
                        }
                    }
                }

                if (vProgress > 0)
                {
                    // Only turns with a nonzero sum are recorded.
                    pMissionProgress.AddProgress(pBattleLogTurn.Turn, vProgress);
                }

                // The reported value is the record's MaxProgress, not this turn's sum. With a null
                // turn or null phases this assignment is skipped, and the method returns 0.
                vProgress = pMissionProgress.MaxProgress;

            }

            return vProgress;
        }

        public override int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int vAmount = 0;

            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                // The maximum is the condition's target truncated to int.
                vAmount = (int)pObjectiveCondition.Value.Value;
            }

            return vAmount;
        }

        public override bool IsIncremental()
        {
            return true;
        }
    }
}
