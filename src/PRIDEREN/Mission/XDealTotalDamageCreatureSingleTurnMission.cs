/*
 * Tracks creature damage the player deals, like the fight variant, but IsComplete and the returned
 * value read MaxProgress instead of GetTotalProgress. The scan keeps DealDamage and Combat entries
 * aimed at a creature. An entry whose source passes the filter, has a source player and positive
 * TargetDamage is handled as damage from a player. Other entries with a source card go through
 * separate attacker and target checks. Each turn's positive sum goes to AddProgress before
 * MaxProgress is read back.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(new[] { ObjectiveType.XDealTotalDamageCreatureSingleTurn })]
    public class XDealTotalDamageCreatureSingleTurnMission : MissionBase
    {
        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool result = false;

            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null &&
                pEncounter != null)
            {
                // MaxProgress is the figure checked here, so the turns are not added together for
                // completion.
                int maxDealDamage = pMissionProgress.MaxProgress;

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

            // pBattleLogTurn must be non-null, because only its Phases list is checked here.
            if (pBattleLogTurn.Phases != null)
            {
                foreach (BattleLogPhase phase in pBattleLogTurn.Phases)
                {
                    if (phase.Entries != null)
                    {
                        foreach (BattleLogEntry entry in phase.Entries)
                        {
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
                                // match comes from the source card, which may be null on this
                                // path, and the reassignment further down reuses the variable.
                                bool match = SatisfiesFilter(sourceCard, pObjectiveCondition);

                                // Source player deals damage
                                if (match &&
                                    entry.SourcePlayer != null &&
                                    entry.TargetDamage > 0)
                                {
                                    // continue leaves the whole entry, so when the source player
                                    // is not the controller's player the card-based checks below
                                    // are also skipped for it.
                                    if (entry.SourcePlayer != pPlayerController.Player)
                                    {
                                        continue;
                                    }

                                    // This branch adds TargetDamage multiplied by Stack.
                                    value += (entry.TargetDamage * entry.Stack);
                                }
                                // Source is an attacker
                                else if (sourceCard != null)
                                {
                                    // This branch is reached only when the player branch above did
                                    // not apply, for example when TargetDamage is 0 or there is no
                                    // source player. In that case BlockerDamage or TargetDamage is
                                    // taken from the source card's side.
                                    if (match &&
                                        HasSameOwner(sourceCard, pPlayerController.Player))
                                    {
                                        if (entry.BlockerDamage > 0)
                                        {
                                            value += (entry.BlockerDamage * entry.Stack);
                                        }
                                        else if (entry.TargetDamage > 0)
                                        {
                                            value += (entry.TargetDamage * entry.Stack);
                                        }
                                    }
                                    // Source was blocked, damage target creature
                                    match = SatisfiesFilter(targetCard, pObjectiveCondition);
                                    // This runs whether or not the attacker test passed. If the
                                    // damaged creature passes the filter and belongs to the
                                    // player, AttackerDamage × Stack is added: AttackerDamage 2
                                    // with Stack 1 adds 2.
                                    if (match && HasSameOwner(targetCard, pPlayerController.Player))
                                    {
                                        if (entry.AttackerDamage > 0)
                                        {
                                            value += (entry.AttackerDamage * entry.Stack);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Zero-damage turns skip AddProgress.
                if (value > 0)
                {
                    pMissionProgress.AddProgress(pBattleLogTurn.Turn, value);
                }

                // Reload in case the maximum amount has been reached
                value = pMissionProgress.MaxProgress;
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

        // Always reports the mission as incremental.
        public override bool IsIncremental()
        {
            return true;
        }
    }
}
