/*
 * Tracks damage that the objective's filter credits to the player against creatures, turn by turn,
 * and keeps one running figure for the whole fight. GetProgress scans every phase of a battle-log
 * turn and keeps only DealDamage and Combat entries whose target is a creature. Each counted
 * damage figure is multiplied by the entry's Stack, and the turn's sum goes to
 * MissionProgress.AddProgress only when it is positive. IsComplete, and the value GetProgress
 * returns, both read GetTotalProgress. GetMaxProgress supplies the objective's target Value.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(new[] { ObjectiveType.XDealTotalDamageCreatureSingleFight })]
    public class XDealTotalDamageCreatureSingleFightMission : MissionBase
    {
        // Returns false unless the condition, its Value and the encounter are all non-null.
        // pMissionProgress must be non-null, because it is read without a check.
        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool result = false;

            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null &&
                pEncounter != null)
            {
                // Check is given the accumulated GetTotalProgress figure, not MaxProgress, so
                // damage from every recorded turn counts toward the objective.
                int maxDealDamage = pMissionProgress.GetTotalProgress();

                if (pObjectiveCondition.Value.Check(maxDealDamage))
                {
                    result = true;
                }
            }

            return result;
        }

        public override int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int value = 0;

            // A null turn or phase list skips both the scan and the reload below, so the method
            // then returns 0 rather than the stored progress.
            if (pBattleLogTurn != null &&
                pBattleLogTurn.Phases != null)
            {
                foreach (BattleLogPhase phase in pBattleLogTurn.Phases)
                {
                    if (phase.Entries != null)
                    {
                        foreach (BattleLogEntry entry in phase.Entries)
                        {
                            // Any entry type other than DealDamage or Combat is skipped before its
                            // cards are read.
                            if (!(entry.EntryType == BattleLogEntryType.DealDamage ||
                                entry.EntryType == BattleLogEntryType.Combat))
                            {
                                continue;
                            }

                            Card sourceCard = entry.SourceCard;
                            Card targetCard = entry.TargetCard;

                            // Damaged card is a creature
                            if (targetCard != null &&
                                targetCard.IsCreature)
                            {
                                // match is worked out from the source card before the null test
                                // below, and only the attacker branch uses it.
                                bool match = SatisfiesFilter(sourceCard, pObjectiveCondition);

                                if (sourceCard != null)
                                {
                                    // Source is attacker
                                    if (match &&
                                        HasSameOwner(sourceCard, pPlayerController.Player))
                                    {
                                        // BlockerDamage wins over TargetDamage. With BlockerDamage
                                        // 3, TargetDamage 5 and Stack 2 this adds 6, not 10, and
                                        // TargetDamage counts only when BlockerDamage is 0 or
                                        // less.
                                        if (entry.BlockerDamage > 0)
                                        {
                                            value += (entry.BlockerDamage * entry.Stack);
                                        }
                                        else if (entry.TargetDamage > 0)
                                        {
                                            value += (entry.TargetDamage * entry.Stack);
                                        }
                                    }

                                    // Source is target
                                    if (SatisfiesFilter(targetCard, pObjectiveCondition) &&
                                        HasSameOwner(targetCard, pPlayerController.Player))
                                    {
                                        // This test runs apart from the attacker test, so one
                                        // entry can add both figures. That happens when the source
                                        // card and the damaged creature each pass the filter and
                                        // belong to the player.
                                        if (entry.AttackerDamage > 0)
                                        {
                                            value += (entry.AttackerDamage * entry.Stack);
                                        }
                                    }
                                }
                                else
                                {
                                    // With no source card, the filter is applied to the entry's
                                    // source player instead. The damage counts only when that
                                    // player is the controller's own player: TargetDamage 4 with
                                    // Stack 1 adds 4.
                                    bool playerMatch = SatisfiesFilter(entry.SourcePlayer, pObjectiveCondition);

                                    // Damage dealt by the player
                                    if (playerMatch &&
                                        entry.TargetDamage > 0 &&
                                        entry.SourcePlayer == pPlayerController.Player)
                                    {
                                        value += (entry.TargetDamage * entry.Stack);
                                    }
                                }
                            }
                        }
                    }
                }

                // A turn with no counted damage never calls AddProgress, so nothing is recorded
                // for it.
                if (value > 0)
                {
                    pMissionProgress.AddProgress(pBattleLogTurn.Turn, value);
                }

                // Reload in case the maximum amount has been reached
                value = pMissionProgress.GetTotalProgress(); ;
            }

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

        // Always true, so the mission is always reported as incremental.
        public override bool IsIncremental()
        {
            return true;
        }
    }
}
