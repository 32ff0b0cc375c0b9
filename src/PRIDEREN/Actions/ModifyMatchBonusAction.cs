/*
 * Adds match bonuses for a set of gem types to the planeswalker of each targeted player. DoResolve
 * works out the bonus amount and rejects unusable setups with a warning. It maps the action's
 * duration onto a match bonus duration and asks GetMatchBonusGems for the gem types once. It then
 * buffers either a planeswalker-owned or a card-owned bonus in each player's MatchBonusPool.
 * GetMatchBonusGems takes the gem types from the filter's mana colours, from players' colours or
 * from target cards' colours, then applies the planeswalker and random-selection options.
 */
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.Actions
{
    [ActionResolver(PRIDEREN.Data.ActionType.ModifyMatchBonus)]
    public class ModifyMatchBonusAction : ActionBase
    {
        public override IEnumerator DoResolve(AbilityEventData pAbilityEventData, PRIDEREN.Data.ActionData pActionData, TargetGroup pTargetGroup, ActionContext pActionContext)
        {
            // The amount comes from VariableCountData first, then the older VariableCount fields,
            // then the fixed Count. It is worked out before the checks below, which can still stop
            // the action.
            int iMatchBonusCount = 0;
            if (pActionData.VariableCountData != null && pActionData.VariableCountData.VariableCountType != VariableCountType.None)
            {
                iMatchBonusCount = VariableCountUtilities.Count(pActionData.VariableCountData, pAbilityEventData);
            }
            else if (pActionData.VariableCount != VariableCountType.None)
            {
                iMatchBonusCount = VariableCountUtilities.Count(pActionData.VariableCount,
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
                iMatchBonusCount = pActionData.Count;
            }

            PlayerController pSourceController = pAbilityEventData.SourceController;

            // Each failed check logs a warning and ends the coroutine without touching any pool.
            if (pSourceController == null)
            {
                Debug.LogWarning(string.Format("[{0}]: Source Controller cannot be null.", typeof(ModifyMatchBonusAction).ToString()));
                yield break;
            }

            if (pAbilityEventData.StaticTriggger)
            {
                Debug.LogWarning(string.Format("[{0}]: Cannot use static triggers with Modify Match Bonus Action. Use On Enter Battlefield/On Cast Card instead.", typeof(ModifyMatchBonusAction).ToString()));
                yield break;
            }

            Card pSourceCard = pAbilityEventData.SourceCard;
            // Because this case returns here, every player in the loop below reaches one of its
            // two branches.
            if (pActionData.DestroyEffectWithCard && pSourceCard == null)
            {
                Debug.LogWarning(string.Format("[{0}]: Source Card cannot be null if DestroyEffectWithCard is true.", typeof(ModifyMatchBonusAction).ToString()));
                yield break;
            }

            if (pTargetGroup == null || pTargetGroup.Players == null || pTargetGroup.Players.Count <= 0)
            {
                Debug.LogWarning(string.Format("[{0}]: Target Group has no Players.", typeof(ModifyMatchBonusAction).ToString()));
                yield break;
            }

            // A non-stacking action passes bIsOverride as true to the pool.
            bool bIsOverride = !pActionData.EffectIsStackable;
            MatchBonusType eMatchBonusDurationType = MatchBonusType.Permanent;
            // Only the two until-turn durations are mapped; every other duration type, Immediate
            // included, gives a permanent bonus.
            switch (pActionData.DurationType)
            {
                case DurationType.UntilBeginningOfTurn:
                    eMatchBonusDurationType = MatchBonusType.UntilBeginTurn;
                    break;
                case DurationType.UntilEndOfTurn:
                    eMatchBonusDurationType = MatchBonusType.UntilEndTurn;
                    break;
            }
            // The gem list is built once and shared by every targeted player, so a random
            // selection is the same for all of them.
            List<GemType> lMatchBonusGems = GetMatchBonusGems(pAbilityEventData, pTargetGroup, pActionData);
            for (int i = 0; i < pTargetGroup.Players.Count; i++)
            {
                // A limit of 0 is passed when the action has no match bonus limit.
                int iLimit = pActionData.HasMatchBonusLimit ? pActionData.MatchBonusLimit : 0;
                Planeswalker pPlaneswalker = pTargetGroup.Players[i].Player.Planeswalker;
                // A bonus with no source card is owned by the planeswalker. Otherwise it is tied
                // to the source card, and ExtraBoolValue is passed through for that case.
                if (pSourceCard == null && !pActionData.DestroyEffectWithCard)
                {
                    pPlaneswalker.MatchBonusPool.AddPlaneswalkerBonusesToBuffer(pPlaneswalker, lMatchBonusGems, iMatchBonusCount, iLimit, bIsOverride, eMatchBonusDurationType, pActionData.NumTurnsDuration);
                }
                else if (pSourceCard != null)
                {
                    pPlaneswalker.MatchBonusPool.AddCardBonusesToBuffer(pSourceCard, lMatchBonusGems, iMatchBonusCount, iLimit, bIsOverride, eMatchBonusDurationType, pActionData.NumTurnsDuration, pActionData.ExtraBoolValue);
                }
            }
            // Yields once before finishing.
            yield return null;
        }

        /// <summary>
        /// Where the gems come from depends on the filter's card types. No types listed uses the
        /// filter's mana colours, Planeswalker uses players' colours, and Creature uses target
        /// cards' colours. Any other type leaves the list empty before the final options.
        /// Planeswalker is checked before Creature, so a filter listing both takes the player
        /// route.
        /// </summary>
        private List<GemType> GetMatchBonusGems(AbilityEventData pAbilityEventData, TargetGroup pTargetGroup, PRIDEREN.Data.ActionData pActionData)
        {
            FilterData filterData = pActionData.ActionFilter;
            List<GemType> lMatchBonusGems = new List<GemType>();
            if (filterData.CardTypeFilter == null || filterData.CardTypeFilter.CardTypes == null || filterData.CardTypeFilter.CardTypes.Count <= 0)
            {
                lMatchBonusGems = Gem.ManaColorToGemTypesList(filterData.ManaColorFilter.ManaColors);

            }
            else if (filterData.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker))
            {
                List<PlayerController> lPlayerControllers = new List<PlayerController>();
                // Control means the source's own player, DontControl means the next player after
                // the source's player id, and any other control type means all players.
                if (filterData.ControlType == ControlType.Control)
                {
                    lPlayerControllers.Add(pAbilityEventData.SourceController);
                }
                else if (filterData.ControlType == ControlType.DontControl)
                {
                    lPlayerControllers.Add(GameController.GetNextPlayerController(pAbilityEventData.SourceController.Player.Id));
                }
                else
                {
                    lPlayerControllers.AddRange(GameController.GetPlayerControllers());
                }

                for (int i = 0; i < lPlayerControllers.Count; i++)
                {
                    // Colours come from each player controller's Mana component, and each gem type
                    // is added only once.
                    List<GemType> lPlayerGemTypes = Gem.ManaColorToGemTypesList(lPlayerControllers[i].GetComponent<Mana>().Colors);
                    for (int j = 0; j < lPlayerGemTypes.Count; j++)
                    {
                        if (!lMatchBonusGems.Contains(lPlayerGemTypes[j]))
                        {
                            lMatchBonusGems.Add(lPlayerGemTypes[j]);
                        }
                    }
                }
            }
            else if (filterData.CardTypeFilter.CardTypes.Contains(CardType.Creature))
            {
                List<GemType> lCardGemTypes = new List<GemType>();
                // For a trigger-card target, only that card's colours count. Otherwise the colours
                // of all targeted cards, creatures and supports are pooled, with duplicates
                // dropped below.
                if (pActionData.TargetType != TargetType.TriggerCard)
                {
                    // Each pass appends to the list, so the colours of every target processed
                    // are used.
                    for (int i = 0; i < pTargetGroup.Cards.Count; i++)
                    {
                        lCardGemTypes.AddRange(Gem.ManaColorToGemTypesList(pTargetGroup.Cards[i].GetComponent<Mana>().Colors));
                    }
                    for (int i = 0; i < pTargetGroup.Creatures.Count; i++)
                    {
                        lCardGemTypes.AddRange(Gem.ManaColorToGemTypesList(pTargetGroup.Creatures[i].GetComponent<Mana>().Colors));
                    }
                    for (int i = 0; i < pTargetGroup.Supports.Count; i++)
                    {
                        lCardGemTypes.AddRange(Gem.ManaColorToGemTypesList(pTargetGroup.Supports[i].GetComponent<Mana>().Colors));
                    }
                }
                else
                {
                    lCardGemTypes = Gem.ManaColorToGemTypesList(pAbilityEventData.TriggerCard.GetComponent<Mana>().Colors);
                }

                for (int i = 0; i < lCardGemTypes.Count; i++)
                {
                    if (!lMatchBonusGems.Contains(lCardGemTypes[i]))
                    {
                        lMatchBonusGems.Add(lCardGemTypes[i]);
                    }
                }
            }

            // IncludePlaneswalker adds the planeswalker gem; without it, one Planeswalker entry is
            // removed if present.
            if (filterData.ManaColorFilter != null)
            {
                if (filterData.ManaColorFilter.IncludePlaneswalker)
                {
                    lMatchBonusGems.Add(GemType.Planeswalker);
                }
                else if (lMatchBonusGems.Contains(GemType.Planeswalker))
                {
                    lMatchBonusGems.Remove(GemType.Planeswalker);
                }

                // Random selection removes random entries until at most AmountToSelect remain,
                // with 0 or less treated as 1. Example: four gems and AmountToSelect 2 lead to two
                // removals. A list already at or below the amount is left as is.
                if (filterData.ManaColorFilter.SelectRandom)
                {
                    int iSelectCount = filterData.ManaColorFilter.AmountToSelect;
                    if (iSelectCount <= 0)
                    {
                        iSelectCount = 1;
                    }
                    while (lMatchBonusGems.Count > iSelectCount)
                    {
                        int selectIndex = UnityEngine.Random.Range(0, lMatchBonusGems.Count);
                        lMatchBonusGems.RemoveAt(selectIndex);
                    }
                }
            }

            return lMatchBonusGems;
        }
    }
}
