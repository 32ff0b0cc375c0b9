/*
 * Counts cards destroyed in a battle-log turn that do not belong to the controller's player, and
 * records each positive turn count through AddProgress. Compared with the fight variant, ownership
 * is tested against the controller's player directly. No source player is substituted and there is
 * no human-owner test.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    /// <summary>
    /// Registered for XDestroyCardSingleTurn. Unlike the fight variant, completion and the returned
    /// value both read MaxProgress, the best single turn.
    /// </summary>
    [MissionResolver(new[] { ObjectiveType.XDestroyCardSingleTurn })]
    public class XDestroyCardSingleTurnMission : MissionBase
    {
        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool result = false;

            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null &&
                pEncounter != null)
            {
                // Requires the encounter to be non-null as well as the condition and its Value.
                result = pObjectiveCondition.Value.Check(pMissionProgress.MaxProgress);
            }

            return result;
        }

        public override int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int value = 0;

            // pBattleLogTurn must be non-null here, because only its Phases list is checked.
            if (pBattleLogTurn.Phases != null)
            {
                foreach (BattleLogPhase phase in pBattleLogTurn.Phases)
                {
                    if (phase.Entries != null)
                    {
                        foreach (BattleLogEntry entry in phase.Entries)
                        {
                            if (entry.EntryType != BattleLogEntryType.CardDestroyed)
                            {
                                continue;
                            }

                            Card card = entry.TargetCard;

                            // Destroy card does not belong to player
                            if (SatisfiesFilter(card, pObjectiveCondition) &&
                                !HasSameOwner(card, pPlayerController.Player))
                            {
                                // One per CardDestroyed entry whose target passes the filter and
                                // has another owner. Stack is not used, so two such entries give
                                // 2.
                                value += 1;
                            }
                        }
                    }
                }

                // Turns with no qualifying destructions are not recorded.
                if (value > 0)
                {
                    pMissionProgress.AddProgress(pBattleLogTurn.Turn, value);
                }

                // Reload in case the maximum amount has been reached
                value = pMissionProgress.MaxProgress; ;
            }

            // Returns the MaxProgress figure read back after recording, or 0 when Phases is null.
            return value;
        }

        // The target is the condition's Value.Value, or 0 when the condition or its Value is
        // missing.
        public override int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int value = 0;

            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null)
            {
                value = pObjectiveCondition.Value.Value;
            }

            return value;
        }

        // Always reports the mission as incremental.
        public override bool IsIncremental()
        {
            return true;
        }
    }
}
