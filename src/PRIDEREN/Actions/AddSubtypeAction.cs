/*
 * Gives each card, support and creature in the target group the action's subtype. A permanent,
 * non-static grant writes it straight onto the card and is skipped when the card already has that
 * subtype; every other grant goes through the target's effect controller as an ExtraSubtype effect
 * with the action's duration. Only creatures refresh their view afterwards, and the coroutine
 * finishes without yielding.
 */
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.AddSubtype)]
    public class AddSubtypeAction : ActionBase
    {
        public AddSubtypeAction()
        {
        }

        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
			for(int i = 0; i < targetGroup.Cards.Count; i++)
			{
                Card card = targetGroup.Cards[i];

                // The permanent path needs both PERMANENT duration and a non-static trigger. A
                // static trigger with PERMANENT duration still goes through the effect path, so it
                // can be removed with its source.
                if (actionData.DurationType == GameConstants.Effect.PERMANENT && !abilityEventData.StaticTriggger)
				{
                    if (!card.SubTypes.Contains(actionData.SubType))
                    {
                        card.AddPermanentExtraSubtype(actionData.SubType);
                    }
				}
				else
				{
                    // The target needs an EffectController component. The subtype is assigned
                    // after GetOrAddEffect returns, so the returned effect always ends up carrying
                    // this action's subtype.
                    Effects.ExtraSubtype extraSubtypeEffect = card.GetComponent<Effects.EffectController>().GetOrAddEffect<Effects.ExtraSubtype>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
					extraSubtypeEffect.SubType = actionData.SubType;
				}
			}
			for(int i = 0; i < targetGroup.Supports.Count; i++)
			{
                Support support = targetGroup.Supports[i];

				if (actionData.DurationType == GameConstants.Effect.PERMANENT && !abilityEventData.StaticTriggger)
				{
                    // Supports and creatures check and change the subtypes of their underlying
                    // Card, not of the component itself.
                    if (!support.Card.SubTypes.Contains(actionData.SubType))
                    {
                        support.Card.AddPermanentExtraSubtype(actionData.SubType);
                    }
                }
				else
				{
                    Effects.ExtraSubtype extraSubtypeEffect = support.GetComponent<Effects.EffectController>().GetOrAddEffect<Effects.ExtraSubtype>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
					extraSubtypeEffect.SubType = actionData.SubType;
				}
			}
			for(int i = 0; i < targetGroup.Creatures.Count; i++)
			{
                Creature creature = targetGroup.Creatures[i];

				if (actionData.DurationType == GameConstants.Effect.PERMANENT && !abilityEventData.StaticTriggger)
				{
                    if (!creature.Card.SubTypes.Contains(actionData.SubType))
                    {
                        creature.Card.AddPermanentExtraSubtype(actionData.SubType);
                    }
                }
				else
				{
                    Effects.ExtraSubtype extraSubtypeEffect = creature.GetComponent<Effects.EffectController>().GetOrAddEffect<Effects.ExtraSubtype>(abilityEventData.SourceController, abilityEventData.SourceCard, actionData, actionData.DurationType, actionData.NumTurnsDuration, abilityEventData.StaticTriggger);
					extraSubtypeEffect.SubType = actionData.SubType;
				}
				// Only creatures refresh their view here; cards and supports are not refreshed by
				// this action.
				creature.UpdateView(false);
			}

			yield break;
        }
    }
}
