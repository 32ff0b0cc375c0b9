/*
 * Resolves a disable action against the target group in several separate passes. The first pass
 * puts PlaneswalkerDisabled on a player controller. A hand pass marks creatures, supports and
 * spell cards as Uncastable. The main pass either adds Disabled effects or, when Count is nonzero,
 * removes Disabled effects that creatures already have. Every effect added here gets the same
 * source controller, source card, action data, duration type, turn count and StaticTriggger flag,
 * so later code can match an effect to the ability that made it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Abilities;
using PRIDEREN.Effects;
using PRIDEREN.View;
using PRIDEREN.Controller;

namespace PRIDEREN.Actions
{
    [ActionResolver(ActionType.DisableCard)]
    public class DisableCardAction : ActionBase
    {
        #region implemented abstract members of AbilityActionGroup
        /// <summary>
        /// The passes run in this order: planeswalker, hand, creatures, plain cards, then
        /// battlefield supports. Only the creature pass waits on other coroutines before it moves
        /// on.
        /// </summary>
        public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
        {
			#region railroad ability.
			// AbilityController targets the controller that owns the ability. Opponent targets the
			// controller that GameController.GetNextPlayerController returns for the source
			// player's id. TargetType holds one value, so at most one of these two branches runs.
			if (actionData.TargetType == TargetType.AbilityController)
			{
				abilityEventData.SourceController.GetComponent<EffectController>().GetOrAddEffect<PlaneswalkerDisabled>(optionalContext1: abilityEventData.SourceController, optionalContext2: abilityEventData.SourceCard, context: actionData, durationType: actionData.DurationType, duration: actionData.NumTurnsDuration, bStaticEffect : abilityEventData.StaticTriggger);
			}
			if  (actionData.TargetType == TargetType.Opponent)
			{
				(GameController.GetNextPlayerController(abilityEventData.SourceController.Player.Id)).GetComponent<EffectController>().GetOrAddEffect<PlaneswalkerDisabled>(optionalContext1: abilityEventData.SourceController, optionalContext2: abilityEventData.SourceCard, context: actionData, durationType: actionData.DurationType, duration: actionData.NumTurnsDuration, bStaticEffect : abilityEventData.StaticTriggger);
			}

            // Cards in hand are made Uncastable rather than Disabled here. The group's creatures
            // and supports are copied into new lists, so merging in components found on plain
            // cards leaves the target group itself unchanged.
            if (actionData.TargetFilter.LocationType == LocationType.Hand)
            {
                List<Creature> tempCreatures = new List<Creature>();
                tempCreatures.AddRange(targetGroup.Creatures);
                List<Support> tempSupport = new List<Support>();
                tempSupport.AddRange(targetGroup.Supports);
                // Each plain card is checked for a Creature component, a Support component and the
                // Spell type. The Contains checks keep an object that is already listed from being
                // added a second time.
                List<Card> tempCards = new List<Card>();
                for (int x = 0; x < targetGroup.Cards.Count; x++)
                {
                    Card curCard = targetGroup.Cards[x];
                    Creature tempCreature = curCard.GetComponent<Creature>();
                    if (tempCreature && !tempCreatures.Contains(tempCreature))
                    {
                        tempCreatures.Add(tempCreature);
                    }
                    Support tempSup = curCard.GetComponent<Support>();
                    if (tempSup && !tempSupport.Contains(tempSup))
                    {
                        tempSupport.Add(tempSup);
                    }
                    Card tempCardResult = curCard.ContainsAnyType(new List<CardType>() { CardType.Spell }) ? curCard : null;
                    if (tempCardResult && !tempCards.Contains(tempCardResult))
                    {
                        tempCards.Add(tempCardResult);
                        // For a split spell, the other half is reached through
                        // GetSplitCard().SourceCard and gets Uncastable too, so neither half can
                        // be cast.
                        if (curCard.IsSplitCard())
                        {
                            Card splitCard = curCard.GetSplitCard().SourceCard;
                            tempCards.Add(splitCard);
                        }

                    }
                }

                // Creatures, spell cards and supports all get Uncastable with the same context and
                // duration used for Disabled below.
                if (tempCreatures.Count > 0)
                {
                    for (int x = 0; x < tempCreatures.Count; x++)
                    {
                        tempCreatures[x].GetComponent<EffectController>().GetOrAddEffect<Uncastable>(optionalContext1: abilityEventData.SourceController, optionalContext2: abilityEventData.SourceCard, context: actionData, durationType: actionData.DurationType, duration: actionData.NumTurnsDuration, bStaticEffect : abilityEventData.StaticTriggger);
                    }
                }

                if (tempCards.Count > 0)
                {
                    for (int x = 0; x < tempCards.Count; x++)
                    {
                        tempCards[x].GetComponent<EffectController>().GetOrAddEffect<Uncastable>(optionalContext1: abilityEventData.SourceController, optionalContext2: abilityEventData.SourceCard, context: actionData, durationType: actionData.DurationType, duration: actionData.NumTurnsDuration, bStaticEffect : abilityEventData.StaticTriggger);
                    }
                }

                if (tempSupport.Count > 0)
                {
                    for (int x = 0; x < tempSupport.Count; x++)
                    {
                        tempSupport[x].GetComponent<EffectController>().GetOrAddEffect<Uncastable>(optionalContext1: abilityEventData.SourceController, optionalContext2: abilityEventData.SourceCard, context: actionData, durationType: actionData.DurationType, duration: actionData.NumTurnsDuration, bStaticEffect : abilityEventData.StaticTriggger);
                    }
                }
            }
			#endregion

            // Count works as a mode switch for creatures. Zero means disable the creature; any
            // other value means remove Disabled effects it already has.
            for (int i = 0; i < targetGroup.Creatures.Count; i++)
            {
                Creature creature = targetGroup.Creatures[i];
                if (actionData.Count == 0)
                {
                    Disabled effect = creature.GetComponent<EffectController>().GetOrAddEffect<Disabled>(optionalContext1: abilityEventData.SourceController, optionalContext2: abilityEventData.SourceCard, context: actionData, durationType: actionData.DurationType, duration: actionData.NumTurnsDuration, bStaticEffect : abilityEventData.StaticTriggger);
					// Only a newly created effect plays the sound and trail and runs the ability
					// refresh below. An effect that was already present skips all of these.
					if (effect.NewlyCreated)
					{
                        SingletonBehaviour<GameSFXFactory>.Instance.PlayDisable();
						if (abilityEventData.SourceCard != null)
						{
							// The trail starts at the source card and uses that card's Mana data.
							// If the ability has no source card, the trail starts at the source
							// controller's planeswalker position and uses that player's mana data.
							VFXFactory.CreateColoredTrail(abilityEventData.SourceCard, creature.Card, abilityEventData.SourceCard.GetComponent<Mana>().Data);            
						}
						else
						{
	                        VFXFactory.CreateColoredTrail(VFXFactory.GetPlaneswalkerPosition(abilityEventData.SourceController), VFXFactory.GetCardPosition(creature.Card), abilityEventData.SourceController.Player.Mana.Data);
						}

						// First, activated abilities for the disabled card are removed through the
						// source controller's BattlefieldController. Then static abilities are run
						// again across the game. Each step is awaited only when Prime() returns
						// true.
						CoreTask task = CoreTask.Wrap(abilityEventData.SourceController.BattlefieldController.DoRemoveActivatedAbilitiesForCard(creature.Card));
						if (task.Prime())
						{
						    yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
						}
						task = CoreTask.Wrap(GameController.Instance.DoStaticAbilities());
						if (task.Prime())
						{
						    yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
						}
					}
                }
                else
                {
                    if (creature.IsDisabled)
                    {
                        Disabled[] disables = creature.GetComponents<Disabled>();
                        // When ExtraBoolValue is set, only Disabled effects whose SourceCard is
                        // this ability's source card are removed. For example, a creature disabled
                        // by two different cards keeps the effect from the other card. When it is
                        // not set, every Disabled component on the creature is removed.
                        bool bOnlyAffectedBySource = actionData.ExtraBoolValue;
                        for (int i2 = 0; i2 < disables.Length; i2++)
                        {
                            Disabled pDisabledEffect = disables[i2];
                            bool bProceed = true;
                            if (bOnlyAffectedBySource)
                            {
                                if (pDisabledEffect.SourceCard == abilityEventData.SourceCard)
                                {
                                    bProceed = true;
                                }
                                else
                                {
                                    bProceed = false;
                                }
                            }

                            if (bProceed)
                            {
                                pDisabledEffect.NumTurnsDuration = 0;
                                CoreTask task = CoreTask.Wrap(creature.GetComponent<EffectController>().RemoveEffect(pDisabledEffect, false, false));
                                if (task.Prime())
                                {
                                    yield return SingletonBehaviour<CoroutineHelper>.Instance.StartCoroutine(task);
                                }
                            }
                        }
                    }
                }
                // The creature's view is refreshed in both modes, even when no effect was added or
                // removed.
                creature.UpdateView();
            }

            // Plain cards are only ever disabled here. When Count is nonzero this pass does
            // nothing. The returned effect is not used, so no sound, trail or ability refresh
            // happens for these cards.
            foreach (Card card in targetGroup.Cards)
            {
                if (actionData.Count == 0)
                {
                    Disabled effect = card.GetComponent<EffectController>().GetOrAddEffect<Disabled>(optionalContext1: abilityEventData.SourceController, optionalContext2: abilityEventData.SourceCard, context: actionData, durationType: actionData.DurationType, duration: actionData.NumTurnsDuration, bStaticEffect : abilityEventData.StaticTriggger);
                }
            }

            // Supports get Disabled only when the filter targets the battlefield. Supports in hand
            // already got Uncastable above. The removal mode does not apply to supports.
            if (actionData.TargetFilter.LocationType == LocationType.Battlefield)
            {
                foreach (Support support in targetGroup.Supports)
                {
                    support.GetComponent<EffectController>().GetOrAddEffect<Disabled>(optionalContext1: abilityEventData.SourceController, optionalContext2: abilityEventData.SourceCard, context: actionData, durationType: actionData.DurationType, duration: actionData.NumTurnsDuration, bStaticEffect : abilityEventData.StaticTriggger);
                }
            }

            yield return 0;
        }
        #endregion
    }
}
