/*
 * Takes an evergreen keyword away from targeted players and creatures in one of two ways: it
 * removes the effects that grant the keyword at once, or it attaches the effect type that
 * EffectUtility maps the keyword to. DoResolve picks the route from three things: the action's
 * duration type, whether the ability came from a static trigger, and which keyword is named.
 * GetTargetEffectControllers supplies the effect controllers that each route works on. Removal
 * handles one target at a time and waits on each removal coroutine before moving to the next.
 */
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using System;
using System.Collections;
using System.Collections.Generic;
namespace PRIDEREN.Actions
{
    [ActionResolver(PRIDEREN.Data.ActionType.LoseEvergreen)]
    public class LoseEvergreenAction : ActionBase
    {
        /// <summary>
        /// Immediate removal by a non-static trigger ends after the second block. Immediate removal
        /// by a static trigger ends early only for Flying and DoubleStrike. Every other case,
        /// including any non-Immediate duration, reaches the lose-effect step at the end.
        /// </summary>
        public override IEnumerator DoResolve(AbilityEventData abilityEventData, PRIDEREN.Data.ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            // This Hexproof pass has no yield break, so it falls through to the checks below. When
            // the trigger is not static, the next block runs the removal again on the same
            // targets.
            if (actionData.DurationType == DurationType.Immediate && actionData.EvergreenType == EvergreenType.Hexproof && !actionData.DestroyEffectWithCard)
            {
                List<EffectController> lEffectsControllers = GetTargetEffectControllers(targetGroup);
                for (int iEffectControllerCount = 0; iEffectControllerCount < lEffectsControllers.Count; iEffectControllerCount++)
                {
                    EffectController pEffectController = lEffectsControllers[iEffectControllerCount];

                    // The sound plays once per target, before that target's removal starts.
                    SingletonBehaviour<GameSFXFactory>.Instance.PlayAddLoseEvergreen();

                    CoreTask task = CoreTask.Wrap(pEffectController.RemoveEffectFromEvergreenType(actionData.EvergreenType));
                    // The removal coroutine is only started, and waited on, when Prime returns
                    // true.
                    if (task.Prime())
                        yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
                }
            }
            if (actionData.DurationType == DurationType.Immediate && !abilityEventData.StaticTriggger)
            {
                List<EffectController> lEffectsControllers = GetTargetEffectControllers(targetGroup);
                for (int iEffectControllerCount = 0; iEffectControllerCount < lEffectsControllers.Count; iEffectControllerCount++)
                {
                    EffectController pEffectController = lEffectsControllers[iEffectControllerCount];
                    CoreTask task = CoreTask.Wrap(pEffectController.RemoveEffectFromEvergreenType(actionData.EvergreenType));
                    if (task.Prime())
                        yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
                }
                yield break;
            }
            else if (actionData.DurationType == DurationType.Immediate && abilityEventData.StaticTriggger)
            {
                // Other keywords under a static trigger drop out of this branch and get a lose
                // effect instead.
                if (actionData.EvergreenType == EvergreenType.Flying || actionData.EvergreenType == EvergreenType.DoubleStrike)
                {
                    List<EffectController> lEffectsControllers = GetTargetEffectControllers(targetGroup);
                    for (int iEffectControllerCount = 0; iEffectControllerCount < lEffectsControllers.Count; iEffectControllerCount++)
                    {
                        EffectController pEffectController = lEffectsControllers[iEffectControllerCount];
                        CoreTask task = CoreTask.Wrap(pEffectController.RemoveEffectFromEvergreenType(actionData.EvergreenType));
                        if (task.Prime())
                            yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
                    }
                    yield break;
                }
            }
            // A null type means the keyword has no lose effect, and the action then does nothing
            // further for it.
            Type type = EffectUtility.GetLoseTypeFromEvergreen(actionData.EvergreenType);
            if (type != null)
            {
                List<EffectController> lEffectsControllers = GetTargetEffectControllers(targetGroup);
                for (int iEffectControllerCount = 0; iEffectControllerCount < lEffectsControllers.Count; iEffectControllerCount++)
                {
                    EffectController pEffectController = lEffectsControllers[iEffectControllerCount];
                    // The action's duration type, turn count and the static-trigger flag are
                    // passed along with the source controller and card.
                    pEffectController.GetOrAddEffect(type, abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                }
            }
            yield break;
        }

        /// <summary>
        /// Supports in the group are left out; only players and creatures are passed to the base
        /// helper.
        /// </summary>
        private List<EffectController> GetTargetEffectControllers(TargetGroup targetGroup)
        {
            return GetEffectControllers(targetGroup.Players, targetGroup.Creatures);
        }
    }
}
