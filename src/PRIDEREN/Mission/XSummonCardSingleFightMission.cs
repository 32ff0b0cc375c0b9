/*
 * Counts cards the controlled player summons, spawns as tokens or casts over a whole fight. Each
 * entry's card must pass the MissionBase card filter. GetProgress scans one battle-log turn,
 * totals the Stack of matching entries, and stores the sum in MissionProgress under that turn.
 * IsComplete then checks the total over all recorded turns, so GetProgress has to run once per
 * turn before completion can be reached.
 */
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Service;
using UnityEngine;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XSummonCardSingleFight)]
    public class XSummonCardSingleFightMission : MissionBase
    {
        public XSummonCardSingleFightMission()
        {

        }

        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool vComplete = false;

            // Completion reads only the stored total, never the stats. The encounter just has to
            // be present.
            if (pObjectiveCondition != null && pObjectiveCondition.Value != null && pEncounter != null)
            {
                vComplete = pObjectiveCondition.Value.Check(pMissionProgress.GetTotalProgress());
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
                            // Only these three entry types count. Every other log entry is skipped
                            // before its card is looked at.
                            if (vEntry.EntryType != BattleLogEntryType.CardSummon
                                && vEntry.EntryType != BattleLogEntryType.SpawnToken
                                && vEntry.EntryType != BattleLogEntryType.CardCast)
                            {
                                continue;
                            }

                            Card vSourceCard = vEntry.SourceCard;

                            // Both tests must hold. The card must pass the objective's filter, and
                            // the entry must come from the player this controller drives.
                            if (SatisfiesFilter(vSourceCard, pObjectiveCondition))
                            {

                                if (pPlayerController.Player == vEntry.SourcePlayer)
                                {

                                    // An entry adds its Stack, not 1. A summon entry with Stack 3
                                    // adds 3 progress.
                                    vProgress += vEntry.Stack;
                                }
                            }
                        }
                    }
                }

                // Turns with no matching entries are not written to the progress record.
                if (vProgress > 0)
                {
                    pMissionProgress.AddProgress(pBattleLogTurn.Turn, vProgress);
                }
            }

            // The larger of this turn's sum and the stored total is returned. A call with a null
            // turn therefore still reports the stored total.
            vProgress = Mathf.Max(vProgress, pMissionProgress.GetTotalProgress());
            return vProgress;

        }

        public override int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int vAmount = 0;

            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                // The target is the condition's Value truncated to int, or 0 if the condition or
                // Value is absent.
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
