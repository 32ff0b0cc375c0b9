/*
 * Spawns or despawns activated abilities for the targeted creatures and players. The creatures are
 * handled first, then the players. For each target, the candidate abilities are copied into a new
 * list and narrowed by FilterActivatedAbility, which may also change their cooldowns. With
 * ReverseEffect set, the remaining abilities are despawned, and when the action is forced they are
 * executed first. Without ReverseEffect, they are spawned through the owner's BoardController.
 * Creatures pass a cloned card view for the spawn, while players pass null. Every step is a
 * coroutine, and each one is waited on before the next begins.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.SpawnActivatedAbility)]
    public class SpawnActivatedAbilityAction : ActionBase
    {
        public SpawnActivatedAbilityAction()
        {
        }

        public override IEnumerator DoResolve(AbilityEventData pAbilityEventData, ActionData pActionData, TargetGroup pTargetGroup, ActionContext pActionContext)
        {
            // ForcedAction is used here only to decide whether abilities are executed before they
            // are despawned.
            bool bTriggerDespawned = pActionData.ForcedAction;
            CoreTask pTask = null;

            foreach (Creature pCreature in pTargetGroup.Creatures)
            {
                PlayerController pPlayerController = pCreature.Card.Controller;
                // The abilities are copied into a new list so that the filter can remove entries
                // from it.
                List<ActivatedAbility> lActivatedAbilities = new List<ActivatedAbility>(pCreature.GetComponents<ActivatedAbility>());
                FilterActivatedAbility(lActivatedAbilities, pActionData);

                if (pActionData.ReverseEffect)
                {
                    // Execution happens before despawning, so the abilities can still run while
                    // they are present.
                    if (bTriggerDespawned)
                    {
                        pTask = CoreTask.Wrap(GameController.Instance.DoExecuteActivatedAbilities(lActivatedAbilities));
                        if (pTask.Prime())
                        {
                            yield return CoroutineHelper.Instance.StartCoroutine(pTask);
                        }
                    }

                    pTask = CoreTask.Wrap(pPlayerController.BoardController.DoDespawnActivatedAbilities(lActivatedAbilities));
                    if (pTask.Prime())
                    {
                        yield return CoroutineHelper.Instance.StartCoroutine(pTask);
                    }
                }
                else
                {
                    // The creature's card view is cloned from its controller's hand view and
                    // handed to the spawn.
                    pTask = CoreTask.Wrap(pPlayerController.BoardController.DoSpawnActivatedAbilities(lActivatedAbilities, pPlayerController.CardController.CardHandView.GetCardViewClone(pCreature.Card)));
                    if (pTask.Prime())
                    {
                        yield return CoroutineHelper.Instance.StartCoroutine(pTask);
                    }
                }
            }
            
            // Players get their abilities from GameController instead of from components, and are
            // otherwise handled the same way.
            foreach (PlayerController pPlayer in pTargetGroup.Players)
            {
                List<ActivatedAbility> lActivatedAbilities = new List<ActivatedAbility>(GameController.Instance.GetActivatedAbilities(pPlayer));

                FilterActivatedAbility(lActivatedAbilities, pActionData);

                if (pActionData.ReverseEffect)
                {
                    if (bTriggerDespawned)
                    {
                        pTask = CoreTask.Wrap(GameController.Instance.DoExecuteActivatedAbilities(lActivatedAbilities));
                        if (pTask.Prime())
                        {
                            yield return CoroutineHelper.Instance.StartCoroutine(pTask);
                        }
                    }

                    pTask = CoreTask.Wrap(pPlayer.BoardController.DoDespawnActivatedAbilities(lActivatedAbilities));
                    if (pTask.Prime())
                    {
                        yield return CoroutineHelper.Instance.StartCoroutine(pTask);
                    }
                }
                else
                {
                    // Player-level spawns have no card to show, so no view is passed.
                    pTask = CoreTask.Wrap(pPlayer.BoardController.DoSpawnActivatedAbilities(lActivatedAbilities, null));
                    if (pTask.Prime())
                    {
                        yield return CoroutineHelper.Instance.StartCoroutine(pTask);
                    }
                }
            }
        }

        /// <summary>
        /// Narrows the list in place and, in spawn mode, resets the cooldown of each ability that
        /// survives the filter.
        /// </summary>
        protected void FilterActivatedAbility(List<ActivatedAbility> lActivatedAbilities, ActionData pActionData)
        {
            FilterData pActionFilterData = pActionData.ActionFilter;
            bool bPower = false;
            bool bCost = false;

            if (pActionFilterData != null)
            {
                // Cost and power matching are enabled only by a positive ConvertedCost or Power in
                // the action filter.
                if (pActionFilterData.ConvertedCost != null && pActionFilterData.ConvertedCost.Value > 0)
                {
                    bCost = true;
                }

                if (pActionFilterData.Power != null && pActionFilterData.Power.Value > 0)
                {
                    bPower = true;
                }
            }

            // The loop walks backwards, so RemoveAt never shifts an element that hasn't been
            // checked yet, and the survivors keep their original order.
            for (int i = lActivatedAbilities.Count - 1; i >= 0; --i)
            {
                ActivatedAbility pAbility = lActivatedAbilities[i];
                bool bIsValid = true;

                if (pActionData.ReverseEffect)
                {
                    // When despawning, abilities on cooldown are dropped.
                    if (pAbility.IsOnCooldown)
                    {
                        bIsValid = false;
                    }
                }

                if (bIsValid)
                {
                    // An ability survives only if it is adapted and either cost or power matching
                    // is enabled; with no filter, or with both values absent or at most 0, the
                    // list ends up empty.
                    bIsValid = false;
                    if (bCost && pAbility.IsAdapted)
                    {
                        bIsValid = true;
                    }
                    if (bPower && pAbility.IsAdapted)
                    {
                        bIsValid = true;
                    }
                }

                if (bIsValid)
                {
                    if (!pActionData.ReverseEffect)
                    {
                        // The cooldown change happens here, before the Count limit below, so it
                        // also reaches abilities that the limit then drops.
                        pAbility.SubtractCooldown(pAbility.Cooldown);
                    }
                }
                else
                {
                    lActivatedAbilities.RemoveAt(i);
                }
            }

            // A positive Count keeps only the first Count survivors. For example, 5 survivors with
            // a Count of 2 gives RemoveRange(2, 3), which leaves indices 0 and 1. A Count of zero
            // or less keeps them all.
            int iCount = pActionData.Count;
            if (iCount > 0)
            {
                if (lActivatedAbilities.Count > iCount)
                {
                    lActivatedAbilities.RemoveRange(iCount, lActivatedAbilities.Count - iCount);
                }
            }

        }
    }
}
