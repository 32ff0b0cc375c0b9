/*
 * Counts destroyed cards from CardDestroyed entries for each battle-log turn and adds them to a
 * figure for the whole fight. A card is counted when it passes the objective's filter and does not
 * share an owner with the player responsible. That player is the entry's SourcePlayer when one is
 * set, otherwise the controller's player, and the card's owner must also not be a human player.
 * Positive turn counts go to AddProgress. IsComplete and the returned value both read
 * GetTotalProgress.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(new[] { ObjectiveType.XDestroyCardSingleFight })]
    public class XDestroyCardSingleFightMission : MissionBase
    {
        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool result = false;

            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null &&
                pEncounter != null)
            {
                // Completion is judged on the accumulated GetTotalProgress count.
                int destroyedCount = pMissionProgress.GetTotalProgress();

                if (pObjectiveCondition.Value.Check(destroyedCount))
                {
                    result = true;
                }
            }

            return result;
        }

        public override int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int value = 0;

            // A null turn or phase list skips the scan and the reload, and 0 is returned.
            if (pBattleLogTurn != null &&
                pBattleLogTurn.Phases != null)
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
                            // Starts as the controller's player and is replaced by the entry's
                            // SourcePlayer when that is set, so the ownership test is made against
                            // the player named on the entry.
                            Player player = pPlayerController.Player;
                            if (entry.SourcePlayer != null)
                            {
                                player = entry.SourcePlayer;
                            }

                            // Destroyed card does not belong to player and they did not die to their own card
                            if (SatisfiesFilter(card, pObjectiveCondition) &&
                                !HasSameOwner(card, player) &&
                                !card.Owner.IsHumanPlayer())
                            {
                                // Each qualifying entry adds exactly 1 and Stack is not read, so
                                // three such entries in a turn record 3.
                                value += 1;
                            }
                        }
                    }
                }

                // A turn with no qualifying destructions skips AddProgress.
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

        // Always reports the mission as incremental.
        public override bool IsIncremental()
        {
            return true;
        }
    }
}
