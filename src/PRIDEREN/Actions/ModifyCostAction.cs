/*
 * Changes the mana cost of targeted cards by attaching or updating a ModifyCost effect on each
 * one. DoResolve first widens the target group: it adds the trigger card when that is the target,
 * and for each targeted player a filtered pick of cards from their card controller. It then
 * gathers every card to change from the group's cards, split-card sources, creatures and supports.
 * For each card it checks whether the change is allowed and sets the effect's colorless amount in
 * one of three modes. It also converts stored mana when the cost went up, and shows a trail to the
 * card's mini view.
 */
using Lorrorio.Core;
using Lorrorio.Core.Extensions;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.Actions
{
    [ActionResolver(PRIDEREN.Data.ActionType.ModifyCost)]
    public class ModifyCostAction : ActionBase
    {
        public override IEnumerator DoResolve(AbilityEventData pAbilityEventData, PRIDEREN.Data.ActionData pActionData, TargetGroup pTargetGroup, ActionContext pContext)
        {
            // The count value is either the amount to change by or, when ExtraBoolValue is set,
            // the cost the card should end up at.
            int iModifiedCost = AbilityUtils.GetCountValue(pAbilityEventData, pActionData);
            // A trigger-card target is added to Cards if it is missing from both the card list
            // and the creature list.
            if (pActionData.TargetType == TargetType.TriggerCard && pAbilityEventData.TriggerCard != null)
            {
                if ((pTargetGroup.Cards != null && !pTargetGroup.Cards.Contains(pAbilityEventData.TriggerCard)) &&
                   !(pAbilityEventData.TriggerCard.IsCreature && pTargetGroup.Creatures != null && pTargetGroup.Creatures.Contains(pAbilityEventData.TriggerCard.GetComponent<Creature>())))
                {
                    pTargetGroup.Cards.Add(pAbilityEventData.TriggerCard);
                }
            }

            for (int i = 0; i < pTargetGroup.Players.Count; i++)
            {
                List<Card> lCards = pTargetGroup.Players[i].CardController.GetCards();

                // The Power and Toughness filter values only choose the order in which cards are
                // picked. Both zero or below gives a random pick, and a positive Toughness takes
                // cards from the end of the list. Otherwise the list order is kept.
                if (pActionData.ActionFilter.Power.Value <= 0 && pActionData.ActionFilter.Toughness.Value <= 0)
                {
                    lCards.Shuffle();
                }
                else if (pActionData.ActionFilter.Toughness.Value > 0)
                {
                    lCards.Reverse();
                }

                int iCount = 0;
                // Stops after ActionFilter.Count matching cards per player; a card must pass all
                // four target filters to be taken.
                for (int j = 0; j < lCards.Count && iCount < pActionData.ActionFilter.Count.Value; j++)
                {
                    bool bSatisfiesCardTypeFilter = lCards[j].SatisfiesFilter(pActionData.TargetFilter.CardTypeFilter);
                    bool bSatisfiesCardSubTypeFilter = lCards[j].SatisfiesFilter(pActionData.TargetFilter.CardSubTypeFilter);
                    bool bSatisfiesEvergreenTypeFilter = lCards[j].SatisfiesFilter(pActionData.TargetFilter.EvergreenTypeFilter);
                    bool bSatisfiesCardTags = lCards[j].SatisfiesFilter(pActionData.TargetFilter.CardTagFilter);

                    if (bSatisfiesCardTypeFilter && bSatisfiesCardSubTypeFilter && bSatisfiesEvergreenTypeFilter && bSatisfiesCardTags)
                    {
                        pTargetGroup.Cards.Add(lCards[j]);
                        iCount++;
                    }
                }
            }

            // lTargetedCards has no duplicate check. The trigger-card step above is what keeps the
            // trigger card from being listed both as a card and as a creature.
            List<Card> lTargetedCards = new List<Card>();
            for (int i = 0; i < pTargetGroup.Cards.Count; i++)
            {
                Card pTargetCard = pTargetGroup.Cards[i];
                if (pTargetCard != null)
                {
                    lTargetedCards.Add(pTargetCard);

                    // Both halves of a split card are changed: the card itself and its split
                    // card's SourceCard.
                    if (pTargetCard.IsSplitCard())
                    {
                        lTargetedCards.Add(pTargetCard.GetSplitCard().SourceCard);
                    }
                }
            }

            for (int i = 0; i < pTargetGroup.Creatures.Count; i++)
            {
                Creature pTargetCreature = pTargetGroup.Creatures[i];
                if (pTargetCreature != null && pTargetCreature.Card != null)
                {
                    lTargetedCards.Add(pTargetCreature.Card);
                }
            }

            for (int i = 0; i < pTargetGroup.Supports.Count; i++)
            {
                Support pTargetSupport = pTargetGroup.Supports[i];
                if (pTargetSupport != null)
                {
                    lTargetedCards.Add(pTargetSupport.Card);
                }
            }

            for (int c = 0; c < lTargetedCards.Count; c++)
            {
                Card pTargetCard = lTargetedCards[c];
                Mana pMana = pTargetCard.Mana;

                // iNewCost is only an estimate used for the raise check. Example: cost 5 with a
                // stacking value of -2 gives 7, which is above 5, so the card must allow raising.
                // With ExtraBoolValue and a value of 3, it is simply 3.
                int iNewCost;
                if (pActionData.ExtraBoolValue)
                    iNewCost = iModifiedCost;
                else
                    iNewCost = pMana.ConvertedCastingCost - iModifiedCost;

                // A PreventModifyCost component blocks any change. A raise is also blocked by
                // HasPreventRaiseManaCost or by stored mana on the card.
                bool bCanModifyCost = pTargetCard.GetComponent<PreventModifyCost>() == null;
                bool bCanRaiseCost = true;

                if (iNewCost > pMana.ConvertedCastingCost) //check whether can raise cost
                {
                    bCanRaiseCost = !pTargetCard.HasPreventRaiseManaCost && !pTargetCard.HasStoredMana;
                }

                if (bCanModifyCost && bCanRaiseCost)
                {
                    EffectController pEffectController = pTargetCard.GetComponent<EffectController>();
                    ModifyCost pModifyCost = pEffectController.GetOrAddEffect<ModifyCost>(pAbilityEventData.SourceController, pAbilityEventData.SourceCard, pActionData, pActionData.DurationType, pActionData.NumTurnsDuration, pAbilityEventData.StaticTriggger);

                    // A freshly added effect may have no mana yet, and the branches below write
                    // into it.
                    if (pModifyCost.Mana == null)
                    {
                        pModifyCost.Mana = new ManaData();
                    }

                    // The cost is read before and after changing the effect's mana, so the two
                    // values show whether this change raised it.
                    int iOldConvertedCastingCost = 0;
                    int iNewConvertedCastingCost = 0;

                    if (pActionData.ExtraBoolValue) //undefined cost
                    {
                        // An undefined cost is only set the first time the effect is created, so
                        // reapplying to an existing effect changes nothing. Colorless becomes the
                        // gap between the current cost and the target; for example, cost 5 and
                        // target 3 give 2.
                        if (pModifyCost.NewlyCreated)
                        {
                            iOldConvertedCastingCost = pMana.ConvertedCastingCost;
                            pModifyCost.Mana.Colorless = pMana.ConvertedCastingCost - iModifiedCost;
                            iNewConvertedCastingCost = pMana.ConvertedCastingCost;
                        }
                    }
                    else if (pActionData.EffectIsStackable) //raising cost or reducing cost
                    {
                        iOldConvertedCastingCost = pMana.ConvertedCastingCost;
                        // Stacking adds the value onto whatever the effect already holds, so
                        // repeated resolutions accumulate.
                        pModifyCost.Mana.Colorless += iModifiedCost;
                        iNewConvertedCastingCost = pMana.ConvertedCastingCost;
                    }
                    else //defined cost, discard old cost and completely overwrite
                    {
                        iOldConvertedCastingCost = pMana.ConvertedCastingCost;
                        pModifyCost.Mana.Colorless = iModifiedCost;
                        iNewConvertedCastingCost = pMana.ConvertedCastingCost;
                    }
                    // When a card holding stored mana becomes more expensive, stored mana is moved
                    // into its accumulated colorless mana, up to the cost still remaining.
                    if (pMana.HasStoredMana && iNewConvertedCastingCost > iOldConvertedCastingCost)
                    {
                        ManaData targetManaData = pTargetCard.Mana.Cost;
                        ManaData adjustManaData = pTargetCard.Mana.Accumulated;
                        int remainingConvertedCastingCost = pTargetCard.Mana.ConvertedCastingCostRemaining;
                        if (adjustManaData.StoredMana > 0 && remainingConvertedCastingCost > 0)
                        {
                            int iStoredManaToConvert = Mathf.Min(remainingConvertedCastingCost, pTargetCard.Mana.Accumulated.StoredMana);
                            // AddManaValue takes the amount by ref and may change it. The Min is
                            // therefore worked out again before the same amount is taken off
                            // StoredMana, with 0 passed as the floor.
                            adjustManaData.Colorless = Mana.AddManaValue(adjustManaData.Colorless, targetManaData.Colorless, ref iStoredManaToConvert);

                            iStoredManaToConvert = Mathf.Min(remainingConvertedCastingCost, adjustManaData.StoredMana);
                            adjustManaData.StoredMana = Mana.SubstractManaValue(adjustManaData.StoredMana, 0, ref iStoredManaToConvert);
                        }
                    }

                    // A reapplied non-stacking effect shows no trail. The trail direction is -1
                    // when the card's controller is at player index 0, and 1 otherwise.
                    if (pModifyCost.NewlyCreated || pActionData.EffectIsStackable)
                    {
                        int iDirection = pTargetCard.Controller.GameController.GetIndexForPlayer(pTargetCard.Controller.Player) == 0 ? -1 : 1;
                        CoreTask pTask = CoreTask.Wrap(pTargetCard.Controller.CardController.MiniCardHandView.ShowTrailToMiniCardView(GetTrailOrigin(pAbilityEventData), pTargetCard, iDirection));
                        if (pTask.Prime())
                            yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pTask);
                    }
                }
            }
            yield break;
        }
    }
}
