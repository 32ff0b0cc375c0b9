/*
 * For each targeted player, has its battlefield controller consume raid from the previous turn,
 * passing the action's Count as the amount.
 */
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Actions
{
	[ActionResolver (ActionType.ConsumeRaid)]
	public class ConsumeRaidAction : ActionBase
	{
		public ConsumeRaidAction () : base ()
		{

		}

		public override IEnumerator DoResolve (Abilities.AbilityEventData abilityEventData, ActionData actionData, Abilities.TargetGroup targetGroup, ActionContext context)
		{

            // The same Count applies to every targeted player.
            int raidValue = actionData.Count;

            for (int i = 0; i < targetGroup.Players.Count; i++)
                targetGroup.Players[i].BattlefieldController.ConsumeRaidPreviousTurn(raidValue);
			yield break;
		}
	}
}
