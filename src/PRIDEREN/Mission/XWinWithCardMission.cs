/*
 * Resolves missions of the XWinWithCard objective type by counting cards in the player's base deck
 * that pass the MissionBase card filter. The deck chosen for the encounter must also meet the
 * condition's deck types. IsComplete runs the count through the condition's Check and then applies
 * the deck rule. GetProgress returns the count only when the deck rule passes, and returns 0
 * otherwise. SatisfiesDeckFilter compares the selected deck's DefaultName against fixed names for
 * each requested deck type.
 */
using System;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Service;

namespace PRIDEREN.Mission
{
    [MissionResolver(ObjectiveType.XWinWithCard)]
    public class XWinWithCardMission : MissionBase
    {
        public XWinWithCardMission()
        {

        }

        public override bool IsComplete(MissionProgress pMissionProgress, GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            bool vComplete = false;
            int vCount = 0;

            // A missing controller, player or base deck leaves the count at 0. The condition's
            // Check still decides whether 0 is enough.
            if (pPlayerController != null && pPlayerController.Player != null && pPlayerController.Player.BaseDeck != null)
            {

                foreach (Card vCard in pPlayerController.Player.BaseDeck)
                {

                    if (SatisfiesFilter(vCard, pObjectiveCondition))
                    {
                        vCount++;
                    }
                }
            }

            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                vComplete = pObjectiveCondition.Value.Check(vCount);
            }

            // The && short-circuits, so the deck rule is only evaluated when the count already
            // passed. That rule reads the encounter's selected deck.
            return vComplete && SatisfiesDeckFilter(pPlayerController, pEncounter, pObjectiveCondition);
        }

        public override int GetProgress(MissionProgress pMissionProgress, GameStats pGameStats, BattleLogTurn pBattleLogTurn, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int vAmount = 0;

            // The deck rule is tested before counting. A deck of the wrong type reports 0 progress
            // even if it holds matching cards.
            if (pPlayerController != null && pPlayerController.Player != null && pPlayerController.Player.BaseDeck != null && SatisfiesDeckFilter(pPlayerController, pEncounter, pObjectiveCondition))
            {

                foreach (Card vCard in pPlayerController.Player.BaseDeck)
                {

                    if (SatisfiesFilter(vCard, pObjectiveCondition))
                    {
                        vAmount++;
                    }
                }
            }

            return vAmount;
        }

        public override int GetMaxProgress(GameStats pGameStats, PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            int vAmount = 0;

            if (pObjectiveCondition != null && pObjectiveCondition.Value != null)
            {
                vAmount = (int)pObjectiveCondition.Value.Value;
            }

            return vAmount;
        }

        public override bool IsIncremental()
        {
            return true;
        }

        /// <summary>
        /// With no deck types listed, any deck passes. With a list, the deck's DefaultName must
        /// match the type's fixed name, or be a custom-slot name. This method expects a non-null
        /// encounter, selected deck and condition.
        /// </summary>
        private bool SatisfiesDeckFilter(PlayerController pPlayerController, Encounter pEncounter, ObjectiveCondition pObjectiveCondition)
        {
            Deck vDeck = pEncounter.SelectedDeck;

            if (pObjectiveCondition.DeckTypes != null && pObjectiveCondition.DeckTypes.Count > 0)
            {

                // A deck without a DefaultName cannot match any listed type.
                if (string.IsNullOrEmpty(vDeck.DefaultName))
                {

                    return false;
                }
                else
                {

                    // Returns true on the first listed type whose name matches. For example,
                    // [Starter, Expert] with the mid-game title matches on the second pass.
                    foreach (DeckType vDeckType in pObjectiveCondition.DeckTypes)
                    {

                        // The three theme-deck titles are compared ignoring case. Each title
                        // counts only for its own deck type, so [Starter] with the mid-game title
                        // fails.
                        if (vDeckType == DeckType.Starter && string.Equals(vDeck.DefaultName, "ThemeDeck_GenericEarlyGame_title", StringComparison.OrdinalIgnoreCase))
                        {

                            return true;
                        }

                        if (vDeckType == DeckType.Expert && string.Equals(vDeck.DefaultName, "ThemeDeck_GenericMidGame_title", StringComparison.OrdinalIgnoreCase))
                        {

                            return true;
                        }

                        if (vDeckType == DeckType.Master && string.Equals(vDeck.DefaultName, "ThemeDeck_GenericEndGame_title", StringComparison.OrdinalIgnoreCase))
                        {

                            return true;
                        }

                        // Custom-slot names pass whatever deck types are listed, as long as the
                        // list is not empty. This test uses default string comparison and is
                        // case-sensitive.
                        if (vDeck.DefaultName.StartsWith("Custom_Slot") || string.Equals(vDeck.DefaultName, "Subscription_VIPCustomSlot"))
                        {

                            return true;
                        }

                    }

                    return false;
                }
            }
            else
            {
                return true;
            }

        }
    }
}
