/*
 * Gives each target player actionData.Count extra swaps, but only while that player is in the
 * Match or Main phase; players in other phases get nothing. DoGainSwaps is told whether the player
 * is in the Match phase, and each player's task is awaited before the next.
 */
using System.Collections;
using Lorrorio.Core;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Effects;
using PRIDEREN.Utilities;

namespace PRIDEREN.Actions
{
	[ActionResolver(Data.ActionType.GainSwap)]
	public class GainSwapAction : ActionBase
	{
		#region implemented abstract members of ActionBase

		public override IEnumerator DoResolve (AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
		{
			for (int i = 0; i < targetGroup.Players.Count; ++i)
			{
				if(targetGroup.Players[i].Player.Phase == Phase.Match || targetGroup.Players[i].Player.Phase == Phase.Main)
				{
					bool bOnMatchPhase = targetGroup.Players[i].Player.Phase == Phase.Match;
					var task = CoreTask.Wrap(targetGroup.Players[i].DoGainSwaps(actionData.Count, bOnMatchPhase));
					if (task.Prime())
					{
						yield return CoroutineHelper.Instance.StartCoroutine(task);
					}
				}				
			}
		}
		#endregion
	}
}
