/*
 * Changes the ability charges on each targeted support, then refreshes that support's gem view on
 * the board.
 */
using System.Collections;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.View;

namespace PRIDEREN.Actions
{
	[ActionResolver (ActionType.ConsumeAbilityCharge)]
	public class ConsumeAbilityChargeAction : ActionBase
	{
		public ConsumeAbilityChargeAction () : base ()
		{
			
		}
		
		public override IEnumerator DoResolve (Abilities.AbilityEventData abilityEventData, ActionData actionData, Abilities.TargetGroup targetGroup, ActionContext context)
		{
			int count = actionData.Count;
			bool bAbsolute = actionData.ExtraBoolValue;
			foreach(Support target in targetGroup.Supports)
			{
				Stats targetStat = target.GetComponent<Stats>();
				// There are three modes. With ExtraBoolValue set, Count charges are added;
				// otherwise a forced action removes as many charges as GetAbilityCharges reports;
				// otherwise Count charges are removed.
				if (bAbsolute) 
				{
					targetStat.AddAbilityCharge (count);
				} 
				else if(actionData.ForcedAction)
				{
					targetStat.RemoveAbilityCharge(targetStat.GetAbilityCharges());
				}
				else
				{
					targetStat.RemoveAbilityCharge (count);
				}

				GemView lGemView = target.Card.Controller.BoardController.GetSupportGemView(target.Card);
				// A support with no gem view skips the refresh but still has its charges changed.
				if(lGemView != null)
					lGemView.UpdateVanguard(target);
			}
		
			yield break;
		}
	}
}
