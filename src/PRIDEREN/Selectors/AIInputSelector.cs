/*
 * Makes card, creature, support and player choices for an AI player by handing the candidates to a
 * resolver fetched by name from AIFactory. DoSelectOne gathers candidates by location and card
 * type, filters them, gives them to an ITargetResolver and runs it. It then reads the selection
 * back from the request and records the chosen target and the remaining candidates in
 * SelectionCache. Those cached remainders feed later calls, because a TargetType.Another selection
 * is narrowed to the previous rest list. DoPickOne reuses DoSelectOne, and DoShowConfirmationPopup
 * lets a spell confirmation resolver cancel the request.
 */
using Lorrorio.Core;
using PRIDEREN.AI;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.DecisionFlex;
using PRIDEREN.Model;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.Selectors
{
    public class AIInputSelector : SelectorBase
    {
        public PlayerController PlayerController { get; set; }

        protected void Awake()
        {
        }

        protected override void Start()
        {
            base.Start();
        }

        public override void Show()
        {
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

        /// <summary>
        /// The resolver name comes from the action's TargetResolver, or from a neutral default when
        /// no action data is given. The request is marked Canceled only when a resolver is found
        /// and its Execute returns false; otherwise the status is left as it was.
        /// </summary>
        public override IEnumerator DoShowConfirmationPopup(SelectionRequest request, string title, string description, string planeswalkerAbilityTitle, Card sourceCard, PlayerController controller, ActionData actionData)
        {
            string spellConfirmResolver = string.Empty;
            if (actionData != null)
            {
                spellConfirmResolver = actionData.TargetResolver;
            }
            else
            {
                spellConfirmResolver = "Prefab_AI_SpellConfirmation_Neutral";
            }

            // An action with an empty TargetResolver skips confirmation entirely.
            if (!string.IsNullOrEmpty(spellConfirmResolver))
            {
                SpellConfirmationResolver resolver = AIFactory.Instance.GetSpellConfirmationResolver(spellConfirmResolver);
                if (resolver != null)
                {
                    resolver.SetSourceCard(sourceCard);
                    if (!resolver.Execute())
                    {
                        request.Status = SelectionStatus.Canceled;
                    }
                }
            }

            yield break;
        }

        /// <summary>
        /// Finishes in one pass with pRequest.Status set: Error when there are no candidates, no
        /// usable location or no chosen target, and Success otherwise. The candidate lists are
        /// built locally and handed to the resolver, which is then executed. The selection found in
        /// pRequest afterwards is split into a target list and a rest list for SelectionCache.
        /// </summary>
        protected override IEnumerator DoSelectOne(SelectionRequest pRequest, FilterData pFilterData, PlayerController pPlayerController, Card pCard, ActionData pActionData, bool bExcludeSelf, int iMinPickValue, int iMaxPickValue, int iNumCardsToPick, bool bCancelable, string sTitle, string sDescription, string sPlaneswalkerAbilityTitle, bool bCharmedCreatureSelectable)
        {
            // With no action data the reclaim reasoner is used; the empty-name branch below is
            // reached only when pActionData is non-null, because that default is not empty.
            string targetResolver = pActionData != null ? pActionData.TargetResolver : "Prefab_AI_TargetReasoner_Reclaim";
            if (string.IsNullOrEmpty(targetResolver))
            {
                if (pActionData.ActionConsiderationType == ActionConsiderationType.Friendly)
                {
                    targetResolver = "Prefab_AI_TargetReasoner_Default_Friendly";
                }
                else if (pActionData.ActionConsiderationType == ActionConsiderationType.Hostile)
                {
                    targetResolver = "Prefab_AI_TargetReasoner_Default_Hostile";
                }
                else
                {
                    targetResolver = "Prefab_AI_TargetReasoner_Default_Neutral";
                }
            }
            ITargetResolver resolver = AIFactory.Instance.GetTargetResolver(targetResolver);
            // Clear runs before the new controller, source and action are set, so each call
            // configures the resolver from its cleared state.
            resolver.Clear();
            resolver.SetController(pPlayerController);
            resolver.SetSource(pCard);
            resolver.SetAction(pActionData);
            if (pActionData != null)
            {
                resolver.SetParameters(pActionData.TargetResolverParameters);
            }

            int totalCards = 0;
            // The typed lists are kept alongside rCards because they are copied into the cached
            // rest selection at the end.
            List<Creature> rCreature = new List<Creature>();
            List<PlayerController> rPlayers = new List<PlayerController>();
            List<Support> rSupports = new List<Support>();
            List<Card> rCards = new List<Card>();

            if (pFilterData.LocationType == LocationType.Battlefield)
            {
                if (pFilterData.CardTypeFilter.CardTypes.Contains(CardType.Creature))
                {
                    rCreature = GetCreaturesWithFilter(pPlayerController, pFilterData, false);

                    // Exclude Self
                    if (bExcludeSelf && pCard != null)
                    {
                        // Only a source card that carries a Creature component is removed; any
                        // other source card has nothing to exclude here.
                        Creature cSelf = pCard.GetComponent<Creature>();
                        if (cSelf)
                        {
                            rCreature.Remove(cSelf);
                        }
                    }

                    for (int c = 0; c < rCreature.Count; ++c)
                    {
                        // Removing shifts later items down, so c is stepped back to revisit the
                        // same index. For example, with creatures A, B (charmed) and C, B is
                        // removed at index 1 and C is then checked at index 1. Kept creatures are
                        // also added to rCards.
                        if (!bCharmedCreatureSelectable && rCreature[c].HasCharmed)
                        {
                            rCreature.Remove(rCreature[c]);
                            c--;
                            continue;
                        }
                        else
                        {
                            rCards.Add(rCreature[c].Card);
                        }
                    }

                    if (rCreature.Count > 0)
                    {
                        totalCards += rCreature.Count;
                    }
                }
                if (pFilterData.CardTypeFilter.CardTypes.Contains(CardType.Support)
                        || pFilterData.CardTypeFilter.CardTypes.Contains(CardType.Artifact)
                        || pFilterData.CardTypeFilter.CardTypes.Contains(CardType.Enchantment))
                {
                    rSupports = GetSupportsWithFilter(pPlayerController, pFilterData, pActionData);

                    // Supports pass through SortTreasures before they are added, so rCards lists
                    // them in that order after the creatures.
                    rSupports = SortTreasures(rSupports);
                    for (int c = 0; c < rSupports.Count; ++c)
                    {
                        rCards.Add(rSupports[c].Card);
                    }

                    if (rSupports.Count > 0)
                    {
                        totalCards += rSupports.Count;
                    }
                }
                if (pFilterData.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker))
                {
                    // Players are gathered for planeswalker targets but not counted in totalCards,
                    // so the empty check below tests them separately.
                    rPlayers = GetPlayersWithFilter(pPlayerController, pFilterData, false);
                }
                if (pActionData != null && pActionData.TargetType == TargetType.Another)
                {
                    // For an Another target, only the cards in the rest list cached by the last
                    // select-one or pick call are kept, which leaves out the target chosen then.
                    // When nothing is cached, no card is removed.
                    SelectionRequest selection = SelectionCache.Instance.LastSelectOneRestSelection;
                    if (selection != null)
                    {
                        rCards.RemoveAll(c => !selection.Cards.Contains(c));
                    }
                }
                // An empty candidate set ends the coroutine with Error before the resolver runs
                // and before any cache entry is written.
                if (totalCards <= 0 && rPlayers.Count <= 0)
                {
                    Debug.LogWarning(string.Format("[AIInputSelector] No valid targets. card : {0} player : {1}", pCard != null ? pCard.name : "null", pPlayerController.Player.Name));
                    pRequest.Status = SelectionStatus.Error;
                    yield break;
                }
                resolver.SetCards(rCards);
                resolver.SetPlayers(rPlayers);
                resolver.Execute();
            }
            else if (pFilterData.LocationType == LocationType.Graveyard || pFilterData.LocationType == LocationType.Library || pFilterData.LocationType == LocationType.Hand)
            {
                // Graveyard, library and hand candidates come from GetCardsWithFilter plus any
                // additive filter and fill only rCards, so the creature, support and player lists
                // stay empty in the cached rest.
                rCards.AddRange(GetCardsWithFilter(pPlayerController, pFilterData));

                if (pActionData != null && pActionData.TargetFilterAdditive != null)
                {
                    AddCardFilterResult(pPlayerController, rCards, pActionData.TargetFilterAdditive);
                }

                if (bExcludeSelf)
                {
                    // Removing a card that is not in the list, including a null pCard, leaves the
                    // list unchanged.
                    rCards.Remove(pCard);
                }

                // Choose only what is allowed
                if (pActionData != null && (pActionData.TargetType == TargetType.PickOne || pActionData.TargetType == TargetType.PickMultiple))
                {
                    // Trims rCards to its first iNumCardsToPick entries: RemoveAt with c-- keeps
                    // deleting the same index. For example, 5 cards with a pick count of 2 lose
                    // index 2 three times and keep the first two.
                    for (int c = iNumCardsToPick; c < rCards.Count; ++c)
                    {
                        rCards.RemoveAt(c--);
                    }
                }

                if (rCards.Count <= 0)
                {
                    Debug.LogWarning("[AIInputSelector] No valid targets.");
                    pRequest.Status = SelectionStatus.Error;
                    yield break;
                }
                resolver.SetCards(rCards);
                resolver.Execute();
            }
            else
            {
                // Any location other than battlefield, graveyard, library or hand ends with Error.
                Debug.LogWarning("[AIInputSelector] No LocationType specified, unable to select a target.");
                pRequest.Status = SelectionStatus.Error;
                yield break;
            }

            // Cache targets for next potential pick one which might not have a flexqueue resolver
            if (pActionData != null)
            {
                if (pActionData.TargetType == TargetType.PickOne || pActionData.TargetType == TargetType.PickMultiple)
                {
                    // The Cards, Supports and Creatures lists of pRequest are read as the
                    // selection, and every other candidate gathered above becomes the rest.
                    SelectionRequest target = new SelectionRequest();
                    SelectionRequest rest = new SelectionRequest();

                    rest.Cards.AddRange(rCards);
                    rest.Creatures.AddRange(rCreature);
                    rest.Supports.AddRange(rSupports);
                    rest.Players.AddRange(rPlayers);

                    // PickOne takes only the first entry of each list. For example, candidates A,
                    // B and C with B selected give target {B} and rest {A, C}.
                    if (pActionData.TargetType == TargetType.PickOne)
                    {
                        // Target Selected
                        if (pRequest.Cards.Count > 0)
                        {
                            rest.Cards.Remove(pRequest.Cards[0]);
                            target.Cards.Add(pRequest.Cards[0]);
                        }
                        if (pRequest.Supports.Count > 0)
                        {
                            rest.Supports.Remove(pRequest.Supports[0]);
                            target.Supports.Add(pRequest.Supports[0]);
                        }
                        if (pRequest.Creatures.Count > 0)
                        {
                            rest.Creatures.Remove(pRequest.Creatures[0]);
                            target.Creatures.Add(pRequest.Creatures[0]);
                        }
                    }
                    else if (pActionData.TargetType == TargetType.PickMultiple)
                    {
                        // Target Selected
                        rest.Cards.RemoveAll(c => pRequest.Cards.Contains(c));
                        // PickMultiple moves every selected card, support and creature into the
                        // target; selected cards were already taken out of the rest by the
                        // RemoveAll above.
                        if (pRequest.Cards.Count > 0)
                        {
                            target.Cards.AddRange(pRequest.Cards);
                        }
                        if (pRequest.Supports.Count > 0)
                        {
                            foreach (Support support in pRequest.Supports)
                            {
                                target.Supports.Add(support);
                                rest.Supports.Remove(support);
                            }
                        }
                        if (pRequest.Creatures.Count > 0)
                        {
                            foreach (Creature creature in pRequest.Creatures)
                            {
                                target.Creatures.Add(creature);
                                rest.Creatures.Remove(creature);
                            }
                        }
                    }

                    // The rest is also stored as the select-one rest, so a following Another
                    // target is narrowed to what remains after this pick.
                    SelectionCache.Instance.LastPickOneTargetSelection = target;
                    SelectionCache.Instance.LastPickOneRestSelection = rest;
                    SelectionCache.Instance.LastSelectOneRestSelection = rest;
                }
            }
            
            // A TargetType.One selection records its own target and rest; its rest holds only
            // cards, because no creature, support or player lists are copied into it.
            if(pActionData != null && pActionData.TargetType == TargetType.One)
            {
                SelectionRequest target = new SelectionRequest();
                SelectionRequest rest = new SelectionRequest();

                rest.Cards.AddRange(rCards);

                if (pRequest.Cards.Count > 0)
                {
                    rest.Cards.Remove(pRequest.Cards[0]);
                    target.Cards.Add(pRequest.Cards[0]);
                }
                if (pRequest.Supports.Count > 0)
                {
                    rest.Supports.Remove(pRequest.Supports[0]);
                    target.Supports.Add(pRequest.Supports[0]);
                }
                if (pRequest.Creatures.Count > 0)
                {
                    rest.Creatures.Remove(pRequest.Creatures[0]);
                    target.Creatures.Add(pRequest.Creatures[0]);
                }

                SelectionCache.Instance.LastSelectOneTargetSelection = target;
                SelectionCache.Instance.LastSelectOneRestSelection = rest;
            }

            // TotalTargets decides the outcome, so an empty selection gives Error even when
            // candidates existed.
            if (pRequest.TotalTargets <= 0)
            {
                Debug.LogWarning("[AIInputSelector] Canceled.");
                pRequest.Status = SelectionStatus.Error;
            }
            else
            {
                pRequest.Status = SelectionStatus.Success;
            }

            yield break;
        }

        /// <summary>
        /// Runs DoSelectOne as a nested coroutine with the source card excluded and charmed
        /// creatures selectable, and finishes when that coroutine does.
        /// </summary>
        protected override IEnumerator DoPickOne(SelectionRequest pRequest, FilterData pFilterData, PlayerController pPlayerController, Card pCard, ActionData pActionData, int iMinPickValue, int iMaxPickValue, int iNumCardsToPick, bool bCancelable, string sTitle, string sDescription, string sPlaneswalkerAbilityTitle)
        {
            yield return StartCoroutine(DoSelectOne(pRequest, pFilterData, pPlayerController, pCard, pActionData, true, iMinPickValue, iMaxPickValue, iNumCardsToPick, bCancelable, sTitle, sDescription, sPlaneswalkerAbilityTitle, true));
        }
    }
}
