/*
 * Resolves a deal-damage action by working out one damage amount and then applying it to each
 * targeted player and creature in turn. For every target it first plays a damage trail, then
 * applies a pooled damage instance, then runs follow-up abilities and writes the combat log. When
 * the target group is empty and the action targets the context, the context controller or context
 * card takes the damage instead. TriggerOnDealAbilityDamage runs the follow-ups. It either runs
 * the source card's replacement actions, or raises the normal triggered abilities plus any
 * additional actions on the card. Wrapped tasks are started and awaited only when Prime returns
 * true, so each step finishes before the next begins.
 */
using System.Collections;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;

namespace PRIDEREN.Actions
{
    /// <summary>
    /// Bound to ActionType.DealDamage through the attribute; the class has no fields, so all state
    /// comes from the DoResolve arguments.
    /// </summary>
    [ActionResolver(ActionType.DealDamage)]
    public class DealDamageAction : ActionBase
    {
        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            // The branches below always assign this, so the zero here is never what gets used.
            int damage = 0;

            // Order of precedence: VariableCountData when present and not None, then the
            // VariableCount enum, and only then the fixed actionData.Count.
            if (actionData.VariableCountData != null && actionData.VariableCountData.VariableCountType != VariableCountType.None)
            {
                damage = VariableCountUtilities.Count(actionData.VariableCountData, abilityEventData);
            }

            else if (actionData.VariableCount != VariableCountType.None)
            {
                // For CreatureDamageTaken, a fresh clamp caps the count at the event's
                // MaxToughness and ignores actionData.ClampVariableData; other clamp fields keep
                // their defaults.
                if (actionData.VariableCount == VariableCountType.CreatureDamageTaken)
                {
                    ClampVariableData clampVariableData = new ClampVariableData();
                    clampVariableData.EnableMaxValue = true;
                    clampVariableData.MaxValue = abilityEventData.MaxToughness;

                    damage = VariableCountUtilities.Count(actionData.VariableCount, abilityEventData.SourceController, abilityEventData.SourceCard, actionData.VariableCountMultiplier, actionData.MultiplierType,
                                                          clampVariableData, abilityEventData.MatchResult, abilityEventData.ValidMatches);
                }
                else
                {
                    damage = VariableCountUtilities.Count(actionData.VariableCount, abilityEventData.SourceController, abilityEventData.SourceCard, actionData.VariableCountMultiplier, actionData.MultiplierType,
                                                          actionData.ClampVariableData, abilityEventData.MatchResult, abilityEventData.ValidMatches);
                }
            }
            else
            {
                damage = actionData.Count;
            }

            // A zero amount skips every player: no trail, no damage, no follow-up and no log
            // entry.
            if (damage != 0)
            {
                for (int i = 0; i < targetGroup.Players.Count; i++)
                {
                    // The trail animation is awaited in full before any damage is applied, so
                    // visuals and damage stay in step for each player.
                    yield return CoroutineHelper.Instance.StartCoroutine(VFXFactory.CreateDirectDamageTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetPlaneswalkerPosition(targetGroup.Players[i]), GetTrailDirection(abilityEventData)));
                    // Taken from a pool and released further down, once the damage, the follow-ups
                    // and the log no longer need it.
                    DamageInstance pDamage = DamageInstance.CreateFromPool(damage);
                    // ExecuteOnTakeDamage is passed here as given. The creature and context-card
                    // calls instead pass its negation in their own parameter position.
                    var task = CoreTask.Wrap(targetGroup.Players[i].DoTakeDamage(pDamage, actionData.ExecuteOnTakeDamage, false));
                    if (task.Prime())
                    {
                        yield return CoroutineHelper.Instance.StartCoroutine(task);
                    }
                    // Follow-ups and the log entry happen only if the player actually took damage.
                    // The log uses FinalAmount after modification, while the follow-up gets a
                    // DamageResult built from the unmodified damage.
                    if (pDamage.DidTakeDamage)
                    {
                        task = CoreTask.Wrap((TriggerOnDealAbilityDamage(abilityEventData.SourceController, abilityEventData.SourceCard, targetGroup.Players[i], null, new DamageResult(damage))));
                        if (task.Prime())
                        {
                            yield return CoroutineHelper.Instance.StartCoroutine(task);
                        }

                        // The damage is credited to the source card when there is one; otherwise
                        // it is credited to the source controller's player.
                        if (abilityEventData.SourceCard != null)
                        {
                            CombatLog.Instance.LogDealAbilityDamage(abilityEventData.SourceCard, targetGroup.Players[i].Player, pDamage.FinalAmount);
                        }
                        else
                        {
                            CombatLog.Instance.LogDealAbilityDamage(abilityEventData.SourceController.Player, targetGroup.Players[i].Player, pDamage.FinalAmount);
                        }
                    }
                    // The instance goes back to the pool here; the local is cleared so it is not
                    // touched after release.
                    pDamage.Release();
                    pDamage = null;
                }
            }

            if (targetGroup.Creatures.Count > 0)
            {
                for (int i = 0; i < targetGroup.Creatures.Count; i++)
                {
                    // The amount is recounted for each creature, with that creature's card passed
                    // in, so each target can take a different amount.
                    if (actionData.VariableCountData != null && actionData.VariableCountData.VariableCountType != VariableCountType.None)
                    {
                        damage = VariableCountUtilities.Count(actionData.VariableCountData, abilityEventData, targetGroup.Creatures[i].Card);
                    }
                    else if (abilityEventData.SourceCard != null && targetGroup.Creatures[i] != null && !abilityEventData.SourceCard.IsCreature && actionData.VariableCount != VariableCountType.None)
                    {
                        damage = VariableCountUtilities.Count(actionData.VariableCount, abilityEventData.SourceController, targetGroup.Creatures[i].Card, actionData.VariableCountMultiplier, actionData.MultiplierType,
                                                              actionData.ClampVariableData, abilityEventData.MatchResult, abilityEventData.ValidMatches, abilityEventData.SourceCard);
                    }
                    // A creature whose amount is zero gets no trail, no damage and no follow-up. A
                    // zero here also stays in damage for the fallback check after the loop.
                    if (damage == 0)
                    {
                        continue;
                    }

                    yield return CoroutineHelper.Instance.StartCoroutine(VFXFactory.CreateDirectDamageTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetCardPosition(targetGroup.Creatures[i].Card), GetTrailDirection(abilityEventData)));
                    Creature creature = targetGroup.Creatures[i];
                    // A null or already destroyed creature still gets the trail, but it takes no
                    // damage and gets no log entry.
                    if (creature != null && !creature.IsDestroyed)
                    {
                        if (abilityEventData.SourceCard != null)
                        {
                            // Creature log entries record the amount before damage is applied, not
                            // a final amount as in the player path.
                            CombatLog.Instance.LogDealAbilityDamage(abilityEventData.SourceCard, creature.Card, damage);
                        }
                        else
                        {
                            CombatLog.Instance.LogDealAbilityDamage(abilityEventData.SourceController.Player, creature.Card, damage);
                        }

                        DamageInstance instance = DamageInstance.CreateFromPool(damage);

                        // The source controller and card are passed so the creature knows what
                        // damaged it.
                        var task = CoreTask.Wrap(creature.DoTakeDamage(instance, abilityEventData.SourceController, abilityEventData.SourceCard, false, !actionData.ExecuteOnTakeDamage, false));
                        if (task.Prime())
                        {
                            yield return CoroutineHelper.Instance.StartCoroutine(task);
                        }

                        instance.Release();
                        instance = null;
                    }
                    // This follow-up runs for every creature that got this far, even one that was
                    // skipped as destroyed. The context is the creature's controller and card.
                    var task2 = CoreTask.Wrap(TriggerOnDealAbilityDamage(abilityEventData.SourceController, abilityEventData.SourceCard, targetGroup.Creatures[i].Card.Controller, targetGroup.Creatures[i].Card,
                                                                         new DamageResult(damage)));
                    if (task2.Prime())
                    {
                        yield return CoroutineHelper.Instance.StartCoroutine(task2);
                    }
                }

                // Outside the combat phase, destroyed creatures are discarded once, after all
                // creature targets are done. During combat this step is skipped here.
                if (GameController.Instance.GetCurrentPlayerController().Player.Phase != Phase.Combat)
                {
                    CoreTask destroyTask = CoreTask.Wrap(GameController.DoDiscardDestoyedCreatures());
                    if (destroyTask.Prime())
                    {
                        yield return CoroutineHelper.Instance.StartCoroutine(destroyTask);
                    }
                }
            }

            // Move context destruction to a last resort effect in case nothing else targets.
            if (damage != 0 && targetGroup.Players.Count == 0 && targetGroup.Creatures.Count == 0)
            {
                // The fallback applies only when both target lists are empty and damage is
                // non-zero. In that case damage still holds the amount from the top of the method.
                if (actionData.TargetType == TargetType.ContextController || actionData.TargetType == TargetType.ContextCard)
                {
                    // The controller takes the damage only when there is no context card; when a
                    // context card exists, the card branch below is used instead.
                    if (abilityEventData.ContextController != null && abilityEventData.ContextCard == null)
                    {
                        yield return CoroutineHelper.Instance.StartCoroutine(VFXFactory.CreateDirectDamageTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetPlaneswalkerPosition(abilityEventData.ContextController),
                                                                                                                GetTrailDirection(abilityEventData)));
                        if (abilityEventData.SourceCard != null)
                        {
                            CombatLog.Instance.LogDealAbilityDamage(abilityEventData.SourceCard, abilityEventData.ContextController.Player, damage);
                        }
                        else
                        {
                            CombatLog.Instance.LogDealAbilityDamage(abilityEventData.SourceController.Player, abilityEventData.ContextController.Player, damage);
                        }
                        // This branch logs before applying damage and uses the unmodified amount.
                        // It runs the follow-up only if DidTakeDamage is set.
                        DamageInstance instance = DamageInstance.CreateFromPool(damage);

                        var task = CoreTask.Wrap(abilityEventData.ContextController.DoTakeDamage(instance, actionData.ExecuteOnTakeDamage, false));
                        if (task.Prime())
                        {
                            yield return CoroutineHelper.Instance.StartCoroutine(task);
                        }
                        if (instance.DidTakeDamage)
                        {
                            task = CoreTask.Wrap((TriggerOnDealAbilityDamage(abilityEventData.SourceController, abilityEventData.SourceCard, abilityEventData.ContextController, null, new DamageResult(damage))));
                            if (task.Prime())
                            {
                                yield return CoroutineHelper.Instance.StartCoroutine(task);
                            }
                        }
                        instance.Release();
                        instance = null;
                    }
                    if (abilityEventData.ContextCard != null)
                    {
                        yield return CoroutineHelper.Instance.StartCoroutine(VFXFactory.CreateDirectDamageTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetCardPosition(abilityEventData.ContextCard),
                                                                                                                GetTrailDirection(abilityEventData)));
                        // A context card with no Creature component still gets a trail but takes
                        // no damage. This branch runs no on-deal-ability-damage follow-up.
                        Creature creature = abilityEventData.ContextCard.GetComponent<Creature>();
                        if (creature != null && !creature.IsDestroyed)
                        {
                            if (abilityEventData.SourceCard != null)
                            {
                                CombatLog.Instance.LogDealAbilityDamage(abilityEventData.SourceCard, creature.Card, damage);
                            }
                            else
                            {
                                CombatLog.Instance.LogDealAbilityDamage(abilityEventData.SourceController.Player, creature.Card, damage);
                            }

                            DamageInstance instance = DamageInstance.CreateFromPool(damage);
                            var task = CoreTask.Wrap(creature.DoTakeDamage(instance, abilityEventData.SourceController, abilityEventData.SourceCard, false, !actionData.ExecuteOnTakeDamage, false));
                            if (task.Prime())
                            {
                                yield return CoroutineHelper.Instance.StartCoroutine(task);
                            }

                            instance.Release();
                            instance = null;
                        }

                        // As with targeted creatures, destroyed creatures are discarded here only
                        // outside combat.
                        if (GameController.Instance.GetCurrentPlayerController().Player.Phase != Phase.Combat)
                        {
                            CoreTask destroyTask = CoreTask.Wrap(GameController.DoDiscardDestoyedCreatures());
                            if (destroyTask.Prime())
                            {
                                yield return CoroutineHelper.Instance.StartCoroutine(destroyTask);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an event whose trigger is the damaging controller and card and whose context is
        /// the target that was hit. Either the replacement actions run, or the normal trigger plus
        /// the additional actions run, never both.
        /// </summary>
        IEnumerator TriggerOnDealAbilityDamage(PlayerController triggerController, Card triggerCard, PlayerController contextController, Card contextCard, DamageResult damageResult)
        {
            var abilityEventData = new AbilityEventData();
            abilityEventData.TriggerController = triggerController;
            abilityEventData.TriggerCard = triggerCard;
            abilityEventData.ContextController = contextController;
            abilityEventData.ContextCard = contextCard;
            abilityEventData.DamageResult = damageResult;

            // An active replacement trigger on the source card takes the place of the
            // OnDealAbilityDamage abilities completely.
            if (null != triggerCard && triggerCard.GetActiveReplacementTrigger<WouldDealAbilityDamageReplacementTrigger>() != null)
            {
                WouldDealAbilityDamageReplacementTrigger replacement = triggerCard.GetActiveReplacementTrigger<WouldDealAbilityDamageReplacementTrigger>();

                // Source fields are set so the replacement actions resolve as coming from the
                // damaging card.
                abilityEventData.SourceCard = triggerCard;
                abilityEventData.SourceController = triggerController;

                foreach (ActionData instead in replacement.Instead)
                {
                    // Each replacement action is checked on its own against the same event data,
                    // and each one that passes runs with the trigger controller's selector.
                    if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
                    {
                        CoreTask task = CoreTask.Wrap(new ActionRunner(abilityEventData, instead).DoExecute(triggerController.Selector));
                        if (task.Prime())
                        {
                            yield return CoroutineHelper.Instance.StartCoroutine(task);
                        }
                    }
                }
            }
            else
            {
                // Raises every OnDealAbilityDamage triggered ability, using an event whose Source
                // fields are not set.
                CoreTask task = CoreTask.Wrap(GameController.DoTriggeredAbilities(abilityEventData, TriggerType.OnDealAbilityDamage, true));

                if (task.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                }

                // With no source card, for example damage credited to a player alone, there are no
                // additional actions to run.
                if (triggerCard != null)
                {
                    // Find all additional trigger cards
                    AdditionalDealAbilityDamageActionTrigger[] additionalTriggers = triggerCard.GetComponents<AdditionalDealAbilityDamageActionTrigger>();

                    for (int i = 0; i < additionalTriggers.Length; i++)
                    {
                        // A separate event object is built for each additional-trigger component,
                        // and its Source fields point at the damaging card and controller.
                        AbilityEventData additionalAbilityEventData = new AbilityEventData();
                        additionalAbilityEventData.TriggerController = triggerController;
                        additionalAbilityEventData.TriggerCard = triggerCard;
                        additionalAbilityEventData.ContextController = contextController;
                        additionalAbilityEventData.ContextCard = contextCard;

                        additionalAbilityEventData.SourceCard = triggerCard;
                        additionalAbilityEventData.SourceController = triggerController;
                        additionalAbilityEventData.DamageResult = damageResult;

                        foreach (ActionData instead in additionalTriggers[i].AdditionalActions)
                        {
                            // Each additional action whose conditions pass runs in list order and
                            // is awaited before the next.
                            if (ConditionRunner.Check(additionalAbilityEventData, instead.Conditions, instead.HasOptionalConditions))
                            {
                                task = CoreTask.Wrap(new ActionRunner(additionalAbilityEventData, instead).DoExecute(triggerController.Selector));
                                if (task.Prime())
                                {
                                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
