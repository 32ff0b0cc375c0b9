/*
 * Gives every target player and every target creature a ModifyDamage effect through its
 * EffectController, then sets the effect's Amount and whether it is consumed after one use. The
 * amount is worked out for each target separately: VariableCountData first, then VariableCount,
 * then the fixed Count. For players, counting is relative to the source card. For creatures, the
 * creature's own card is passed in, so each creature can end up with a different amount. Nothing
 * is awaited, and the coroutine finishes in a single step.
 */
using System.Collections;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Effects;
using PRIDEREN.Utilities;

namespace PRIDEREN.Actions
{
	[ActionResolver(Data.ActionType.GainModifyDamage)]
	public class GainModifyDamageAction : ActionBase
	{
		#region implemented abstract members of ActionBase

		public override IEnumerator DoResolve (AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
		{
			for (int i = 0; i < targetGroup.Players.Count; ++i)
			{
				PlayerController player = targetGroup.Players[i];
				
				var effectController = player.GetComponent <EffectController>();
				// Amount is assigned, not added to, so whichever effect comes back carries only
				// this action's value.
				var addEffect = effectController.GetOrAddEffect <ModifyDamage>(
					abilityEventData.SourceController,
					abilityEventData.SourceCard,
					actionData,
					actionData.DurationType,
					actionData.NumTurnsDuration,
					abilityEventData.StaticTriggger);

				if (actionData.VariableCountData != null && actionData.VariableCountData.VariableCountType != VariableCountType.NA)
				{
					addEffect.Amount = VariableCountUtilities.Count(actionData.VariableCountData,
					                                                abilityEventData);
				}
				else if (actionData.VariableCount != VariableCountType.NA)
				{
					addEffect.Amount = VariableCountUtilities.Count(actionData.VariableCount, 
					                                                abilityEventData.SourceController, 
					                                                abilityEventData.SourceCard, 
					                                                actionData.VariableCountMultiplier, 
					                                                actionData.MultiplierType, 
					                                                actionData.ClampVariableData, 
					                                                abilityEventData.MatchResult,
					                                                abilityEventData.ValidMatches);
				}
				else
					addEffect.Amount = actionData.Count;
				// Only the OnlyOnce duration makes the effect destroy itself on use. Every other
				// duration leaves it in place until its duration ends.
				addEffect.DestroyOnUse = actionData.DurationType == DurationType.OnlyOnce;
			}
			
			for (int i = 0; i < targetGroup.Creatures.Count; ++i)
			{
				Creature creature = targetGroup.Creatures[i];
				
				var effectController = creature.GetComponent <EffectController>();
				var addEffect = effectController.GetOrAddEffect <ModifyDamage>(
					abilityEventData.SourceController,
					abilityEventData.SourceCard,
					actionData,
					actionData.DurationType,
					actionData.NumTurnsDuration,
					abilityEventData.StaticTriggger);

				if (actionData.VariableCountData != null && actionData.VariableCountData.VariableCountType != VariableCountType.NA)
				{
					// The creature's card is passed in so the variable count is measured from that
					// creature.
					addEffect.Amount = VariableCountUtilities.Count(actionData.VariableCountData, 
					                                                abilityEventData, 
					                                                creature.Card);
				}
				else if (actionData.VariableCount != VariableCountType.NA)
				{
					// The creature's card takes the usual source-card position, and the real
					// source card goes last.
					addEffect.Amount = VariableCountUtilities.Count(actionData.VariableCount, 
					                                                abilityEventData.SourceController, 
					                                                creature.Card, 
					                                                actionData.VariableCountMultiplier, 
					                                                actionData.MultiplierType, 
					                                                actionData.ClampVariableData, 
					                                                abilityEventData.MatchResult,
					                                                abilityEventData.ValidMatches,
					                                                abilityEventData.SourceCard);
				}
				else
					addEffect.Amount = actionData.Count;
				addEffect.DestroyOnUse = actionData.DurationType == DurationType.OnlyOnce;
			}
			// The coroutine ends here without yielding a frame, so the caller continues at once.
			yield break;
		}
		
		#endregion
	}
}
