/*
 * Turns damage prevention on or off for every player and creature in the target group, with
 * players handled first. The action's Count chooses the mode: zero adds a PreventDamage effect
 * through each target's EffectController, and any other value removes the PreventDamage components
 * that target already has. Each removal runs as a coroutine on the shared CoroutineHelper host,
 * and resolution waits for it before moving on, so removals happen strictly one after another.
 */
namespace PRIDEREN.Actions
{
    using System.Collections;
    using Lorrorio.Core;
    using PRIDEREN.Abilities;
    using PRIDEREN.Data;
    using PRIDEREN.Effects;
    using PRIDEREN.Model;

    [ActionResolver(ActionType.PreventDamage)]
    public class PreventDamageAction : ActionBase
    {
        public PreventDamageAction()
        {

        }

        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            for (int i = 0; i < targetGroup.Players.Count; ++i)
            {

                var targetPlayer = targetGroup.Players[i];
                var effectController = targetPlayer.GetComponent<EffectController>();

                // Count is used only as a switch here, never as an amount: 0 adds the effect, and
                // any other value (for example 1 or -1) takes the removal branch.
                if (actionData.Count == 0)
                {
                    effectController.GetOrAddEffect<PreventDamage>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                }
                else
                {
                    if (targetGroup.Players[i].HasPreventDamage)
                    {
                        // The components are fetched once before the loop, so each PreventDamage
                        // present at this point gets a removal call.
                        var preventDamages = targetGroup.Players[i].GetComponents<PreventDamage>();
                        for (int j = 0; j < preventDamages.Length; ++j)
                        {
                            var task = CoreTask.Wrap(effectController.RemoveEffect(preventDamages[j]));
                            // The removal coroutine is started and waited on only when Prime()
                            // returns true; otherwise nothing is yielded for that effect.
                            if (task.Prime())
                            {
                                yield return CoroutineHelper.Instance.StartCoroutine(task);
                            }
                        }
                    }
                }
            }

            // Creatures follow the same add-or-remove rule, but only after every player has been
            // processed.
            for (int i = 0; i < targetGroup.Creatures.Count; ++i)
            {
                var targetCreature = targetGroup.Creatures[i];
                var effectController = targetCreature.GetComponent<EffectController>();

                if (actionData.Count == 0)
                {
                    effectController.GetOrAddEffect<PreventDamage>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
                }
                else
                {
                    // For creatures, the guard is IsPreventDamageActive rather than the
                    // HasPreventDamage property used for players.
                    if (targetCreature.IsPreventDamageActive)
                    {
                        var preventDamages = targetCreature.GetComponents<PreventDamage>();
                        for (int j = 0; j < preventDamages.Length; ++j)
                        {
                            var task = CoreTask.Wrap(effectController.RemoveEffect(preventDamages[j]));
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
