/*
 * Static helpers that turn action and filter data into numbers, card lists and player lists.
 * GetCountValue resolves an action's count. GetCardsFromLocation and GetPlayersFromLocation expand
 * a filter's location and control type into the matching zones and players, using the game
 * controller to find the opponent. CheckCard tests single cards against a filter, and
 * RemoveDuplicates collapses cards that share a StaticID. The class has no fields, so no state is
 * kept between calls.
 */
using System.Collections.Generic;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Effects;
using UnityEngine;


namespace PRIDEREN
{
    class AbilityUtils
    {
        public AbilityUtils()
        {
        }

        /// <summary>
        /// Picks the count source in priority order. A VariableCountData with a non-default type
        /// comes first, then the VariableCount enum with its multiplier and clamp, and finally the
        /// fixed Count.
        /// </summary>
        public static int GetCountValue(AbilityEventData pAbilityEventData, ActionData pActionData, int? iMinValue = null)
        {
            int nValue = 0;
            // A VariableCountData whose type is Default falls through to the enum check instead of
            // being counted.
            if ((pActionData.VariableCountData != null) && (pActionData.VariableCountData.VariableCountType != VariableCountType.Default))
            {
                nValue = VariableCountUtilities.Count(pActionData.VariableCountData, pAbilityEventData);
            }
            else if (pActionData.VariableCount != VariableCountType.Default)
            {
                // The enum path counts from the source controller and source card. It also passes
                // the multiplier, the multiplier type, the clamp data, and the event's match
                // result and valid matches.
                nValue = VariableCountUtilities.Count(pActionData.VariableCount,
                                                pAbilityEventData.SourceController,
                                                pAbilityEventData.SourceCard,
                                                pActionData.VariableCountMultiplier,
                                                pActionData.MultiplierType,
                                                pActionData.ClampVariableData,
                                                pAbilityEventData.MatchResult,
                                                pAbilityEventData.ValidMatches);
            }
            else
            {
                // Neither variable source is set, so the action's fixed Count is used unchanged.
                nValue = pActionData.Count;
            }

            // The optional floor only raises the result: with iMinValue 1, a variable count of 0
            // returns 1 and a count of 3 stays 3.
            if (iMinValue != null)
                return Mathf.Max(iMinValue.Value, nValue);
			return nValue;
        }

        /// <summary>
        /// Counts the results whose activated ability is not trapped; a null or empty list counts
        /// 0.
        /// </summary>
        public static int CountActivatedAbilities(List<ActivatedAbilityResult> lActivatedAbilityResults, PlayerController pCurrentController)
        {
            int result = 0;
            if (lActivatedAbilityResults != null)
            {
                foreach (ActivatedAbilityResult pResult in lActivatedAbilityResults)
                {
                    // For three results with one trapped ability, the count is 2.
                    if (!pResult.ActivatedAbility.IsTrapped)
                    {
                        ++result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Collects every card in the zone named by the filter's location, taking cards from the
        /// source controller, the opponent or both according to the control type. The opponent is
        /// whichever controller GetNextPlayerController returns for the source player's id. A null
        /// filter, null event data, or a location not listed here yields an empty list. Event cards
        /// are removed before the list is returned.
        /// </summary>
        public static List<Model.Card> GetCardsFromLocation(AbilityEventData pAbilityEventData, FilterData pFilterData, GameController pGameController)
        {
            List<Model.Card> lCards = new List<Model.Card>();
            if (pFilterData != null && pAbilityEventData != null)
            {
                // On the battlefield, both the creature and support rows are gathered, creatures
                // first.
                if (pFilterData.LocationType == LocationType.Battlefield)
                {
                    if (pFilterData.ControlType == ControlType.Control)
                    {
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Battlefield.Creatures.GetCards());
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Battlefield.Supports.GetCards());
                    }
                    else if (pFilterData.ControlType == ControlType.DontControl)
                    {
                        // DontControl replaces the source controller's cards with the opponent's.
                        PlayerController opponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(opponentPlayerController.Player.Battlefield.Creatures.GetCards());
                        lCards.AddRange(opponentPlayerController.Player.Battlefield.Supports.GetCards());
                    }
                    else
                    {
                        // Any control type other than Control or DontControl gathers both sides,
                        // with the source controller's cards first.
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Battlefield.Creatures.GetCards());
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Battlefield.Supports.GetCards());
                        PlayerController pOpponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(pOpponentPlayerController.Player.Battlefield.Creatures.GetCards());
                        lCards.AddRange(pOpponentPlayerController.Player.Battlefield.Supports.GetCards());
                    }
                }
                else if (pFilterData.LocationType == LocationType.Hand)
                {
                    // Hand, graveyard, exile, library and swap follow the same three-way control
                    // pattern, with a single zone per player.
                    if (pFilterData.ControlType == ControlType.Control)
                    {
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Hand.GetCards());
                    }
                    else if (pFilterData.ControlType == ControlType.DontControl)
                    {
                        PlayerController pOpponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(pOpponentPlayerController.Player.Hand.GetCards());
                    }
                    else
                    {
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Hand.GetCards());
                        PlayerController pOpponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(pOpponentPlayerController.Player.Hand.GetCards());
                    }
                }
                else if (pFilterData.LocationType == LocationType.Graveyard)
                {
                    if (pFilterData.ControlType == ControlType.Control)
                    {
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Graveyard.GetCards());
                    }
                    else if (pFilterData.ControlType == ControlType.DontControl)
                    {
                        PlayerController pOpponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(pOpponentPlayerController.Player.Graveyard.GetCards());
                    }
                    else
                    {
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Graveyard.GetCards());
                        PlayerController pOpponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(pOpponentPlayerController.Player.Graveyard.GetCards());
                    }
                }
                else if (pFilterData.LocationType == LocationType.Exile)
                {
                    if (pFilterData.ControlType == ControlType.Control)
                    {
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Exile.GetCards());
                    }
                    else if (pFilterData.ControlType == ControlType.DontControl)
                    {
                        PlayerController pOpponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(pOpponentPlayerController.Player.Exile.GetCards());
                    }
                    else
                    {
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Exile.GetCards());
                        PlayerController pOpponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(pOpponentPlayerController.Player.Exile.GetCards());
                    }
                }
                else if (pFilterData.LocationType == LocationType.Library)
                {
                    if (pFilterData.ControlType == ControlType.Control)
                    {
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Library.GetCards());
                    }
                    else if (pFilterData.ControlType == ControlType.DontControl)
                    {
                        PlayerController pOpponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(pOpponentPlayerController.Player.Library.GetCards());
                    }
                    else
                    {
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Library.GetCards());
                        PlayerController pOpponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(pOpponentPlayerController.Player.Library.GetCards());
                    }
                }
                else if (pFilterData.LocationType == LocationType.Deck)
                {
                    if (pFilterData.ControlType == ControlType.Control)
                    {
                        // Deck reads the player's BaseDeck list directly rather than a zone's
                        // GetCards.
                        lCards.AddRange(pAbilityEventData.SourceController.Player.BaseDeck);
                    }
                    else if (pFilterData.ControlType == ControlType.DontControl)
                    {
                        PlayerController pOpponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(pOpponentPlayerController.Player.BaseDeck);
                    }
                    else
                    {
                        lCards.AddRange(pAbilityEventData.SourceController.Player.BaseDeck);
                        PlayerController pOpponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(pOpponentPlayerController.Player.BaseDeck);
                    }
                }
                else if (pFilterData.LocationType == LocationType.Swap)
                {
                    if (pFilterData.ControlType == ControlType.Control)
                    {
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Swap.GetCards());
                    }
                    else if (pFilterData.ControlType == ControlType.DontControl)
                    {
                        PlayerController pOpponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(pOpponentPlayerController.Player.Swap.GetCards());
                    }
                    else
                    {
                        lCards.AddRange(pAbilityEventData.SourceController.Player.Swap.GetCards());
                        PlayerController pOpponentPlayerController = pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id);
                        lCards.AddRange(pOpponentPlayerController.Player.Swap.GetCards());
                    }
                }
            }

            // Walking backwards keeps the remaining indices valid while event cards are removed in
            // place.
            for (int i = lCards.Count - 1; i >= 0; --i)
            {
                if (lCards[i].IsEventCard)
                    lCards.RemoveAt(i);
            }

            return lCards;
        }

        /// <summary>
        /// Returns the players matching a source type and filter. An own-card source always yields
        /// just the source controller. Otherwise Control yields the source controller, DontControl
        /// yields only the opponent, and Any yields the opponent followed by the source controller.
        /// A null filter with a non-This source yields an empty list.
        /// </summary>
        public static List<PlayerController> GetPlayersFromLocation(AbilityEventData pAbilityEventData, FilterData pFilterData, SourceType eSourceType,
            GameController pGameController)
        {
            // A capacity of two fits the largest result, which holds both players.
            List<PlayerController> lPlayers = new List<PlayerController>(2);
            if (eSourceType == SourceType.This)
            {
                lPlayers.Add(pAbilityEventData.SourceController);
            }
            else if (pFilterData != null)
            {
                if (pFilterData.ControlType == ControlType.Control)
                {
                    lPlayers.Add(pAbilityEventData.SourceController);
                }
                else
                {
                    // Every control type other than Control starts with the opponent; only Any
                    // then adds the source controller as well.
                    lPlayers.Add(pGameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id));
                    if (pFilterData.ControlType == ControlType.Any)
                        lPlayers.Add(pAbilityEventData.SourceController);
                }
            }
            return lPlayers;
        }

        /// <summary>
        /// Tests one card against a filter, returning false at the first failing part and true for
        /// a null filter. Unlike CardMatchesFilter in TriggerBase, it reads power and toughness by
        /// card kind and checks converted costs. It can also enforce the control type against the
        /// card's own controller.
        /// </summary>
        public static bool CheckCard(Model.Card pCard, FilterData pFilterData, PlayerController pSourceController, AbilityEventData pAbilityEventData)
        {
            if (pFilterData != null)
            {
                if (pFilterData.Power != null)
                {
                    // Base comparison reads BasePower from Stats; a card without Stats is compared
                    // as power 0.
                    if (pFilterData.UseBaseStatsComparison)
                    {
                        int nPower = 0;
                        Stats pStats = pCard.GetComponent<Stats>();
                        if (pStats != null)
                        {
                            nPower = pStats.BasePower;
                        }
                        if (!pFilterData.Power.Check(nPower))
                            return false;
                    }
                    else
                    {
                        // Current comparison reads power from the Creature component, so
                        // non-creatures are compared as power 0.
                        int nPower = 0;
                        Model.Creature pCreature = pCard.GetComponent<Model.Creature>();
                        if (pCreature != null)
                        {
                            nPower = pCreature.CurrentPower;
                        }
                        if (!pFilterData.Power.Check(nPower))
                            return false;
                    }
                }

                if (pFilterData.Toughness != null)
                {
                    int nToughness = 0;
                    Stats stats = pCard.GetComponent<Stats>();

                    // Toughness depends on card kind: creatures use toughness and supports use
                    // their shield, each taken as base or current by UseBaseStatsComparison. A
                    // card that is neither is compared as 0.
                    if (pFilterData.UseBaseStatsComparison)
                    {
                        if (pCard.IsCreature)
                        {
                            nToughness = stats.BaseToughness;
                        }
                        else if (pCard.IsSupport)
                        {
                            nToughness = stats.Data.Shield;
                        }

                        if (!pFilterData.Toughness.Check(nToughness))
                            return false;
                    }
                    else
                    {
                        if (pCard.IsCreature)
                        {
                            nToughness = stats.CurrentToughness;
                        }
                        else if (pCard.IsSupport)
                        {
                            nToughness = stats.SupportShield;
                        }
    
                        if (!pFilterData.Toughness.Check(nToughness))
                            return false;
                    }
                }

                if (!pCard.SatisfiesFilter(pFilterData.BuffedFilterType))
                    return false;

                if (!pCard.SatisfiesFilter(pFilterData.HistoricFilterType))
                    return false;

                // The colour check runs only for cards with a Mana component and a filter that
                // sets ManaColorFilter.
                Model.Mana mana = pCard.GetComponent<Model.Mana>();
                if (mana != null)
                {
                    if (pFilterData.ManaColorFilter != null)
                    {
                        if (!mana.ContainsAnyColor(pFilterData.ManaColorFilter.ManaColors, pFilterData.ManaColorFilter.Operator))
                            return false;
                    }
                }

                // Type, subtype, evergreen and tag filters count as absent when null or empty, so
                // in that case they never reject a card.
                if (pFilterData.CardTypeFilter != null && pFilterData.CardTypeFilter.CardTypes.Count > 0)
                {
                    if (!pCard.SatisfiesFilter(pFilterData.CardTypeFilter))
                        return false;
                }

                if (pFilterData.CardSubTypeFilter != null && pFilterData.CardSubTypeFilter.CardSubTypes.Count > 0)
                {
                    if (!pCard.SatisfiesFilter(pFilterData.CardSubTypeFilter))
                        return false;
                }

                if (pFilterData.EvergreenTypeFilter != null && pFilterData.EvergreenTypeFilter.EvergreenTypes.Count > 0)
                {
                    if (!pCard.SatisfiesFilter(pFilterData.EvergreenTypeFilter))
                        return false;
                }
                
                if (pFilterData.CardTagFilter != null && pFilterData.CardTagFilter.Tags.Count > 0)
                {
                    if (!pCard.SatisfiesFilter(pFilterData.CardTagFilter))
                        return false;
                }

                // The converted-cost filters compare the card's total, remaining and accumulated
                // casting costs; only the total comparison also receives the event data.
                if (pFilterData.ConvertedCost != null)
                {
                    if (!pFilterData.ConvertedCost.Check(pCard.Mana.ConvertedCastingCost, pAbilityEventData))
                        return false;
                }
                if (pFilterData.ConvertedCostRemaining != null)
                {
                    if (!pFilterData.ConvertedCostRemaining.Check(pCard.Mana.ConvertedCastingCostRemaining))
                        return false;
                }
                if (pFilterData.ConvertedCostAccumulated != null)
                {
                    if (!pFilterData.ConvertedCostAccumulated.Check(pCard.Mana.ConvertedCastingCostAccumulated))
                        return false;
                }

                if (pFilterData.NumberOfReinforcements != null)
                {
                    // Counts from every Reinforced component are summed, so components with counts
                    // 2 and 1 give 3 for the filter check.
                    int reinforceCount = 0;
                    Reinforced[] reinforced = pCard.GetComponents<Reinforced>();
                    for (int i = 0; i < reinforced.Length; i++)
                    {
                        reinforceCount += reinforced[i].ReinforceCount;
                    }
                    if (!pFilterData.NumberOfReinforcements.Check(reinforceCount))
                        return false;
                }

                // The control rule is skipped when no source controller is given. Otherwise
                // Control needs the card's controller to be the source controller, and DontControl
                // needs it to differ.
                if (pSourceController != null)
                {
                    switch (pFilterData.ControlType)
                    {
                        case ControlType.Control:
                            if (pSourceController != pCard.Controller)
                                return false;
                            break;

                        case ControlType.DontControl:
                            if (pSourceController == pCard.Controller)
                                return false;
                            break;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a new list holding the first card seen for each StaticID, in the original order,
        /// with nulls dropped; a null input gives an empty list. For cards A, B and C where A and C
        /// share a StaticID, the result is A, B.
        /// </summary>
        public static List<Model.Card> RemoveDuplicates(List<Model.Card> lCards)
        {
            List<Model.Card> lUniqueCards = new List<Model.Card>();
            if (lCards != null)
            {
                foreach (Model.Card pCard in lCards)
                {
                    if (pCard != null)
                    {
                        // Each card is compared with every kept card by StaticID string rather
                        // than by object identity, so the work grows with the square of the list
                        // length.
                        bool bExists = false;
                        foreach (Model.Card pUniqueCard in lUniqueCards)
                        {
                            if (string.Equals(pCard.StaticID, pUniqueCard.StaticID))
                            {
                                bExists = true;
                                break;
                            }
                        }
                        if (!bExists)
                        {
                            lUniqueCards.Add(pCard);
                        }
                    }
                }
            }
            return lUniqueCards;
        }
    }
}
