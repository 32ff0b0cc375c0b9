/*
 * Resolves a draw action in one of two modes. When players are targeted, each draws the computed
 * number of cards through its own CardController, and every card it returns is appended to the
 * event's TargetGroupResult. Otherwise each targeted card, skipping creature and support tokens,
 * is cloned that many times for a chosen player. Each clone is followed by a DoDrawCard call with
 * the skip flag set, and the clones are also collected in TargetGroupResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using PRIDEREN.Utilities;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.DrawCard)]
    public class DrawCardAction : ActionBase
    {
        #region implemented abstract members of AbilityActionGroup
        public override IEnumerator DoResolve(AbilityEventData pAbilityEventData, ActionData pActionData, TargetGroup pTargetGroup, ActionContext pContext)
        {
            int iCardsToDraw = 0;
            // The count comes from VariableCountData, then VariableCount, otherwise Count as it
            // is, so a zero or negative Count makes both loops do nothing.
            if (pActionData.VariableCountData != null && pActionData.VariableCountData.VariableCountType != VariableCountType.None)
            {
                iCardsToDraw = VariableCountUtilities.Count(pActionData.VariableCountData, pAbilityEventData, null, null);
            }
            else if (pActionData.VariableCount != VariableCountType.None)
            {
                iCardsToDraw = VariableCountUtilities.Count(pActionData.VariableCount, pAbilityEventData.SourceController, pAbilityEventData.SourceCard, pActionData.VariableCountMultiplier, pActionData.MultiplierType, pActionData.ClampVariableData, pAbilityEventData.MatchResult, pAbilityEventData.ValidMatches);
            }
            else
            {
                iCardsToDraw = pActionData.Count;
            }
            // ExtraBoolValue is passed as the skip flag of DoDrawCard only in player mode. Clone
            // mode always passes true.
            bool bSkipDrawCard = pActionData.ExtraBoolValue;
            if (pTargetGroup.Players.Count > 0)
            {
                for (int i = 0; i < pTargetGroup.Players.Count; i++)
                {
                    for (int j = 0; j < iCardsToDraw; j++)
                    {
                        CardController pCardController = pTargetGroup.Players[i].CardController;
                        yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pCardController.DoDrawCard(pActionData, bSkipDrawCard, pAbilityEventData.TargetGroupResult));

                        // GetCardResult is read after each awaited draw. A null result adds
                        // nothing to TargetGroupResult.
                        if (pCardController.GetCardResult() != null)
                        {
                            pAbilityEventData.TargetGroupResult.Cards.Add(pCardController.GetCardResult());
                        }
                    }
                }
            }
            else
            {
                // Plain cards are copied without a token check. Creature and support cards are
                // added only when they are not tokens.
                List<Card> lCardsToClone = new List<Card>(pTargetGroup.Cards);
                foreach (Creature pCreature in pTargetGroup.Creatures)
                {
                    if (!pCreature.IsToken)
                    {
                        lCardsToClone.Add(pCreature.Card);
                    }
                }
                foreach (Support support in pTargetGroup.Supports)
                {
                    if (!support.IsToken)
                    {
                        lCardsToClone.Add(support.Card);
                    }
                }
                PlayerController pTarget = null;
                // Control sends clones to the source controller, and DontControl sends them to the
                // player after the source player. Any other ControlType, or a missing source,
                // leaves the target null, so each clone goes to the original card's owner.
                switch (pActionData.ControlType)
                {
                    case ControlType.Control:
                        if (pAbilityEventData.SourceController != null)
                        {
                            pTarget = pAbilityEventData.SourceController;
                        }
                        break;
                    case ControlType.DontControl:
                        string oSourcePlayerId = string.Empty;
                        if (pAbilityEventData.SourceController != null && pAbilityEventData.SourceController.Player != null)
                        {
                            oSourcePlayerId = pAbilityEventData.SourceController.Player.Id;
                        }
                        if (!string.IsNullOrEmpty(oSourcePlayerId))
                        {
                            pTarget = GameController.GetNextPlayerController(oSourcePlayerId);
                        }
                        break;
                }

                foreach (Card pCard in lCardsToClone)
                {
                    for (int i = 0; i < iCardsToDraw; i++)
                    {
                        // Cards are cloned by StaticID. For example, one targeted card with a
                        // count of 2 produces two clones and two draw calls.
                        PlayerController pPlayerController = pCard.Owner;
                        if (pTarget != null)
                        {
                            Card pCloneCard = GameUtility.CloneCard(pCard.StaticID, pTarget, true, true);
							pAbilityEventData.TargetGroupResult.Cards.Add(pCloneCard);
                            yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pTarget.CardController.DoDrawCard(pActionData, true));
                        }
                        else
                        {
                            Card pCloneCard = GameUtility.CloneCard(pCard.StaticID, pPlayerController, true, true);
                            // In the owner branch, a failed clone just yields once and skips the
                            // draw, and nothing is added to the result.
                            if (pCloneCard == null)
                            {
                                yield return null;
                            }
                            else
                            {
								pAbilityEventData.TargetGroupResult.Cards.Add(pCloneCard);
                                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pPlayerController.CardController.DoDrawCard(pActionData, true));
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
