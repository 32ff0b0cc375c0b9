/*
 * Resolves a stat-changing action by gathering target creatures, working out a power and toughness
 * change for each, and applying it through a StatsModifier effect on that creature. DoResolve
 * merges the target group's creatures and cards and redirects each one to the creature that should
 * take the change. It then computes the values from fixed action data or VariableCountUtilities
 * and runs DoModifyStats for each target in turn, waiting for it to finish. DoModifyStats finds or
 * creates the modifier, updates its Power and Toughness, and keeps the creature's temporary
 * modifier shields in step with the toughness change. It also plays effects, starts
 * OnCreatureIsBuffed triggers on any rise, refreshes the view and logs a death.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PRIDEREN.Model;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.View;
using PRIDEREN.Effects;
using Lorrorio.Core;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.ModifyStats)]
    public class ModifyStatsAction : ActionBase
    {
        /// <summary>
        /// Targets are handled one at a time, and each DoModifyStats run is waited on before the
        /// next target starts. The discard of destroyed creatures runs once, after every target is
        /// done.
        /// </summary>
        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            // Creatures named directly come first. Cards are added after them only if they carry a
            // Creature component, and a card whose Creature is already in the list is not added
            // again.
            List<Creature> targetCreatures = new List<Creature>();
            targetCreatures.AddRange(targetGroup.Creatures);
            for (int iIndex = 0; iIndex < targetGroup.Cards.Count; ++iIndex)
            {
                Creature creature = targetGroup.Cards[iIndex].GetComponent<Creature>();
                if (creature != null && targetCreatures.Contains(creature) == false)
                {
                    targetCreatures.Add(creature);
                }
            }
            for (int iIndex = 0; iIndex < targetCreatures.Count; ++iIndex)
            {
                Creature creature = targetCreatures[iIndex];
                // A ForcedAction still modifies creatures already marked destroyed, while a normal
                // action skips them. The location is read before any redirection below, so later
                // checks see where the targeted creature itself is.
                if (creature != null && (actionData.ForcedAction || creature.IsDestroyed == false))
                {
                    LocationType eLocaion = creature.Card.Location;
                    if (eLocaion == LocationType.Sideboard)
                    {
                        // A sideboard creature with an EvergreenTransform whose SourceCard is set
                        // hands the change to the Creature on that source card. If the transform
                        // or its source is missing, the sideboard creature is used as is.
                        EvergreenTransform etEFfect = creature.GetComponent<EvergreenTransform>();
                        if (etEFfect != null && etEFfect.SourceCard != null)
                        {
                            creature = etEFfect.SourceCard.GetComponent<Creature>();
                        }
                    }

                    // Fixed values are the defaults. Each stat is replaced by a counted value when
                    // variable data is set, and the newer VariablePowerData object wins over the
                    // older VariablePower enum with its separate multiplier and clamp fields.
                    // Counts are taken relative to the possibly redirected creature's card and its
                    // controller.
                    int power = actionData.Power;
                    int toughness = actionData.Toughness;
                    if (actionData.VariablePowerData != null && actionData.VariablePowerData.VariableCountType != VariableCountType.None)
                    {
                        power = VariableCountUtilities.Count(actionData.VariablePowerData, abilityEventData, creature.Card, creature.Card.Controller);
                    }
                    else if (actionData.VariablePower != VariableCountType.None)
                    {
                        power = VariableCountUtilities.Count(actionData.VariablePower,
                            creature.Card.Controller,
                            creature.Card,
                            actionData.VariablePowerMultiplier, actionData.VariablePowerMultiplierType, actionData.ClampPowerData,
                            abilityEventData.MatchResult, abilityEventData.ValidMatches, abilityEventData.SourceCard);
                    }

                    // Toughness follows the same order of precedence as power, each stat being
                    // chosen independently. So a fixed power can pair with a counted toughness.
                    if (actionData.VariableToughnessData != null && actionData.VariableToughnessData.VariableCountType != VariableCountType.None)
                    {
                        toughness = VariableCountUtilities.Count(actionData.VariableToughnessData, abilityEventData, creature.Card, creature.Card.Controller);
                    }
                    else if (actionData.VariableToughness != VariableCountType.None)
                    {
                        toughness = VariableCountUtilities.Count(actionData.VariableToughness, creature.Card.Controller, creature.Card,
                            actionData.VariableToughnessMultiplier, actionData.VariableToughnessMultiplierType, actionData.ClampToughnessData,
                            abilityEventData.MatchResult, abilityEventData.ValidMatches, abilityEventData.SourceCard);
                    }

                    Creature pActualCreature = null;

                    // For a creature in hand the battlefield lookup is skipped, so the creature
                    // found above is modified directly.
                    if ((eLocaion) == LocationType.Hand)
                    {
                        // Special treatment when fetching enlisting spells in hand
                    }
                    else
                    {
                        // Elsewhere the controller's battlefield is searched by StaticID, so the
                        // change lands on the battlefield instance that shares this card's
                        // StaticID. When none is found, the creature found above is kept.
                        pActualCreature = creature.Card.Controller.BattlefieldController.GetCreatureByStaticID(creature.Card.StaticID);
                    }

                    if (pActualCreature == null)
                    {
                        pActualCreature = creature;
                    }

                    // The stat change is started and waited on only when Prime returns true.
                    // ExtraBoolValue is passed as resetStats, so that flag turns the action into a
                    // reset of modifier stats.
                    CoreTask task = CoreTask.Wrap(DoModifyStats(pActualCreature, power, toughness, abilityEventData, actionData, false, actionData.ExtraBoolValue));
                    if (task.Prime())
                    {
                        yield return CoroutineHelper.Instance.StartCoroutine(task);
                    }
                }
            }

            // Creatures left destroyed by the changes are discarded right after resolution, except
            // while the current player is in the Combat phase.
            if (GameController.Instance.GetCurrentPlayerController().Player.Phase != Phase.Combat)
            {
                CoreTask destroyTask = CoreTask.Wrap(GameController.DoDiscardDestoyedCreatures());
                if (destroyTask.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(destroyTask);
                }
            }
        }

        /// <summary>
        /// The modifier comes from the creature's EffectController, keyed by source controller,
        /// source card, action data, duration and static flag. NewlyCreated tells the static branch
        /// whether this is the first application or an update. When resetStats is true, every
        /// modifier step, effect and trigger is skipped; only the reset, view refresh and death log
        /// run.
        /// </summary>
        public static IEnumerator DoModifyStats(Creature creature, int power, int toughness, AbilityEventData abilityEventData, ActionData actionData, bool bIgnoreAnimation = false, bool resetStats = false)
        {
            StatsModifier modifier = creature.GetComponent<EffectController>().GetOrAddEffect<StatsModifier>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);

            VFXFactory pVFXFactory = VFXFactory.Instance;

            if (resetStats == false)
            {
                // These snapshots let the trigger check compare the final values against where the
                // modifier started, whichever branch changed it.
                int beforeModifierPower = modifier.Power;
                int beforeModifierToughness = modifier.Toughness;

                //This is a static booster.
                if (abilityEventData.StaticTriggger)
                {
                    // A change counts as a debuff only when both stats go down. For example, +2/-1
                    // or -1/0 is shown with the non-debuff effect.
                    bool isDebuff = power < 0 && toughness < 0;
                    bool targetInBattlefield = creature.Card.Location == LocationType.Battlefield;
                    // On first creation of a static modifier, the whole resulting toughness is
                    // pushed into the shield for its duration. Later updates only push the
                    // difference.
                    if (modifier.NewlyCreated)
                    {
                        if (actionData.EffectIsStackable)
                        {
                            modifier.Power += power;
                            modifier.Toughness += toughness;
                        }
                        else
                        {
                            modifier.Power = power;
                            modifier.Toughness = toughness;
                        }

                        // Positive toughness adds shield and negative toughness subtracts its
                        // absolute value. A toughness of exactly 0 leaves the shields untouched,
                        // and a duration outside these three cases also changes no shield.
                        if (modifier.Toughness > 0)
                        {
                            switch (modifier.DurationType)
                            {
                                case DurationType.UntilEndOfTurn:
                                    {
                                        creature.Stats.AddTemporaryModifierShield(ShieldType.UntilEndOfTurn, modifier.Toughness);
                                    }
                                    break;

                                case DurationType.UntilBeginningOfTurn:
                                    {
                                        creature.Stats.AddTemporaryModifierShield(ShieldType.UntilBeginningOfNextTurn, modifier.Toughness);
                                    }
                                    break;

                                case DurationType.Permanent:
                                    {
                                        creature.Stats.AddTemporaryModifierShield(ShieldType.StaticPermanent, modifier.Toughness);
                                        // Only a permanent static modifier that raises toughness
                                        // is flagged IsStaticPermanent here.
                                        modifier.IsStaticPermanent = true;
                                    }
                                    break;
                            }
                        }
                        else if (modifier.Toughness < 0)
                        {
                            // Example: a modifier toughness of -3 with UntilEndOfTurn subtracts 3
                            // from that shield. The permanent case passes an extra true to the
                            // subtraction that the other two cases do not.
                            int iAbsToughness = Mathf.Abs(modifier.Toughness);
                            switch (modifier.DurationType)
                            {
                                case DurationType.UntilEndOfTurn:
                                    {
                                        creature.Stats.SubtractTemporaryModifierShield(ShieldType.UntilEndOfTurn, iAbsToughness);
                                    }
                                    break;

                                case DurationType.UntilBeginningOfTurn:
                                    {
                                        creature.Stats.SubtractTemporaryModifierShield(ShieldType.UntilBeginningOfNextTurn, iAbsToughness);
                                    }
                                    break;

                                case DurationType.Permanent:
                                    {
                                        creature.Stats.SubtractTemporaryModifierShield(ShieldType.StaticPermanent, iAbsToughness, true);
                                    }
                                    break;
                            }
                        }

                        // Instant actions first flash their source: a support card's gem view if
                        // one is found, or the activated-ability effect on a creature source.
                        // Nothing plays for a missing source card.
                        if (actionData.Instant)
                        {
                            if (abilityEventData.SourceCard != null)
                            {
                                if (abilityEventData.SourceCard.IsSupport)
                                {
                                    GemView gemView = abilityEventData.SourceController.BoardController.GetSupportGemView(abilityEventData.SourceCard);
                                    if (gemView != null)
                                    {
                                        pVFXFactory.CreateGemConvertAction(gemView.transform);
                                    }
                                }
                                else if (abilityEventData.SourceCard.IsCreature == true)
                                {
                                    pVFXFactory.CreateActivatedAbility(abilityEventData.SourceCard);
                                }
                            }

                            // In the static branch the modifier values are already written before
                            // this animation is awaited.
                            if (!bIgnoreAnimation)
                            {
                                yield return VFXFactory.Instance.StartCoroutine(pVFXFactory.CreateModifyStatInstant(GetTrailOrigin(abilityEventData), VFXFactory.GetCardPosition(creature.Card), targetInBattlefield, isDebuff));
                            }
                        }
                        else
                        {
                            if (!bIgnoreAnimation)
                            {
                                yield return VFXFactory.Instance.StartCoroutine(pVFXFactory.CreateModifyStatTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetCardPosition(creature.Card), targetInBattlefield, isDebuff));
                            }
                        }
                    }
                    else
                    {
                        // An existing static modifier is overwritten with the fresh values, never
                        // stacked. When both values already match, nothing changes and no
                        // animation plays.
                        if (modifier.Power != power || modifier.Toughness != toughness)
                        {
                            // The difference must be taken before Toughness is overwritten.
                            // Example: a stored 2 and a new 5 add 3 to the shield, while a stored
                            // 2 and a new 1 subtract 1.
                            int iDifToughness = toughness - modifier.Toughness;
                            modifier.Power = power;
                            modifier.Toughness = toughness;

                            if (iDifToughness != 0)
                            {
                                switch (modifier.DurationType)
                                {
                                    case DurationType.UntilEndOfTurn:
                                        {
                                            if (iDifToughness > 0)
                                            {
                                                creature.Stats.AddTemporaryModifierShield(ShieldType.UntilEndOfTurn, iDifToughness);
                                            }
                                            else
                                            {
                                                int iAbsToughnessDif = Mathf.Abs(iDifToughness);
                                                creature.Stats.SubtractTemporaryModifierShield(ShieldType.UntilEndOfTurn, iAbsToughnessDif);
                                            }
                                        }
                                        break;

                                    case DurationType.UntilBeginningOfTurn:
                                        {
                                            if (iDifToughness > 0)
                                            {
                                                creature.Stats.AddTemporaryModifierShield(ShieldType.UntilBeginningOfNextTurn, iDifToughness);
                                            }
                                            else
                                            {
                                                int iAbsToughness = Mathf.Abs(iDifToughness);
                                                creature.Stats.SubtractTemporaryModifierShield(ShieldType.UntilBeginningOfNextTurn, iAbsToughness);
                                            }
                                        }
                                        break;

                                    case DurationType.Permanent:
                                        {
                                            if (iDifToughness > 0)
                                            {
                                                creature.Stats.AddTemporaryModifierShield(ShieldType.StaticPermanent, iDifToughness);
                                            }
                                            else
                                            {
                                                int iAbsToughness = Mathf.Abs(iDifToughness);
                                                // Unlike the first-creation path, this permanent
                                                // subtraction passes no third argument.
                                                creature.Stats.SubtractTemporaryModifierShield(ShieldType.StaticPermanent, iAbsToughness);
                                            }
                                        }
                                        break;
                                }
                            }

                            if (!bIgnoreAnimation)
                            {
                                yield return VFXFactory.Instance.StartCoroutine(pVFXFactory.CreateModifyStatTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetCardPosition(creature.Card), targetInBattlefield, isDebuff));
                            }
                        }
                    }

                    //Triggers
                    if (modifier.Power - beforeModifierPower > 0 || modifier.Toughness - beforeModifierToughness > 0)
                    {
                        // Any rise in power or toughness since the snapshot raises
                        // OnCreatureIsBuffed, with the target card's owner as trigger controller.
                        // The coroutine is started without being waited on, so this method carries
                        // on while the triggers run.
                        Card card = creature.Card;
                        AbilityEventData abilityEvent = new AbilityEventData();
                        abilityEvent.SourceController = abilityEventData.SourceController;
                        abilityEvent.SourceCard = abilityEventData.SourceCard;
                        abilityEvent.ContextCard = abilityEventData.SourceCard;
                        abilityEvent.TriggerController = card.Owner;
                        abilityEvent.TriggerCard = card;
                        CoroutineHelper.Instance.StartCoroutine(GameController.Instance.DoTriggeredAbilities(abilityEvent, TriggerType.OnCreatureIsBuffed, true));
                    }
                }
                else
                {
                    bool isDebuff = power < 0 && toughness < 0;
                    bool targetInBattlefield = creature.Card.Location == LocationType.Battlefield;
                    // In the non-static branch the effects are awaited before the modifier values
                    // change, the reverse of the static branch.
                    if (actionData.Instant)
                    {
                        if (abilityEventData.SourceCard != null)
                        {
                            if (abilityEventData.SourceCard.IsSupport)
                            {
                                GemView gemView = abilityEventData.SourceController.BoardController.GetSupportGemView(abilityEventData.SourceCard);
                                if (gemView != null)
                                {
                                    pVFXFactory.CreateGemConvertAction(gemView.transform);
                                }
                            }
                            else if (abilityEventData.SourceCard.IsCreature == true)
                            {
                                pVFXFactory.CreateActivatedAbility(abilityEventData.SourceCard);
                            }
                        }

                        if (!bIgnoreAnimation)
                        {
                            yield return VFXFactory.Instance.StartCoroutine(pVFXFactory.CreateModifyStatInstant(GetTrailOrigin(abilityEventData), VFXFactory.GetCardPosition(creature.Card), targetInBattlefield, isDebuff));
                        }
                    }
                    else
                    {
                        if (!bIgnoreAnimation)
                        {
                            Vector3 origin = GetTrailOrigin(abilityEventData);
                            Vector3 target = VFXFactory.GetCardPosition(creature.Card);
                            yield return VFXFactory.Instance.StartCoroutine(pVFXFactory.CreateModifyStatTrail(origin, target, targetInBattlefield, isDebuff));
                        }
                    }

                    // A stackable effect adds onto what a reused modifier already holds, while a
                    // non-stackable one replaces it. For example, a stored +1/+1 with a stackable
                    // +2/+0 becomes +3/+1.
                    if (actionData.EffectIsStackable)
                    {
                        modifier.Power += power;
                        modifier.Toughness += toughness;
                    }
                    else
                    {
                        modifier.Power = power;
                        modifier.Toughness = toughness;
                    }

                    // Here only a rise in positive toughness adds shield, and only for the two
                    // turn-limited durations.
                    int iAddedShieldToughness = modifier.Toughness - Mathf.Max(beforeModifierToughness, 0);
                    // A starting toughness below zero counts as zero. Examples: from -2 to 3 adds
                    // 3; from 1 to 4 adds 3; from 4 to 2 adds nothing, since shields are never
                    // subtracted in this branch.
                    if (iAddedShieldToughness > 0)
                    {
                        switch (modifier.DurationType)
                        {
                            case DurationType.UntilEndOfTurn:
                                {
                                    creature.Stats.AddTemporaryModifierShield(ShieldType.UntilEndOfTurn, iAddedShieldToughness);
                                }
                                break;

                            case DurationType.UntilBeginningOfTurn:
                                {
                                    creature.Stats.AddTemporaryModifierShield(ShieldType.UntilBeginningOfNextTurn, iAddedShieldToughness);
                                }
                                break;
                        }
                    }

                    // This check and the trigger it raises match the static branch, using the same
                    // snapshots taken before either branch ran.
                    if (modifier.Power - beforeModifierPower > 0 || modifier.Toughness - beforeModifierToughness > 0)
                    {
                        Card card = creature.Card;
                        AbilityEventData abilityEvent = new AbilityEventData();
                        abilityEvent.SourceController = abilityEventData.SourceController;
                        abilityEvent.SourceCard = abilityEventData.SourceCard;
                        abilityEvent.ContextCard = abilityEventData.SourceCard;
                        abilityEvent.TriggerController = card.Owner;
                        abilityEvent.TriggerCard = card;
                        CoroutineHelper.Instance.StartCoroutine(GameController.Instance.DoTriggeredAbilities(abilityEvent, TriggerType.OnCreatureIsBuffed, true));
                    }
                }
            }
            else
            {
                // A reset clears the creature's modifier stats through its Stats. The modifier
                // fetched above is left as it is.
                creature.Stats.ResetModifierStats();
            }

            // The view refreshes after every branch, including a reset, so the displayed stats
            // match the new values before the death check.
            creature.UpdateView(false);

            // A creature destroyed by the change is logged with its controller's player. The
            // source card's controller is credited when a source exists; otherwise the current
            // player is credited, with a null source card.
            if (creature.IsDestroyed == true)
            {
                Card sourceCard = abilityEventData.SourceCard;
                Player pSourcePlayer = GameController.Instance.GetCurrentPlayerController().Player;
                if (sourceCard == null)
                {
                    CombatLog.Instance.LogCreatureDied(creature.Card.Controller.Player, creature, pSourcePlayer, sourceCard);
                }
                else
                {
                    CombatLog.Instance.LogCreatureDied(creature.Card.Controller.Player, creature, sourceCard.Controller.Player, sourceCard);
                }
            }
        }
    }

}
