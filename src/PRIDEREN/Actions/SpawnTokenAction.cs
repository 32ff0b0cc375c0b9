/*
 * Resolves a spawn-token action as a coroutine. It turns the action's data into a list of spawn
 * entries and adds the controllers of targeted creatures and cards to the player list. Each player
 * then gets a computed number of picks, and each pick creates its entry's Amount of cards. Tokens
 * fire pre-spawn triggers and may need a reclaim when the battlefield is full. Cards wait briefly
 * for their art and are then cast or moved to swap. GetOrderToSpawn chooses each pick, and
 * orderToSpawn and isOrdened act as a shuffled queue shared across calls on the same instance.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Context;
using PRIDEREN.Model;
using PRIDEREN.Abilities;
using Lorrorio.Core;
using System.Linq;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.SpawnToken)]
    public class SpawnTokenAction : ActionBase
    {
        /// <summary>
        /// Queue of spawn entries that GetOrderToSpawn consumes from the front; DoResolve clears it
        /// whenever it has valid data, so each resolution starts from a fresh shuffle.
        /// </summary>
        protected List<ActionDataContextData> orderToSpawn = new List<ActionDataContextData>();
        /// <summary>
        /// When true, GetOrderToSpawn rebuilds and reshuffles orderToSpawn from the context data;
        /// it is set back to true whenever the queue is found empty.
        /// </summary>
        protected bool isOrdened = true;

        public SpawnTokenAction()
            : base()
        {
        }

        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            // Reset first, so after this run Canceled is true only if this resolution's failed
            // reclaim set it.
            context.Canceled = false;
            bool isValid = false;

            // A non-empty ContextString takes precedence and replaces ContextData on the shared
            // actionData with a single entry whose Amount is actionData.Count, e.g. ContextString
            // X with Count 2 spawns two X per pick.
            if (!string.IsNullOrEmpty(actionData.ContextString))
            {
                if (actionData.ContextData == null)
                    actionData.ContextData = new List<ActionDataContextData>();
                else
                    actionData.ContextData.Clear();
                
                orderToSpawn.Clear();

                var v = new ActionDataContextData();
                v.ContextString = actionData.ContextString;
                v.Amount = actionData.Count;
                actionData.ContextData.Add(v);
                isValid = true;
            }
            else if(actionData.ContextData != null && actionData.ContextData.Count > 0)
            {
                isValid = true;

                orderToSpawn.Clear();
            }

            if (isValid)
            {
                // Adds the controllers of targeted creatures and cards to Players without
                // duplicates, so every controller reached by the targeting receives tokens,
                // alongside explicitly targeted players; this changes targetGroup.Players itself.
                for (int i = 0; i < targetGroup.Creatures.Count; i++)
                    if (targetGroup.Creatures[i].Card != null && targetGroup.Creatures[i].Card.Controller != null && !targetGroup.Players.Contains(targetGroup.Creatures[i].Card.Controller))
                        targetGroup.Players.Add(targetGroup.Creatures[i].Card.Controller);

                for (int i = 0; i < targetGroup.Cards.Count; i++)
                    if (targetGroup.Cards[i].Controller != null && !targetGroup.Players.Contains(targetGroup.Cards[i].Controller))
                        targetGroup.Players.Add(targetGroup.Cards[i].Controller);

                for (int i = 0; i < targetGroup.Players.Count; i++)
                {
                    // Number of picks for this player: VariableCountData wins, then the
                    // VariableCount fields, then a multiplier above 1; otherwise Count 0 gives no
                    // pick and any other Count gives exactly one, e.g. Count 3 with a
                    // ContextString yields one pick spawning 3 cards.
                    int cnt = 0;
                    if (actionData.VariableCountData != null && actionData.VariableCountData.VariableCountType != VariableCountType.None)
                        cnt = VariableCountUtilities.Count(actionData.VariableCountData, abilityEventData);
                    else if (actionData.VariableCount != VariableCountType.None)
                        cnt = VariableCountUtilities.Count(actionData.VariableCount, abilityEventData.SourceController, abilityEventData.SourceCard, actionData.VariableCountMultiplier, actionData.MultiplierType, actionData.ClampVariableData, abilityEventData.MatchResult, abilityEventData.ValidMatches);
                    else if (actionData.VariableCountMultiplier > 1)
                        cnt = VariableCountUtilities.ApplyMultiplierType(actionData.VariableCountMultiplier, actionData.MultiplierType);
                    else
                        cnt = actionData.Count == 0 ? 0 : 1;

                    // Outside tutorials, the loop-prevention countdown is checked before each
                    // card; once it is over, only the innermost loop breaks, so later picks and
                    // players still call GetOrderToSpawn.
                    var pLoopPreventionSystem = GameController.Instance.LoopPreventionSystem;
                    bool bIsTutorial = ApplicationContextProxy.Encounter.IsTutorial;
                    for (int j = 0; j < cnt; j++)
                    {
                        //get card to summon among data given
                        var pCardToSpawn = GetOrderToSpawn(actionData.ContextData, actionData, abilityEventData);
                        // Each pick spawns its entry's Amount copies; entries built by the
                        // shield-priority path always have Amount 1.
                        int iAmount = pCardToSpawn.Amount;
                        for (int k = 0; k < iAmount; k++)
                        {
                            if (!bIsTutorial && pLoopPreventionSystem.IsCountdownOver())
                                break;
								
                            // A null card from the factory is skipped without any delay or result
                            // entry.
                            var card = CardFactory.Instance.CreateCard(pCardToSpawn.ContextString);
                            if (card != null)
                            {
                                yield return new WaitForSeconds(0.1f);
                                // The owner is the player currently being processed, not
                                // necessarily the ability's source controller.
                                card.Owner = targetGroup.Players[i];
                                var cardCreature = card.GetComponent<Creature>();
                                if (cardCreature != null && cardCreature.IsToken)
                                {
                                    // Source and trigger are both the new token and its owner, so
                                    // OnPreSpawnToken abilities run before the token enters and
                                    // can mark it as unable to enter.
                                    var preTokenCastAbilityEventData = new AbilityEventData();
                                    preTokenCastAbilityEventData.SourceController = card.Owner;
                                    preTokenCastAbilityEventData.SourceCard = card.GetAbilityCard();
                                    preTokenCastAbilityEventData.TriggerController = card.Owner;
                                    preTokenCastAbilityEventData.TriggerCard = card.GetAbilityCard();
                                    var task = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(preTokenCastAbilityEventData, TriggerType.OnPreSpawnToken, true));
                                    if (task.Prime())
                                        yield return CoroutineHelper.Instance.StartCoroutine(task);
                                    
                                    // A token flagged HasCantEnterBattlefield after those triggers
                                    // is neither reclaimed for nor cast, and the loop moves to the
                                    // next copy.
                                    if (card.HasCantEnterBattlefield)
                                    {
                                        continue;
                                    }

                                    // A reclaim is requested only when the owner's creature limit
                                    // is reached, no creature with the same title is on the
                                    // battlefield, and the card has neither a master nor slave
                                    // banding card; in every other case the token proceeds without
                                    // one.
                                    bool bNeedReclaim = false;
                                    if(card.Owner.BattlefieldController.HasMaxCreaturesInPlay())
                                    {
                                        if(card.Owner.Player.Battlefield.Creatures.FindCardByName(card.Data.Title) == null)
                                        {
                                            var masterCard = CardController.GetMasterBandingCard(card);
                                            if(masterCard != null)
                                            {
                                                bNeedReclaim = false;
                                            }
                                            else
                                            {
                                                List<CardController.BandingTarget> lSlaveCards = null;
                                                CardController.GetSlaveBandingCard(card, ref lSlaveCards);
                                                if(lSlaveCards.Count > 0)
                                                {
                                                    bNeedReclaim = false;
                                                }
                                                else
                                                {
                                                    bNeedReclaim = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            bNeedReclaim = false;
                                        }
                                    }
                                    else
                                    {
                                        bNeedReclaim = false;
                                    }

                                    if(bNeedReclaim)
                                    {
                                        // Asks the target player to reclaim a creature to make
                                        // room for the token; returnObj.Value reports whether that
                                        // succeeded.
                                        ReturnObject<bool> returnObj = new ReturnObject<bool>();
                                        task = CoreTask.Wrap(targetGroup.Players[i].DoReclaimCreature(returnObj, card, true, false, true));
                                        if(task.Prime())
                                            yield return CoroutineHelper.Instance.StartCoroutine(task);

                                        // A failed reclaim destroys the token and ends the whole
                                        // resolution, skipping remaining copies and players.
                                        // Canceled is set unless the source is a planeswalker
                                        // ability with more than one action.
                                        if(!returnObj.Value)
                                        {
                                            if(abilityEventData.SourcePlaneswalkerAbilityData == null || abilityEventData.SourcePlaneswalkerAbilityData.Data.Actions.Count <= 1)
                                            {
                                                context.Canceled = true;
                                            }
                                            UnityEngine.Object.Destroy(card.gameObject);
                                            yield break;
                                        }
                                    }
                                    else
                                    {
                                        // If a same-title creature already exists with toughness 0
                                        // or less, the new token is destroyed and the whole
                                        // resolution ends.
                                        Card pReinforce = card.Owner.Player.Battlefield.Creatures.FindCardByName(card.Data.Title);
										if( pReinforce != null && pReinforce.GetComponent<Creature>() != null && pReinforce.GetComponent<Creature>().CurrentToughness <= 0 )
										{
											UnityEngine.Object.Destroy(card.gameObject);
											yield break;
										}
										
                                        // Resets the transform and waits for the art for at most 3
                                        // seconds of unscaled time, so spawning continues even if
                                        // the art request never completes or the game is paused.
                                        card.transform.localPosition = Vector3.zero;
                                        card.transform.localRotation = Quaternion.identity;
                                        ArtManager.Texture2DRequest artRequest;
                                        card.Owner.CardController.LoadCardArt(card, out artRequest);
                                        float time = 0;
                                        while (time < 3.0f && !artRequest.IsDone)
                                        {
                                            yield return null;
                                            time += Time.unscaledDeltaTime;
                                        }

                                        // The card is recorded in TargetGroupResult whether it is
                                        // then cast or moved to swap.
                                        abilityEventData.TargetGroupResult.Cards.Add(card);
                                        if (actionData.LocationType != LocationType.Swap)
                                        {
                                            // The second DoCastCard argument is true only for
                                            // picks j = 0 and j = 1 and false from j = 2 on; the
                                            // non-token path below always passes true.
                                            task = CoreTask.Wrap(card.Owner.CardController.DoCastCard(card, j <= 1, false, true, -1, false, false, abilityEventData.SourceController));
                                            if (task.Prime())
                                                yield return CoroutineHelper.Instance.StartCoroutine(task);
                                        }
                                        else
                                            card.Owner.Player.MoveCardToSwap(card);
                                    }
                                }
                                else
                                {
                                    // Non-token path: same art wait, result recording and
                                    // cast-or-swap choice, but no pre-spawn triggers, no enter
                                    // check and no reclaim.
                                    ArtManager.Texture2DRequest request;
                                    card.Owner.CardController.LoadCardArt(card, out request);
                                    float time = 0;
                                    while (time < 3.0f && !request.IsDone)
                                    {
                                        yield return null;
                                        time += Time.unscaledDeltaTime;
                                    }

                                    abilityEventData.TargetGroupResult.Cards.Add(card);

                                    if (actionData.LocationType != LocationType.Swap)
                                    {
                                        var task = CoreTask.Wrap(card.Owner.CardController.DoCastCard(card, true, false, true, -1, false, false, abilityEventData.SourceController));
                                        if (task.Prime())
                                            yield return CoroutineHelper.Instance.StartCoroutine(task);
                                    }
                                    else
                                        card.Owner.Player.MoveCardToSwap(card);

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the entry for the next pick. With Shield among the filter's sort params, it
        /// returns the first entry whose card id matches none of the source controller's supports.
        /// If every entry has a matching support, it builds a one-copy entry for the matched
        /// support with the lowest SupportShield. Otherwise it pops the front of the shuffled
        /// queue.
        /// </summary>
        protected ActionDataContextData GetOrderToSpawn(List<ActionDataContextData> contextData, ActionData actionData, AbilityEventData abilityEventyData)
        {
            // An empty queue marks it for rebuilding, so each entry is used once per shuffle; e.g.
            // entries A, B with three picks give two distinct picks, then a new shuffle.
            if (orderToSpawn.Count == 0)
            {
                isOrdened = true;
                orderToSpawn.Clear();
            }

            bool hasPriority = false;
            if (actionData.ActionFilter != null && actionData.ActionFilter.SortParams != null)
                hasPriority = actionData.ActionFilter.SortParams.Contains(VariableCountType.Shield);

            if (isOrdened)
            {
                // Shuffles contextData in place, which reorders actionData.ContextData itself,
                // then copies it and shuffles the copy again.
                orderToSpawn = new List<ActionDataContextData>();
                RandomEngine.Shuffle(contextData);

                for (int i = 0; i < contextData.Count; i++)
                    orderToSpawn.Add(contextData[i]);

                RandomEngine.Shuffle(orderToSpawn);
                isOrdened = false;
            }

            ActionDataContextData pRes = null;

            if (hasPriority)
            {
                List<Support> lSupports = abilityEventyData.SourceController.BattlefieldController.GetSupports();
                List<Support> lSupportsToCompare = new List<Support>();

                // The priority scan follows contextData's current, possibly shuffled order and
                // does not consume the queue; a support matching several entries is added once per
                // match.
                for (int i = 0; i < contextData.Count; i++)
                {
                    bool hasSupport = false;
                    foreach (var support in lSupports)
                    {
                        if (contextData[i].ContextString == support.Card.StaticID)
                        {
                            hasSupport = true;
                            lSupportsToCompare.Add(support);
                        }
                    }

                    if (!hasSupport)
                    {
                        pRes = contextData[i];
                        return pRes;
                    }
                }

                // Example: entries A and B matched by supports with shields 2 and 1 return a new
                // entry for B with Amount 1.
                int minShield = lSupportsToCompare[0].Stats.SupportShield;
                string strToCompare = lSupportsToCompare[0].Card.StaticID;
                    
                // The loop compares every matched support. On equal shields the earlier one is
                // kept.
                for (int i = 0; i < lSupportsToCompare.Count; i++)
                {
                    if (minShield > lSupportsToCompare[i].Stats.SupportShield)
                    {
                        minShield = lSupportsToCompare[i].Stats.SupportShield;
                        strToCompare = lSupportsToCompare[i].Card.StaticID;
                    }
                }

                pRes = new ActionDataContextData();
                pRes.ContextString = strToCompare;
                pRes.Amount = 1;
                return pRes;
            }
            else if (pRes == null)
            {
                // Non-priority path: the front entry is taken and removed, so the next call sees
                // the following one.
                pRes = orderToSpawn[0];
                if (orderToSpawn.Count > 0)
                    orderToSpawn.RemoveAt(0);
            }

            return pRes;
        }

    }
}
