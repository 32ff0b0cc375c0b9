/*
 * Makes the creature behind the source card renowned once: it gets a permanent Renowned effect and
 * a number of counters, and a renown visual effect starts for its card. The counter amount is
 * resolved from the action's variable-count data when present, and falls back to the plain Count
 * otherwise.
 */
using System.Collections;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.Renown)]
    public class RenownAction : ActionBase
    {
        public RenownAction()
        {

        }

        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            var pCreature = abilityEventData.SourceCard.GetComponent<Creature>();
            // A source card that isn't a creature, or one already renowned, ends the action with
            // no effect, counters or visuals.
            if (null == pCreature || pCreature.IsRenowned)
            {
                yield break;
            }

            var effectController = pCreature.GetComponent<EffectController>();
            var pRenownEffect = effectController.GetOrAddEffect<Renowned>(abilityEventData.SourceController, pCreature.Card, actionData, DurationType.Permanent, 0);


            // The count comes from VariableCountData first, then VariableCount, then Count; the
            // variable form here is given SourceController.
            int iCount = 0;
            if (actionData.VariableCountData != null && actionData.VariableCountData.VariableCountType != VariableCountType.None)
            {
                iCount = VariableCountUtilities.Count(actionData.VariableCountData, abilityEventData);
            }
            else if (actionData.VariableCount != VariableCountType.None)
            {
                iCount = VariableCountUtilities.Count(actionData.VariableCount, abilityEventData.SourceController, abilityEventData.SourceCard, actionData.VariableCountMultiplier, actionData.MultiplierType, actionData.ClampVariableData, abilityEventData.MatchResult, abilityEventData.ValidMatches);
            }
            else
            {
                iCount = actionData.Count;
            }
            var stats = pCreature.GetComponent<Stats>();
            // AddCounters is called even when the resolved count is 0.
            stats.AddCounters(iCount, 1, 1);


            VFXFactory pVFXFactory = VFXFactory.Instance;
            // The visual effect runs on VFXFactory's own coroutine without being yielded, so
            // resolution ends without waiting for it.
            pVFXFactory.StartCoroutine(pVFXFactory.CreateRenownAction(pCreature.Card));
            yield break;
        }
    }
}
