/*
 * Destroys gems on the board. It first builds a list of gem types, taken either from the filter's
 * mana colors or from the mana colors of chosen players. That list, the filter operators and the
 * destroy pattern are then handed to the board controller, and the board is processed immediately
 * after. Nothing happens unless the action filter has both a gem filter and a mana color filter.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Service;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.DestroyGem)]
    public class DestroyGemAction : ActionBase
    {
        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            if (actionData.ActionFilter.GemFilter != null && actionData.ActionFilter.ManaColorFilter != null)
            {
                List<GemType> gemColors = new List<GemType>();

                // When the card type filter does not include Planeswalker, the gem types come
                // straight from the filter's mana colors.
                if (actionData.ActionFilter.CardTypeFilter == null || actionData.ActionFilter.CardTypeFilter.CardTypes == null || !actionData.ActionFilter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker))
                {
                    gemColors = Gem.ManaColorToGemTypesList(actionData.ActionFilter.ManaColorFilter.ManaColors);
                }

                else
                {
                    List<PlayerController> playerList = new List<PlayerController>();

                    // ControlType picks whose mana colors are used: the source controller, the
                    // next player after the source by id, or all players.
                    if (actionData.ActionFilter.ControlType == ControlType.Control)
                    {
                        playerList.Add(abilityEventData.SourceController);
                    }

                    else if (actionData.ActionFilter.ControlType == ControlType.DontControl)
                    {
                        playerList.Add(GameController.GetNextPlayerController(abilityEventData.SourceController.Player.Id));
                    }
                    else
                    {
                        playerList.AddRange(GameController.GetPlayerControllers());
                    }

                    for (int i = 0; i < playerList.Count; i++)
                    {
                        var manaColors = playerList[i].GetComponent<Mana>().Colors;
                        List<GemType> gemTypes = Gem.ManaColorToGemTypesList(manaColors);
                        // A player whose mana maps only to Colorless adds one random gem type,
                        // drawn from kGemTypes with Planeswalker removed. This is added without a
                        // duplicate check.
                        if (gemTypes.Count == 1 && gemTypes[0] == GemType.Colorless)
                        {
                            // Random type
                            List<GemType> possibleTypes = new List<GemType>(Constants.kGemTypes);
                            possibleTypes.Remove(GemType.Planeswalker);
                            gemColors.Add(RandomEngine.FromList(possibleTypes));
                        }
                        else
                        {
                            // Colored types are added only if not already present, so two players
                            // sharing a color add it once.
                            for (int j = 0; j < gemTypes.Count; j++)
                            {
                                if (!gemColors.Contains(gemTypes[j]))
                                {
                                    gemColors.Add(gemTypes[j]);
                                }
                            }
                        }
                    }
                }

                BooleanOperator gemColorOperator = actionData.ActionFilter.ManaColorFilter.Operator;
                List<GemAbilityType> gemAbilityTypes = actionData.ActionFilter.GemFilter.GemAbilityTypes;
                BooleanOperator gemAbilityOperator = actionData.ActionFilter.GemFilter.Operator;
                GemDestroyPattern destroyPattern = actionData.ActionFilter.GemFilter.DestroyPattern;
                if (actionData.VariableCountData != null && actionData.VariableCountData.VariableCountType != VariableCountType.None)
                {
                    // The recount is written back to actionData.Count, which DoDestroyGemsAction
                    // then receives through actionData.
                    actionData.Count = VariableCountUtilities.Count(actionData.VariableCountData, abilityEventData, abilityEventData.SourceCard);
                }

                var task = CoreTask.Wrap(GameController.BoardController.DoDestroyGemsAction(gemColors, gemColorOperator, gemAbilityTypes, gemAbilityOperator, destroyPattern, actionData, abilityEventData.SourceCard, abilityEventData.SourceController));

                if (task.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                }

                // After the gems are destroyed, the board is processed for the source controller
                // before the action finishes.
                task = CoreTask.Wrap(GameController.DoProcessBoardImmediate(abilityEventData.SourceController));
                if (task.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                }
            }
        }
    }
}
