/*
 * Attaches a replacement trigger to the EffectController of every player, creature, card and
 * support target, plus the controllers for split cards among the target cards.
 * GetTypeFromReplacementTrigger picks the trigger type from the action's ReplacementTriggerType.
 * The action's AdditionalActions become the trigger's Instead list, and ExecutionPriority becomes
 * its priority. Other actions read these Instead lists: GainManaAction, for one, looks up a
 * WouldGainManaReplacementTrigger on a card and runs its passing Instead actions instead of adding
 * mana. Resolution finishes without waiting on anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Effects;
using PRIDEREN.Utilities;

namespace PRIDEREN.Actions
{
	[ActionResolver(ActionType.GainReplacementTrigger)]
	public class GainReplacementTriggerAction : ActionBase
	{
		#region Public Methods
		#region implemented abstract members of ActionBase
		
		public override IEnumerator  DoResolve (AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
		{
			List<EffectController> effectControllers = GetEffectControllers(targetGroup.Players, targetGroup.Creatures, targetGroup.Cards, targetGroup.Supports);
			
			// Split cards need extra controllers, which are added to the same list so they receive
			// the same trigger.
			AddSplitCardEffectControllers(targetGroup.Cards, effectControllers);
			
			for (int i = 0; i < effectControllers.Count; ++i)
			{
				var effectController = effectControllers[i];
				
				// The effect is requested by runtime Type and cast with as to
				// ReplacementTriggerBase.
				var addEffect = effectController.GetOrAddEffect(GetTypeFromReplacementTrigger(actionData.ReplacementTriggerType),
				                                                abilityEventData.SourceController,
				                                                abilityEventData.SourceCard,
				                                                actionData,
				                                                actionData.DurationType,
				                                                actionData.NumTurnsDuration,
				                                                abilityEventData.StaticTriggger) as ReplacementTriggerBase;

				// Instead is set to the action data's own AdditionalActions list, so the trigger
				// and the action data share one list.
				addEffect.Instead = actionData.AdditionalActions;
				
				// The priority decides where this trigger stands among other replacement effects.
				addEffect.SetPriority(actionData.ExecutionPriority);
			}
			yield break;
		}
		#endregion
		#endregion
		
		#region Private Methods
		/// <summary>
		/// Maps each ReplacementTriggerType value to its trigger class. A value with no case
		/// returns null, so each new trigger type needs a case here.
		/// </summary>
		Type GetTypeFromReplacementTrigger(ReplacementTriggerType trigger)
		{
			switch(trigger)
			{
			case ReplacementTriggerType.OnWouldActivate:
				return typeof(WouldActivateReplacementTrigger);
			case ReplacementTriggerType.OnWouldConvertGem:
				return typeof(WouldConvertGemReplacementTrigger);
			case ReplacementTriggerType.OnWouldAttack:
				return typeof(WouldAttackReplacementTrigger);
			case ReplacementTriggerType.OnWouldBeginCombat:
				return typeof(WouldBeginCombatReplacementTrigger);
			case ReplacementTriggerType.OnWouldBlock:
				return typeof(WouldBlockReplacementTrigger);
			case ReplacementTriggerType.OnWouldBlocked:
				return typeof(WouldBlockedReplacementTrigger);
			case ReplacementTriggerType.OnWouldCastCard:
				return typeof(WouldCastCardReplacementTrigger);
			case ReplacementTriggerType.OnWouldDealAbilityDamage:
				return typeof (WouldDealAbilityDamageReplacementTrigger);
			case ReplacementTriggerType.OnWouldDealCombatDamage:
				return typeof (WouldDealCombatDamageReplacementTrigger);
			case ReplacementTriggerType.OnWouldDie:
				return typeof(WouldDieReplacementTrigger);
			case ReplacementTriggerType.OnWouldDiscardCard:
				return typeof(WouldDiscardCardReplacementTrigger);
			case ReplacementTriggerType.OnWouldDrawCard:
				return typeof(WouldDrawCardReplacementTrigger);
			case ReplacementTriggerType.OnWouldEndStep:
				return typeof (WouldEndStepReplacementTrigger);
			case ReplacementTriggerType.OnWouldEnterBattlefield:
				return typeof(WouldEnterBattlefieldReplacementTrigger);
			case ReplacementTriggerType.OnWouldEnterGraveyard:
				return typeof(WouldEnterGraveyardReplacementTrigger);
			case ReplacementTriggerType.OnWouldGainLife:
				return typeof(WouldGainLifeReplacementTrigger);
			case ReplacementTriggerType.OnWouldMatch:
				return typeof(WouldMatchReplacementTrigger);
			case ReplacementTriggerType.OnWouldPreventDamage:
				return typeof(WouldPreventDamageReplacementTrigger);
			case ReplacementTriggerType.OnWouldReinforce:
				return typeof(WouldReinforceReplacementTrigger);
			case ReplacementTriggerType.OnWouldSacrificeCard:
				return typeof(WouldSacrificeCardReplacementTrigger);
			case ReplacementTriggerType.OnWouldStatic:
				return typeof(WouldStaticReplacementTrigger);
			case ReplacementTriggerType.OnWouldTakeDamage:
				return typeof(WouldTakeDamageReplacementTrigger);
			case ReplacementTriggerType.OnWouldUpKeep:
				return typeof(WouldUpkeepReplacementTrigger);
			case ReplacementTriggerType.OnWouldEnterExile:
				return typeof(WouldEnterExileReplacementTrigger);
			case ReplacementTriggerType.OnWouldPreEnterBattlefield:
				return typeof (WouldPreEnterBattlefieldReplacementTrigger);
			// This is the type that GainManaAction.GainMana looks for on a card before it adds
			// mana.
			case ReplacementTriggerType.OnWouldGainMana:
				return typeof (WouldGainManaReplacementTrigger);

			case ReplacementTriggerType.OnWouldSupportDestroyed:
				return typeof (WouldSupportDestroyedReplacementTrigger);

			// Unlisted values, including any not handled above, return null.
			default:
				return null;
			}
		}
		#endregion
	}
}
