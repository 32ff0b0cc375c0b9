/*
 * Resolves the DoNothing action type by yielding once and returning, without touching the game
 * state, the target group or the ability data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Abilities;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.DoNothing)]
    public class DoNothingAction : ActionBase
    {
        #region implemented abstract members of AbilityActionGroup
        public override IEnumerator DoResolve (AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext actionContext)
        {
            yield return null;
        }
        #endregion
    }
}
