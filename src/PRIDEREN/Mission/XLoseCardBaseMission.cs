/*
 * Counts the player's own cards that leave play in each battle-log turn. A card counts when a
 * CardDestroyed entry names it as TargetCard, or when a MoveCard entry moves it as SourceCard into
 * Exile from anywhere but the Library. It must also pass the filter and belong to the controller's
 * player. Positive turn counts go to AddProgress. The subclass's GetProgressValue supplies the
 * figure that GetProgress returns and IsComplete checks.
 */
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    public abstract class XLoseCardBaseMission : MissionBase
    {
        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool result = false;

            // Evaluation stops early, so GetProgressValue is called only when the condition, its
            // Value and the encounter are all present.
            if (pObjectiveCondition != null &&
                pObjectiveCondition.Value != null &&
                pEncounter != null &&
                pObjectiveCondition.Value.Check(GetProgressValue(pMissionProgress)))
            {
                result = true;
            }

            return result;
        }

        public override int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int value = 0;

            // A null turn or phase list skips the scan and the reload, and 0 is returned.
            if(pBattleLogTurn != null &&
                pBattleLogTurn.Phases != null)
            {
                foreach (BattleLogPhase phase in pBattleLogTurn.Phases)
                {
                    if (phase.Entries != null)
                    {
                        foreach (BattleLogEntry entry in phase.Entries)
                        {
                            // card stays null for every other entry type, and the null test below
                            // then skips the entry.
                            Card card = null;

                            // Retrieve card based on card location
                            if (IsCardDestroyed(entry))
                            {
                                // A destroyed card is named as the entry's TargetCard, whereas an
                                // exiled card is named as its SourceCard.
                                card = entry.TargetCard;
                            }
                            else if (IsCardExiled(entry))
                            {
                                card = entry.SourceCard;
                            }

                            if (card != null && SatisfiesFilter(card, pObjectiveCondition) && HasSameOwner(card, pPlayerController.Player))
                            {
                                // Each lost card adds 1 and Stack is ignored, so one destruction
                                // and one exile in a turn give 2.
                                value += 1;
                            }
                        }
                    }
                }

                if (value > 0)
                {
                    pMissionProgress.AddProgress(pBattleLogTurn.Turn, value);
                }

                // Reload in case the maximum amount has been reached
                value = GetProgressValue(pMissionProgress);
            }

            return value;
        }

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

        public override bool IsIncremental()
        {
            return true;
        }

        /// <summary>
        /// XLoseCardSingleFightMission returns GetTotalProgress and XLoseCardSingleTurnMission
        /// returns MaxProgress.
        /// </summary>
        protected abstract int GetProgressValue(MissionProgress pMissionProgress);

        protected bool IsCardDestroyed(BattleLogEntry pEntry)
        {
            bool result = false;

            if (pEntry.EntryType == BattleLogEntryType.CardDestroyed)
            {
                result = true;
            }

            return result;
        }

        protected bool IsCardExiled(BattleLogEntry pEntry)
        {
            bool result = false;

            // A move into Exile that starts in the Library is not counted as a lost card.
            if (pEntry.EntryType == BattleLogEntryType.MoveCard && pEntry.DestinationLocation == LocationType.Exile && pEntry.SourceLocation != LocationType.Library)
            {
                result = true;
            }

            return result;
        }
    }
}
