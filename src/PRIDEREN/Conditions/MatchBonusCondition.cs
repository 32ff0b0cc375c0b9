/*
 * Checks players' match bonus amounts against a filter count. Check chooses the players from the
 * filter's control type and converts the filter's mana colors to gem types with
 * Gem.ManaColorToGemTypesList. Every chosen player's MatchBonusPool value for every gem type must
 * then pass the Count comparison.
 */
using System.Collections.Generic;
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;

using UnityEngine;

namespace PRIDEREN.Conditions
{
    [ConditionResolver(ConditionType.MatchBonus)]
    public class MatchBonusCondition : ConditionBase
    {
        public override bool Check(AbilityEventData pAbilityEventData, ConditionData pConditionData)
        {
            FilterData filter = pConditionData.Filter;
            // Unlike most conditions here, a missing filter or count makes the condition pass.
            if(filter == null || filter.Count == null)
            {
                return true;
            }

            List<PlayerController> playerControllers = new List<PlayerController>();
            if (filter.ControlType == ControlType.Control)
            {
                playerControllers.Add(pAbilityEventData.SourceController);
            }
            else if (filter.ControlType == ControlType.DontControl)
            {
                // DontControl checks only the player that GameController returns as next after the
                // source player's id. Any other control type checks every player.
                playerControllers.Add(GameController.Instance.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id));
            }
            else
            {
                playerControllers.AddRange(GameController.Instance.GetPlayerControllers());
            }

            List<ManaColor> filterColors = filter.ManaColorFilter.ManaColors;
            List<GemType> gemTypes = Gem.ManaColorToGemTypesList(filterColors);
            
            if(gemTypes.Count>0)
            {
                // All-or-nothing: one failing player and gem pair ends the check. With a count of
                // at least 3, a player holding 4 for one gem type and 2 for another fails.
                foreach (PlayerController playerController in playerControllers)
                {
                    Planeswalker planeswalker = playerController.Player.Planeswalker;

                    foreach (GemType gemType in gemTypes)
                    {
                        int nMatchBonus = planeswalker.MatchBonusPool.GetMatchBonus(gemType);
                        if (!filter.Count.Check(nMatchBonus))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }

            // If the filter's colors yield no gem types, the condition fails.
            return false;
        }
        
        public override string GetDescription(CardData pCard, ConditionData pConditionData)
        {

            return string.Empty;
        }
    }
}
