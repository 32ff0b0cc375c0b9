/*
 * Removes mana from targeted cards and can pass it on to the ability's source. DoResolve works out
 * the amount and builds the card list: creature and support cards first, then plain cards, then
 * every card from each targeted player's CardController. It then awaits DrainManaFromCards, which
 * drains each card through DrainMana, shows a trail, fires OnCardManaDrain triggers and may credit
 * the source's mana. When players are targeted, the amount is one shared budget spent card by
 * card; otherwise each card can lose up to the full amount.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Abilities;
using PRIDEREN.Utilities;
using PRIDEREN.Controller;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.DrainMana)]
    public class DrainManaAction : ActionBase
    {
        #region implemented abstract members of AbilityActionGroup

        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData pActionData, TargetGroup targetGroup, ActionContext context)
        {
            // bSequenceDraining turns true as soon as any player is targeted. It switches the
            // drain from a per-card amount to a shared total.
            bool bSequenceDraining = false;
            int iManaToDrain = 0;
            // The amount comes from VariableCountData, then VariableCount, otherwise Count as it
            // is, so a zero or negative Count goes straight to DrainMana.
            if (pActionData.VariableCountData != null && pActionData.VariableCountData.VariableCountType != VariableCountType.None)
            {
                iManaToDrain = VariableCountUtilities.Count(pActionData.VariableCountData, abilityEventData, null, null);
            }
            else if (pActionData.VariableCount != VariableCountType.None)
            {
                iManaToDrain = VariableCountUtilities.Count(pActionData.VariableCount, abilityEventData.SourceController, abilityEventData.SourceCard, pActionData.VariableCountMultiplier, pActionData.MultiplierType, pActionData.ClampVariableData, abilityEventData.MatchResult, abilityEventData.ValidMatches);
            }
            else
            {
                iManaToDrain = pActionData.Count;
            }

            for (int i = 0; i < targetGroup.Players.Count; i++)
            {
                bSequenceDraining = true;
                // Player cards are appended to targetGroup.Cards itself, so the view refresh below
                // also sees them.
                targetGroup.Cards.AddRange(targetGroup.Players[i].CardController.GetCards());
            }

            List<Card> lTargetedCards = new List<Card>();
            foreach (Creature pCreature in targetGroup.Creatures)
            {
                lTargetedCards.Add(pCreature.Card);
            }
            foreach (Support support in targetGroup.Supports)
            {
                lTargetedCards.Add(support.Card);
            }
            lTargetedCards.AddRange(targetGroup.Cards);

            CoreTask pTask = CoreTask.Wrap(DrainManaFromCards(abilityEventData, pActionData, lTargetedCards, iManaToDrain, bSequenceDraining));
            if (pTask.Prime())
            {
                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pTask);
            }

            // Only the owner of the first targeted card and the owner of the first targeted
            // creature get their card views refreshed.
            if (targetGroup.Cards.Count > 0)
            {
                targetGroup.Cards[0].Owner.CardController.UpdateView();
            }

            if (targetGroup.Creatures.Count > 0)
            {
                targetGroup.Creatures[0].Card.Owner.CardController.UpdateView();
            }

            yield break;
        }

        /// <summary>
        /// Draining, the trigger and the stored-mana and can't-be-drained checks use the card from
        /// GetAbilityCard. The trail is drawn to the entry in the list itself.
        /// </summary>
        private IEnumerator DrainManaFromCards(AbilityEventData abilityEventData, ActionData pActionData, List<Card> lTargetedCards, int iManaToDrain, bool bSequenceDraining)
        {
            List<int> lManaDrained = new List<int>();
            foreach (Card pCard in lTargetedCards)
            {
                Card pAbilityCard = pCard.GetAbilityCard();
                Mana pMana = pAbilityCard.GetComponent<Mana>();
                // Cards with HasCantBeDrained or HasStoredMana are skipped. If the shared budget
                // is already used up when such a card is reached, the whole loop stops there.
                if (pAbilityCard.HasCantBeDrained || pAbilityCard.HasStoredMana)
                {
                    if (bSequenceDraining && iManaToDrain <= 0)
                    {
                        break;
                    }
                    continue;
                }

                if (pMana == null)
                {
                    continue;
                }
                int iManaDrainedFromCard = 0;
                // In sequence mode each entry in lManaDrained lowers the remaining budget. For
                // example, a budget of 5 and entries {2} leave 3 for the next card.
                lManaDrained = DrainMana(pAbilityCard, pActionData, iManaToDrain);
                for (int i = 0; i < lManaDrained.Count; i++)
                {
                    if (bSequenceDraining)
                    {
                        iManaToDrain = iManaToDrain - lManaDrained[i];
                    }
                    iManaDrainedFromCard = iManaDrainedFromCard + lManaDrained[i];
                }
                // A card that gave up nothing gets no trail, trigger or mana transfer. The loop
                // moves to the next card without reaching the budget check at the end.
                if (iManaDrainedFromCard <= 0)
                {
                    continue;
                }

                if (lManaDrained.Count > 0)
                {
                    // The trail direction is -1 when the card's controller is player index 0, and
                    // 1 otherwise.
                    int iDirection = pCard.Controller.GameController.GetIndexForPlayer(pCard.Controller.Player) == 0 ? -1 : 1;
                    CoreTask pTask = CoreTask.Wrap(pCard.Controller.CardController.MiniCardHandView.ShowTrailToMiniCardView(ActionBase.GetTrailOrigin(abilityEventData), pCard, iDirection));
                    if (pTask.Prime())
                    {
                        yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pTask);
                    }
                    // After the trail, OnCardManaDrain triggered abilities run with the drained
                    // ability card as their context.
                    pTask = CoreTask.Wrap(TriggerManaDrain(abilityEventData, pAbilityCard));
                    if (pTask.Prime())
                    {
                        yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pTask);
                    }
                }

                if (pActionData.ActionFilter.GemFilter.GiveMana && lManaDrained.Count > 0)
                {
                    // Drained mana goes to the source card's Mana, or to the source player's mana
                    // when the ability has no source card. If neither exists, nothing is credited.
                    Mana sourceMana = null;
                    if (abilityEventData.SourceCard != null)
                    {
                        sourceMana = abilityEventData.SourceCard.GetComponent<Mana>();
                    }
                    else
                    {
                        sourceMana = abilityEventData.SourceController.Player.Mana;
                    }

                    if (sourceMana != null)
                    {
                        // In colorless-only mode, only the first drained entry is credited, as
                        // colorless. Otherwise filter colors are paired with drained entries by
                        // index, stopping at the end of the shorter list.
                        if (Constants.kUseManaColorlessOnly)
                        {
                            Mana.AddMana(sourceMana.Accumulated, sourceMana.Cost, ManaColor.Colorless, lManaDrained[0]);
                        }
                        else
                        {
                            ManaColorFilterData pManaColorFilter = pActionData.ActionFilter.ManaColorFilter;
                            for (int i = 0; i < pManaColorFilter.ManaColors.Count && i < lManaDrained.Count; i++)
                            {
                                Mana.AddMana(sourceMana.Accumulated, sourceMana.Cost, pManaColorFilter.ManaColors[i], lManaDrained[i]);
                            }
                        }
                    }
                }
                
                // In sequence mode the loop stops once the budget reaches zero or below, and later
                // cards are left untouched.
                if (bSequenceDraining)
                {
                    if (iManaToDrain <= 0)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Calls GameUtility.AddManaToCard with the negated amount: once as colorless in
        /// colorless-only mode, or once per filter color otherwise. With no filter it returns an
        /// empty list. A return equal to the requested amount records nothing. Any other return
        /// records the requested amount minus the return's magnitude; for example, requesting 3
        /// with a return of 1 records 2.
        /// </summary>
        public List<int> DrainMana(Card pCard, ActionData actionData, int iDrainMana)
        {
            Mana pMana = pCard.Mana;
            List<int> lManaDrained = new List<int>();
            if (Constants.kUseManaColorlessOnly)
            {
                int result = GameUtility.AddManaToCard(pCard, ManaColor.Colorless, iDrainMana*-1);
                if (result != iDrainMana)
                {
                    lManaDrained.Add(iDrainMana - Mathf.Abs(result));
                }
            }
            else if (actionData.ActionFilter.ManaColorFilter != null)
            {
                ManaColorFilterData pManaFilter = actionData.ActionFilter.ManaColorFilter;
                for (int i = 0; i < pManaFilter.ManaColors.Count; i++)
                {
                    int result = GameUtility.AddManaToCard(pCard, pManaFilter.ManaColors[i], iDrainMana*-1);
                    if (result != iDrainMana)
                    {
                        lManaDrained.Add(iDrainMana - Mathf.Abs(result));
                    }
                }
            }
            return lManaDrained;
        }

        /// <summary>
        /// Builds trigger data from the original event. TriggerCard becomes the source card,
        /// SourceCard is cleared and SourceController is kept. TriggerController is taken from the
        /// source card when there is one. The drained card and its controller are set as context,
        /// and then OnCardManaDrain triggered abilities run.
        /// </summary>
        IEnumerator TriggerManaDrain(AbilityEventData pAbilityEventData, Card pCardContext)
        {
            AbilityEventData pTriggerData = CreateTriggerAbilityData(pAbilityEventData);
            pTriggerData.TriggerCard = pAbilityEventData.SourceCard;
            pTriggerData.SourceCard = null;
            pTriggerData.SourceController = pAbilityEventData.SourceController;
            if (pAbilityEventData.SourceCard != null)
            {
                pTriggerData.TriggerController = pAbilityEventData.SourceCard.Controller;
            }

            pTriggerData.ContextCard = pCardContext;
            pTriggerData.ContextController = (pCardContext != null) ? pCardContext.Controller : null;

            CoreTask task = CoreTask.Wrap((GameController.Instance.DoTriggeredAbilities(pTriggerData, TriggerType.OnCardManaDrain, true)));
            if (task.Prime())
            {
                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
            }
        }
        #endregion
    }
}
