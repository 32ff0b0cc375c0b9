/*
 * Adds an AssignDamageFromToughness effect with the action's duration to each creature in the
 * target group, ignoring cards and supports.
 */
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.AssignDamageFromToughness)]
    public class AssignDamageFromToughnessAction : ActionBase
    {
        public AssignDamageFromToughnessAction()
        {
        }

        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
			for (int i = 0; i < targetGroup.Creatures.Count; i++)
			{
                Creature creature = targetGroup.Creatures[i];

                // Each creature needs an EffectController component.
                creature.GetComponent<Effects.EffectController>().GetOrAddEffect<Effects.AssignDamageFromToughness>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
            }

            // Yields one value before finishing, unlike AddSubtypeAction, which ends without
            // yielding.
            yield return 0;
        }
    }
}
