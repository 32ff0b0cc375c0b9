/*
 * Changes the shield of each target support by an amount found from VariableCountData,
 * VariableCount or Count. A negative amount is subtracted and fires OnShieldTakeDamage triggers. A
 * support left without a shield is logged as destroyed and moved to the graveyard. Zero or a
 * positive amount is added instead. Every support it touches gets a colorless trail and the shield
 * animation, with each step awaited in order. At the end, the source controller's board view is
 * refreshed.
 */
using UnityEngine;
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
	[ActionResolver(ActionType.GainSupportShield)]
	public class GainSupportShieldAction : ActionBase
	{
		#region implemented abstract members of ActionBase
		
		public override IEnumerator DoResolve (AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
		{
			int count = 0;
			if (actionData.VariableCountData != null && actionData.VariableCountData.VariableCountType != VariableCountType.NA)
			{
				count = VariableCountUtilities.Count(actionData.VariableCountData,
				                                     abilityEventData);
			}
			else if (actionData.VariableCount != VariableCountType.NA)
			{
				count = VariableCountUtilities.Count(actionData.VariableCount, 
				                                     abilityEventData.SourceController, 
				                                     abilityEventData.SourceCard, 
				                                     actionData.VariableCountMultiplier, 
				                                     actionData.MultiplierType, 
				                                     actionData.ClampVariableData, 
				                                     abilityEventData.MatchResult,
				                                     abilityEventData.ValidMatches);
			}
			else
				count = actionData.Count;
			
			if (targetGroup.Supports != null)
			{
				for (int i = 0; i < targetGroup.Supports.Count; ++i)
				{
					Support support = targetGroup.Supports[i];
					// A support that can't be destroyed is skipped entirely, for both gains and
					// losses, and gets no trail or animation.
					if (support.Card.HasCantBeDestroyed)
						continue;
					
					this.VFXFactory.CreateColoredTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetCardPosition(support.Card), ManaColor.Colorless);
					// A count of zero takes the add branch as AddSupportShield(0).
					if (count < 0)
					{
						targetGroup.Supports[i].Stats.SubtractSupportShield(Mathf.Abs(count)); 

						// DamageTaken is reported as a positive number. A count of -3 subtracts 3
						// and reports 3.
						AbilityEventData onShieldTakeDamageData = new AbilityEventData();
						onShieldTakeDamageData.SourceCard = abilityEventData.SourceCard;
						onShieldTakeDamageData.SourceController = abilityEventData.SourceController;
						onShieldTakeDamageData.TriggerController = support.Card.Owner;
						onShieldTakeDamageData.TriggerCard = support.Card;
						onShieldTakeDamageData.DamageTaken = count * -1;
						// The shield triggers are awaited before the shield check, so their
						// results count when deciding destruction.
						var task = CoreTask.Wrap(support.Card.Owner.GameController.DoTriggeredAbilities(onShieldTakeDamageData, TriggerType.OnShieldTakeDamage, true));
						if (task.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(task);
						}

						// Destruction is decided after the subtraction and the triggers, from
						// whether any shield remains.
						if (!support.Stats.HasSupportShield)
						{
							CombatLog.Instance.LogSupportDestroyed(support.Card.Controller.Player,
							                       ((Support)support.Card.GetComponent(typeof(Support))),
							                       abilityEventData.SourceController != null ? abilityEventData.SourceController.Player : null,
							                       abilityEventData.SourceCard);
							
							
							task = CoreTask.Wrap(support.Card.Controller.CardController.DoMoveCardToGraveyard(support.Card, StackPosition.Last, true, true));
							if (task.Prime())
							{
								yield return CoroutineHelper.Instance.StartCoroutine(task);
							}
						}
					} 
					else
					{
						targetGroup.Supports[i].Stats.AddSupportShield(count);
					}

					// The shield animation also plays for a support that was just moved to the
					// graveyard.
					var doShieldTask = CoreTask.Wrap(support.Card.Controller.BoardController.BoardView.DoAnimateSupportShieldReinforced(support, false));				
					if (doShieldTask.Prime())
					{						
						yield return CoroutineHelper.Instance.StartCoroutine(doShieldTask);						
					}					
				}	
			} 
			
			// Only the source controller's board is refreshed, not the boards of the supports'
			// owners.
			if(abilityEventData.SourceController != null)
			{
				abilityEventData.SourceController.BoardController.UpdateView(true);
			}
		}
		
		#endregion
	}
}
