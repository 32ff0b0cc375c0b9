/*
 * Attaches an additional-trigger effect to each target so that extra actions can run when a chosen
 * kind of game event happens. DoResolve gathers effect controllers from the targeted players,
 * creatures, cards and supports, plus those of split cards. For each controller it gets or adds
 * the effect type that GetTypeFromAdditionalTrigger maps from the action's trigger kind, then
 * copies the action's additional actions and filter onto that effect. Duration, turn count and the
 * static flag are passed straight from the action and event data.
 */
using UnityEngine;
using System;
using System.Collections;
using PRIDEREN.Model;
using PRIDEREN.Effects;
using PRIDEREN.View;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using PRIDEREN.Abilities;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.GainAdditionalActionTrigger)]
    public class GainAdditionalActionTriggerAction : ActionBase
    {
        public GainAdditionalActionTriggerAction()
        {
        }

        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            var effectControllers = GetEffectControllers(targetGroup.Players, targetGroup.Creatures, targetGroup.Cards, targetGroup.Supports);
            // Split cards contribute extra effect controllers, appended to the same collection so
            // that the same loop handles them.
            AddSplitCardEffectControllers(targetGroup.Cards, effectControllers);

            foreach (var effectController in effectControllers)
            {
                // The explicit cast to AdditionalTriggerBase requires each mapped type to derive
                // from it; otherwise the cast throws InvalidCastException at run time.
                var effect = (AdditionalTriggerBase)effectController.GetOrAddEffect(GetTypeFromAdditionalTrigger(actionData.AdditionalTriggerType),
                                                                                    abilityEventData.SourceController, abilityEventData.SourceCard, actionData,
                                                                                    actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                // Assigned after every get-or-add, so whichever effect instance comes back carries
                // this action's actions and filter.
                effect.AdditionalActions = actionData.AdditionalActions;
                effect.Filter = actionData.AdditionalFilter;
            }
            // All the work happens without yielding, so the coroutine finishes on its first step.
            yield break;
        }

        /// <summary>
        /// Maps each additional trigger kind to one effect type, with one case per kind and 31
        /// kinds listed. Any other value falls through to default and yields null.
        /// </summary>
        Type GetTypeFromAdditionalTrigger(AdditionalTriggerType trigger)
        {
            switch (trigger)
            {
                case AdditionalTriggerType.AdditionalAwaken:
                    return typeof(AdditionalAwakenActionTrigger);
                case AdditionalTriggerType.AdditionalBeginCombat:
                    return typeof(AdditionalBeginCombatActionTrigger);
                case AdditionalTriggerType.AdditionalBeginEndStep:
                    return typeof(AdditionalBeginEndStepActionTrigger);
                case AdditionalTriggerType.AdditionalBeginUpkeep:
                    return typeof(AdditionalBeginUpkeepActionTrigger);
                // AdditionalCastCard, AdditionalOnCastCard and AdditionalPreCastCard map to three
                // different types, so choosing one never attaches the others.
                case AdditionalTriggerType.AdditionalCastCard:
                    return typeof(AdditionalCastCardActionTrigger);
                // Attacking has a second, post hook, AdditionalCreatureAttackPost, with its own
                // type, separate from this one.
                case AdditionalTriggerType.AdditionalCreatureAttack:
                    return typeof(AdditionalCreatureAttackActionTrigger);
                case AdditionalTriggerType.AdditionalCreatureBlock:
                    return typeof(AdditionalCreatureBlockActionTrigger);
                case AdditionalTriggerType.AdditionalCreatureBlocked:
                    return typeof(AdditionalCreatureBlockedActionTrigger);
                case AdditionalTriggerType.AdditionalCreatureDie:
                    return typeof(AdditionalCreatureDieActionTrigger);
                case AdditionalTriggerType.AdditionalDealAbilityDamage:
                    return typeof(AdditionalDealAbilityDamageActionTrigger);
                case AdditionalTriggerType.AdditionalDealCombatDamage:
                    return typeof(AdditionalDealCombatDamageActionTrigger);
                case AdditionalTriggerType.AdditionalDiscardCard:
                    return typeof(AdditionalDiscardCardActionTrigger);
                // Discarding likewise has two hooks, AdditionalDiscardCard and
                // AdditionalPostDiscardCard, each mapped to a distinct type.
                case AdditionalTriggerType.AdditionalPostDiscardCard:
                    return typeof(AdditionalPostDiscardCardActionTrigger);
                case AdditionalTriggerType.AdditionalDrawCard:
                    return typeof(AdditionalDrawCardActionTrigger);
                case AdditionalTriggerType.AdditionalEnterBattlefield:
                    return typeof(AdditionalEnterBattlefieldActionTrigger);
                case AdditionalTriggerType.AdditionalEnterGraveyard:
                    return typeof(AdditionalEnterGraveyardActionTrigger);
                case AdditionalTriggerType.AdditionalGainLife:
                    return typeof(AdditionalGainLifeActionTrigger);
                case AdditionalTriggerType.AdditionalMatch:
                    return typeof(AdditionalMatchActionTrigger);
                case AdditionalTriggerType.AdditionalPreventDamage:
                    return typeof(AdditionalPreventDamageActionTrigger);
                case AdditionalTriggerType.AdditionalReinforced:
                    return typeof(AdditionalReinforcedActionTrigger);
                case AdditionalTriggerType.AdditionalSacrificeCard:
                    return typeof(AdditionalSacrificeCardActionTrigger);
                case AdditionalTriggerType.AdditionalTakeDamage:
                    return typeof(AdditionalTakeDamageActionTrigger);
                case AdditionalTriggerType.AdditionalCycle:
                    return typeof(AdditionalCycleActionTrigger);
                case AdditionalTriggerType.AdditionalExiled:
                    return typeof(AdditionalExiledActionTrigger);
                // The type name does not mirror the enum member here: AdditionalSupportDestroyed
                // maps to AdditionalSupportDestroyActionTrigger.
                case AdditionalTriggerType.AdditionalSupportDestroyed:
                    return typeof(AdditionalSupportDestroyActionTrigger);
                case AdditionalTriggerType.AdditionalCreatureAttackPost:
                    return typeof(AdditionalCreatureAttackPostActionTrigger);
                case AdditionalTriggerType.AdditionalOnCastCard:
                    return typeof(AdditionOnCastCardActionTrigger);
                // AdditionalPreEnterBattlefield maps to AdditionalPreEnterBattlefieldTrigger, a
                // type separate from the one used for AdditionalEnterBattlefield.
                case AdditionalTriggerType.AdditionalPreEnterBattlefield:
                    return typeof(AdditionalPreEnterBattlefieldTrigger);
                case AdditionalTriggerType.AdditionalGainMana:
                    return typeof(AdditionalGainManaActionTrigger);
                case AdditionalTriggerType.AdditionalStatic:
                    return typeof(AdditionalStaticActionTrigger);
                case AdditionalTriggerType.AdditionalPreCastCard:
                    return typeof(AdditionalPreCastCardActionTrigger);
                default:
                    break;
            }
            // Reached only through default, so no type is produced for a kind that is not listed.
            return null;
        }
    }
}
