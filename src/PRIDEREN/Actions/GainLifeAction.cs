/*
 * Resolves a gain-life action. For each target player it plays a trail and runs the player's life
 * gain with one shared amount. For each target creature it recomputes the amount against that
 * creature's card and heals it by that amount.
 */
using System.Collections;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.GainLife)]
    public class GainLifeAction : ActionBase
    {
        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            // VariableCountData takes precedence over the older VariableCount field. With neither
            // set, the flat Count is used; for example, Count 3 gains 3.
            int count = actionData.Count;
            if (actionData.VariableCountData != null && actionData.VariableCountData.VariableCountType != PRIDEREN.Data.VariableCountType.None)
            {
                count = VariableCountUtilities.Count(actionData.VariableCountData, abilityEventData);
            }
            else if (actionData.VariableCount != PRIDEREN.Data.VariableCountType.None)
            {
                count = VariableCountUtilities.Count(actionData.VariableCount, abilityEventData.TriggerController, abilityEventData.SourceCard, actionData.VariableCountMultiplier, actionData.MultiplierType, actionData.ClampVariableData, abilityEventData.MatchResult, abilityEventData.ValidMatches);
            }

            // Players are handled before creatures, so the per-creature recount below never
            // changes what players gain.
            for (int i = 0; i < targetGroup.Players.Count; i++)
            {
                // The trail returned by VFXFactory is yielded before the player's life gain
                // starts.
                yield return VFXFactory.CreateGainLifeTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetPlaneswalkerPosition(targetGroup.Players[i]));
                CoreTask task = CoreTask.Wrap(targetGroup.Players[i].DoGainLife(count, actionData));
                if (task.Prime())
                {
                    yield return CoroutineHelper.Instance.StartCoroutine(task);
                }
            }

            for (int i = 0; i < targetGroup.Creatures.Count; i++)
            {
                // The count is recomputed with this creature's card as context. With neither
                // variable type set, it keeps the flat Count from above.
                if (actionData.VariableCountData != null && actionData.VariableCountData.VariableCountType != PRIDEREN.Data.VariableCountType.None)
                {
                    count = VariableCountUtilities.Count(actionData.VariableCountData, abilityEventData, targetGroup.Creatures[i].Card);
                }
                else if (actionData.VariableCount != PRIDEREN.Data.VariableCountType.None)
                {
                    count = VariableCountUtilities.Count(actionData.VariableCount, abilityEventData.TriggerController, targetGroup.Creatures[i].Card, actionData.VariableCountMultiplier, actionData.MultiplierType, actionData.ClampVariableData, abilityEventData.MatchResult, abilityEventData.ValidMatches);
                }

                PRIDEREN.Model.Creature creature = targetGroup.Creatures[i];
                yield return VFXFactory.CreateGainLifeTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetCardPosition(creature.Card));
                // Healing is applied directly rather than through a yielded task, so the loop
                // moves on right after the trail.
                creature.Heal(count);
            }
        }
    }
}
