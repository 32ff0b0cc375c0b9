/*
 * Strips reinforcement counters from targeted creatures and then from supports, spending one
 * shared budget. Whatever the creatures take is no longer available for supports. DoResolve works
 * out the budget and hands each card's Reinforced components to RemoveReinforcements. It then does
 * the follow-up for that card: clearing emptied components, logging, visual effects and triggered
 * abilities. RemoveReinforcements spreads the amount over a card's components in two passes, with
 * SubstractReinforcements doing the arithmetic for each component.
 */
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using System.Collections;
using UnityEngine;

namespace PRIDEREN.Actions
{
    [ActionResolver(PRIDEREN.Data.ActionType.LoseReinforcements)]
    public class LoseReinforcementsAction : ActionBase
    {
        public override IEnumerator DoResolve(AbilityEventData pAbilityEventData, PRIDEREN.Data.ActionData pActionData, TargetGroup pTargetGroup, ActionContext pContext)
        {
            // The budget comes from VariableCountData when that names a count type, then from the
            // older VariableCount fields, and otherwise from the fixed Count. A zero or negative
            // result makes both loops below skip entirely.
            int iCount = 0;
            if (pActionData.VariableCountData != null && pActionData.VariableCountData.VariableCountType != VariableCountType.None)
            {
                iCount = VariableCountUtilities.Count(pActionData.VariableCountData, pAbilityEventData);
            }
            else if (pActionData.VariableCount != VariableCountType.None)
            {
                iCount = VariableCountUtilities.Count(pActionData.VariableCount,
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
                iCount = pActionData.Count;
            }

            int iNumReinforcementsToRemove = iCount;

            // remove all reinforcements on creature first
            for (int i = 0; i < pTargetGroup.Creatures.Count && iNumReinforcementsToRemove > 0; i++)
            {
                Creature pCreature = pTargetGroup.Creatures[i];
                // Creatures with no toughness left are skipped and keep their reinforcements.
                if (pCreature.CurrentToughness > 0)
                {
                    Reinforced[] vReinforces = pCreature.Card.GetComponents<Reinforced>();

                    // iReinforcementsRemoved can be less than asked when this creature runs out,
                    // and the rest carries over to the next creature.
                    int iReinforcementsRemoved = RemoveReinforcements(vReinforces, iNumReinforcementsToRemove);

                    if (iReinforcementsRemoved > 0)
                    {
                        iNumReinforcementsToRemove -= iReinforcementsRemoved;

                        EffectController pEffectController = pCreature.Card.GetComponent<EffectController>();
                        // Walks backwards over the components whose count reached zero. Ones
                        // created by an action are removed through the effect controller. Ones
                        // from an ability have OnRemove run and the component destroyed directly.
                        for (int r = vReinforces.Length - 1; r >= 0; r--)
                        {
                            Reinforced pReinforced = vReinforces[r];

                            if (pReinforced.ReinforceCount <= 0)
                            {
                                if (pReinforced.SourceAction is PRIDEREN.Data.ActionData)
                                {
                                    yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pEffectController.RemoveEffect(pReinforced, false, false));
                                }
                                else //is an effect instead obtained from an ability
                                {
                                    yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pReinforced.OnRemove());
                                    UnityEngine.Object.Destroy(pReinforced);
                                }
                            }
                        }

                        // One combat log entry is written per reinforcement removed, credited to
                        // the source's player.
                        for (int j = 0; j < iReinforcementsRemoved; j++)
                        {
                            CombatLog.Instance.LogCardLoseReinforcement(pAbilityEventData.SourceController.Player, pCreature.Card);
                        }

                        pCreature.HealKeepAlive();
                        if (pCreature.Card.HasAfterlife())
                        {
                            // The afterlife VFX is started but not waited on, while the reinforce
                            // VFX below is awaited before the view refreshes.
                            SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(VFXFactory.DoAfterlifeVFX(pCreature.Card));
                        }
                        yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(VFXFactory.DoReinforceVFX(pCreature.Card, true));

                        pCreature.UpdateView();

                        // Each removed reinforcement fires its own OnLoseReinforce and then
                        // OnAfterlife trigger pass. This creature is used as context and trigger
                        // card, and its owner as trigger controller.
                        for (int j = 0; j < iReinforcementsRemoved; j++)
                        {
                            AbilityEventData pTriggerData = CreateTriggerAbilityData(pAbilityEventData);
                            pTriggerData.ContextCard = pCreature.Card;
                            pTriggerData.TriggerCard = pCreature.Card;
                            pTriggerData.TriggerController = pCreature.Card.Owner;
                            CoreTask task = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(pTriggerData, TriggerType.OnLoseReinforce, true));
                            if (task.Prime())
                                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);

                            task = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(pTriggerData, TriggerType.OnAfterlife, true));
                            if (task.Prime())
                                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
                        }
                    }
                }
            }

            // remove reinforcements on supports next
            for (int i = 0; i < pTargetGroup.Supports.Count && iNumReinforcementsToRemove > 0; i++)
            {
                Support pSupport = pTargetGroup.Supports[i];
                // Unlike creatures, supports are not filtered by toughness. The shield animation
                // plays for every support visited, even when nothing was removed from it.
                Reinforced[] vReinforces = pSupport.Card.GetComponents<Reinforced>();
                int iRemovedShields = RemoveReinforcements(vReinforces, iNumReinforcementsToRemove);
                iNumReinforcementsToRemove -= iRemovedShields;
                // The stat-side shield count is lowered by the same number taken off the
                // components.
                pSupport.Stats.LoseReinforceShield(iRemovedShields);

                for (int j = 0; j < iRemovedShields; j++)
                {
                    CombatLog.Instance.LogCardLoseReinforcement(pAbilityEventData.SourceController.Player, pSupport.Card);
                }
                yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(pSupport.Card.Owner.BoardController.BoardView.DoAnimateSupportShieldReinforced(pSupport, true));
            }

        }

        /// <summary>
        /// Returns how many counters were taken from the components, at most iAmount. The first
        /// pass lowers each component but leaves it at 1; only if some amount is still owed does a
        /// second pass allow zero. Example: counts [3,2] and amount 4. Pass one gives [1,1] with 1
        /// still owed. Pass two takes the first component to 0, leaving [0,1] and returning 4.
        /// </summary>
        private int RemoveReinforcements(Reinforced[] vReinforces, int iAmount)
        {
            int iReinforcementsRemaining = iAmount;
            foreach (Reinforced pReinforced in vReinforces)
            {
                pReinforced.ReinforceCount = SubstractReinforcements(pReinforced.ReinforceCount, 1, ref iReinforcementsRemaining);
            }

            if (iReinforcementsRemaining > 0)
            {
                foreach (Reinforced pReinforced in vReinforces)
                {
                    pReinforced.ReinforceCount = SubstractReinforcements(pReinforced.ReinforceCount, 0, ref iReinforcementsRemaining);
                }
            }

            return iAmount - iReinforcementsRemaining;
        }

        /// <summary>
        /// Takes as much of remaining from current as the floor min allows, and lowers remaining by
        /// what was taken. Example: current 3, min 1, remaining 5 gives 1 and leaves remaining at
        /// 3. Current 3, min 0, remaining 2 gives 1 and leaves remaining at 0.
        /// </summary>
        private int SubstractReinforcements(int current, int min, ref int remaining)
        {
            // With nothing owed, the count is returned unchanged.
            if (remaining > 0)
            {
                int iCheck = current - remaining;
                if (iCheck >= min)
                {
                    current -= remaining;
                    remaining = 0;
                }
                else
                {
                    remaining -= (current - min);
                    current = min;
                }
            }
            return current;
        }

    }
}
