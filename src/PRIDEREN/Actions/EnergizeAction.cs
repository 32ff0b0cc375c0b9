/*
 * Adds energized entries on the board for the source player, or removes them, through
 * GameController.BoardController. In either case it then awaits DoProcessBoardImmediate for the
 * source controller before the action ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Utilities;
using PRIDEREN.Actions;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.Energize)]
    public class EnergizeAction : ActionBase
    {
        #region implemented abstract members of AbilityActionGroup

        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
            int count;
			// The count comes from VariableCountData, then VariableCount, otherwise Count as it
			// is. The VariableCount path passes ContextCard in the position other actions use for
			// SourceCard, and adds SourceCard as an extra argument.
			if (actionData.VariableCountData != null && actionData.VariableCountData.VariableCountType != VariableCountType.None)
            {
				count = VariableCountUtilities.Count(actionData.VariableCountData, abilityEventData, null, null);
            }
            else if (actionData.VariableCount != VariableCountType.None)
            {
				count = VariableCountUtilities.Count(actionData.VariableCount, abilityEventData.SourceController, abilityEventData.ContextCard, actionData.VariableCountMultiplier, actionData.MultiplierType, actionData.ClampVariableData, abilityEventData.MatchResult, abilityEventData.ValidMatches, abilityEventData.SourceCard);
            }
			else
				count = actionData.Count;
            // ReverseEffect despawns count energized entries without naming a player. The normal
            // path spawns count entries for the source player.
            if (actionData.ReverseEffect)
			{
				CoreTask task = CoreTask.Wrap(GameController.BoardController.DoDespawnEnergized (count));
				if (task.Prime())
				{
					yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
				}
			}
			else
			{
				CoreTask task = CoreTask.Wrap(GameController.BoardController.DoSpawnEnergized(abilityEventData.SourceController.Player, count));
				if (task.Prime())
				{
					yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
				}
			}
			CoreTask task2 = CoreTask.Wrap(GameController.DoProcessBoardImmediate(abilityEventData.SourceController, false));
			if (task2.Prime())
			{
				yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task2);
			}
            yield break;
        }
        #endregion
    }
}
