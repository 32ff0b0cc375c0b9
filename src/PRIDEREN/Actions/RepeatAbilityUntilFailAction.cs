/*
 * Re-runs the ability that owns this action, for as long as its conditions hold or until a repeat
 * budget runs out. The ability is found among the source card's abilities, or among the
 * planeswalker abilities of the controller when there is no source card. The budget is stored in
 * the ability's MaxRepeatedExecutions and read again on each later resolution. It is set when
 * still empty and lowered before each nested run. Once it reaches zero, or the ability can't run,
 * it is cleared back to null so the next chain starts fresh.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.LoopPrevention;
using PRIDEREN.Model;
using Newtonsoft.Json;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.RepeatAbilityUntilFail)]
    public class RepeatAbilityUntilFailAction : ActionBase
    {
        public RepeatAbilityUntilFailAction()
        {
        }

        public override IEnumerator DoResolve(AbilityEventData pAbilityEventData, ActionData pActionData, TargetGroup pTargetGroup, ActionContext actionContext)
        {
            Ability pTargetAbility = null;


            var pPlayerController = pAbilityEventData.SourceController;

            // Without a source controller, the current player's controller supplies the selector
            // and the planeswalker abilities.
            if (pPlayerController == null)
            {
                pPlayerController = GameController.Instance.GetCurrentPlayerController();
            }

            Card pSourceCard = pAbilityEventData.SourceCard;
            if (pSourceCard != null)
            {
                var pAbilities = pSourceCard.GetComponents<Ability>();
                // Only an ability whose action list contains this exact ActionData is chosen; if
                // none matches, the action ends below.
                pTargetAbility = GetAbilityFromActionData(pAbilities, pActionData);
            }
            else
            {
                var pAbilities = pPlayerController.PlaneswalkerAbilityController.GetComponents<Ability>();
                pTargetAbility = GetAbilityFromActionData(pAbilities, pActionData);
            }

            if (pTargetAbility == null)
            {
                yield break;
            }

            // A null budget means this is the start of a chain, so it is worked out from the count
            // sources in order VariableCountData, VariableCount, Count.
            if (!pTargetAbility.MaxRepeatedExecutions.HasValue)
            {
                int iCount = 0;
                if (pActionData.VariableCountData != null && pActionData.VariableCountData.VariableCountType != VariableCountType.None)
                {
                    iCount = VariableCountUtilities.Count(pActionData.VariableCountData, pAbilityEventData);
                }
                else if (pActionData.VariableCount != VariableCountType.None)
                {
                    iCount = VariableCountUtilities.Count(pActionData.VariableCount, pAbilityEventData.SourceController, pAbilityEventData.SourceCard, pActionData.VariableCountMultiplier, pActionData.MultiplierType, pActionData.ClampVariableData, pAbilityEventData.MatchResult, pAbilityEventData.ValidMatches);
                }
                else
                {
                    iCount = pActionData.Count;
                }

                // A count of zero or less leaves the budget null; the ability then repeats until
                // its conditions fail or it can't be primed, since the decrement below is skipped.
                if (iCount > 0)
                {
                    pTargetAbility.MaxRepeatedExecutions = iCount;
                }
            }
            else
            {
                // A budget already at zero or below means the chain is spent; it is reset to null
                // and nothing more runs.
                if (pTargetAbility.MaxRepeatedExecutions.HasValue && pTargetAbility.MaxRepeatedExecutions.Value <= 0)
                {
                    pTargetAbility.MaxRepeatedExecutions = null;
                    yield break;
                }
            }

            bool bHasExecutedAbility = false;
            // The ability's own conditions decide each repetition, which is what stops an
            // unbounded chain.
            if (ConditionRunner.Check(pAbilityEventData, pTargetAbility.Data.Conditions, pTargetAbility.Data.HasOptionalConditions, true))
            {
                LoopPreventionSystem loopPreventionSystem = GameController.LoopPreventionSystem;
                AbilityRunner abilityRunner = new AbilityRunner(pAbilityEventData, null, pTargetAbility.Data.TriggerTiming, pTargetAbility.Data.SourceType);
                CoreTask pRepeatTask = CoreTask.Wrap(abilityRunner.DoExecute(loopPreventionSystem, pPlayerController.Selector, new List<Ability>() { pTargetAbility}, LocationType.None));
                if (pRepeatTask != null && pRepeatTask.IsValid())
                {
                    if(pRepeatTask.Prime())
                    {
                        // The budget drops before the nested run starts. Example with a count of
                        // 3: 3 becomes 2, then 1, then 0, and at 0 the check above clears it, so
                        // the ability runs three times if each nested run reaches this action
                        // again.
                        if (pTargetAbility.MaxRepeatedExecutions != null)
                        {
                            pTargetAbility.MaxRepeatedExecutions = pTargetAbility.MaxRepeatedExecutions - 1;
                        }
                        yield return CoroutineHelper.Instance.StartCoroutine(pRepeatTask);
                        bHasExecutedAbility = true;
                    }
                }
            }
            // When conditions fail or the task can't be started, the budget is cleared so a later,
            // separate resolution computes a new one.
            if (!bHasExecutedAbility)
            {
                pTargetAbility.MaxRepeatedExecutions = null;
            }

        }
        /// <summary>
        /// Returns the first ability whose Data.Actions includes the given ActionData, or null;
        /// abilities with a null action list are skipped.
        /// </summary>
        public Ability GetAbilityFromActionData(Ability[] lAbilities, ActionData pActionData)
        {
            foreach (Ability pCandidateAbility in lAbilities)
            {
                if (pCandidateAbility.Data.Actions != null && pCandidateAbility.Data.Actions.Contains(pActionData))
                {
                    return pCandidateAbility;
                }
            }
            return null;
        }
    }
}
