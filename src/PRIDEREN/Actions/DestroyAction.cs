/*
 * Destroys targets. Each targeted creature takes damage equal to its current toughness, then
 * destroyed creatures are discarded outside combat. Next, each targeted support that can be
 * destroyed is moved to its controller's graveyard. Finally, if anything was processed, the source
 * controller's creatures are reordered. The bDestroyed flag carries the result across these steps.
 */
using System.Collections;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.Destroy)]
    public class DestroyAction : ActionBase
    {
        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            bool bDestroyed = false;

            for (int i = 0; i < targetGroup.Creatures.Count; i++)
            {
                Creature pCreature = targetGroup.Creatures[i];

                // The trail enumerator is yielded directly rather than started through
                // CoroutineHelper.
                yield return VFXFactory.CreateDestroyTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetCardPosition(pCreature.Card), -1);
                pCreature.Stats.OnDestroyed();
                // The damage equals the creature's current toughness; for example, toughness 4
                // gives a 4-damage instance.
                DamageInstance damageInstance = DamageInstance.CreateFromPool(pCreature.CurrentToughness);
                // EffectIsStackable is read as the forced-destroy flag and passed into
                // DoTakeDamage.
                bool bForcedDestroy = actionData.EffectIsStackable;
                var task = CoreTask.Wrap(pCreature.DoTakeDamage(damageInstance, abilityEventData.SourceController, abilityEventData.SourceCard, bForcedDestroy, true, false));

                if (task.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                }

                damageInstance.Release();
                damageInstance = null;

                // When the destroy is not forced and the creature prevents damage, OnPreventDamage
                // abilities are raised. The creature is both trigger and source, with the
                // toughness read after the damage attempt.
                if (!bForcedDestroy && pCreature.IsPreventDamageActive)
                {
                    AbilityEventData abilityPreventEventData = new AbilityEventData();
                    abilityPreventEventData.TriggerController = pCreature.Card.Controller;
                    abilityPreventEventData.TriggerCard = pCreature.Card;
                    abilityPreventEventData.DamageResult = new DamageResult(pCreature.CurrentToughness);
                    abilityPreventEventData.SourceCard = pCreature.Card;
                    abilityPreventEventData.SourceController = pCreature.Card.Controller;

                    task = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityPreventEventData, TriggerType.OnPreventDamage, true));
                    if (task.Prime())
                    {
                        yield return CoroutineHelper.Instance.StartCoroutine(task);
                    }
                }

                // Set for every creature processed, whether or not the damage was prevented.
                bDestroyed = true;
            }

            // Runs whenever the phase is not Combat, even if there were no creature targets.
            if (GameController.Instance.GetCurrentPlayerController().Player.Phase != Phase.Combat)
            {
                CoreTask task = CoreTask.Wrap(GameController.DoDiscardDestoyedCreatures());
                if (task.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                }
            }

            for (int i = 0; i < targetGroup.Supports.Count; i++)
            {
                Card tCard = targetGroup.Supports[i].Card;

                // Supports that can't be destroyed are skipped without a trail or a log entry.
                if (tCard.HasCantBeDestroyed)
                {
                    continue;
                }

                yield return VFXFactory.CreateDestroyTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetCardPosition(tCard), -1);

                // The log entry is written only when a source controller exists.
                if (abilityEventData.SourceController != null)
                {
                    CombatLog.Instance.LogSupportDestroyed(tCard.Controller.Player, tCard.GetComponent<Support>(), abilityEventData.SourceController.Player, abilityEventData.SourceCard);
                }

                bDestroyed = true;

                // The support goes to its controller's graveyard, at StackPosition.Last.
                CoreTask task = CoreTask.Wrap(tCard.Controller.CardController.DoMoveCardToGraveyard(tCard, StackPosition.Last, true, true));
                if (task.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                }
            }

            // The source controller's battlefield is reordered, even when the destroyed cards
            // belonged to another player.
            if (bDestroyed && abilityEventData.SourceController != null)
            {
                CoreTask task = CoreTask.Wrap(abilityEventData.SourceController.BattlefieldController.DoReorderCreatures());
                if (task.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                }
            }
        }
    }
}
