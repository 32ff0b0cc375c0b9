/*
 * Resolves a mana-gain action by working out one amount, paying it to each target player, then
 * handing it to each distinct target card and animating what each card took. The amount comes from
 * VariableCountData when set, else the older VariableCount field, else the fixed Count. Cards are
 * gathered from Cards, then the cards behind target creatures and supports, and GainMana reports
 * how much each card accepted. Non-stackable effects pass only the leftover on to the next card,
 * while stackable ones give every card the full amount. After the loop, the first card owner's
 * card view is refreshed and an optional spectacle VFX is spawned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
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
	[ActionResolver(ActionType.GainMana)]
	public class GainManaAction : ActionBase
	{
		#region implemented abstract members of ActionBase

		public override IEnumerator DoResolve (AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
		{
			int manaCount = 0;

			// VariableCountData wins over VariableCount. A null VariableCountData, or one whose
			// type is NA, falls through to the next branch.
			if (actionData.VariableCountData != null && actionData.VariableCountData.VariableCountType != VariableCountType.NA)
			{
				manaCount = VariableCountUtilities.Count(actionData.VariableCountData,
				                                         abilityEventData);
			}
			else if (actionData.VariableCount != VariableCountType.NA)
			{
				manaCount = VariableCountUtilities.Count(actionData.VariableCount, 
				                                         abilityEventData.SourceController, 
				                                         abilityEventData.SourceCard, 
				                                         actionData.VariableCountMultiplier, 
				                                         actionData.MultiplierType, 
				                                         actionData.ClampVariableData, 
				                                         abilityEventData.MatchResult,
				                                         abilityEventData.ValidMatches);
			}
			else
				manaCount = actionData.Count;

			CoreTask task;
			// A player's task is started and awaited only when Prime returns true, so players gain
			// mana one after another in list order.
			for (int i = 0; i < targetGroup.Players.Count; ++i)
			{
				task = CoreTask.Wrap(targetGroup.Players[i].DoGainMana(abilityEventData.SourceCard, actionData.ActionFilter.ManaColorFilter, manaCount, actionData.EffectIsStackable, abilityEventData.SourcePlaneswalkerAbilityData));
				
				if (task.Prime())
				{
					yield return CoroutineHelper.Instance.StartCoroutine(task);
				}
			}
			
			List <Card> cards = new List<Card>();
			// Duplicates are only filtered for creature and support cards. A creature whose card
			// is already in Cards is not paid twice.
			cards.AddRange(targetGroup.Cards);
			
			for (int i = 0; i < targetGroup.Creatures.Count; i ++)
			{
				if(!cards.Contains(targetGroup.Creatures[i].Card))
				{
					cards.Add(targetGroup.Creatures[i].Card);
				}
			}
			
			for (int i = 0; i < targetGroup.Supports.Count; i ++)
			{
				if(!cards.Contains(targetGroup.Supports[i].Card))
				{
					cards.Add(targetGroup.Supports[i].Card);
				}
			}
			// totalToDistribute keeps the starting amount, while manaCount shrinks card by card in
			// the non-stackable case.
			int totalToDistribute = manaCount;
			for (int i = 0; i < cards.Count; i ++)
			{
				Card card = cards[i];
				Card abilityCard = card.GetAbilityCard();
				// A card in the graveyard that can't be cast from there is skipped before GainMana
				// runs, so it uses up none of the amount.
				if (card.Location == LocationType.Graveyard && !GameUtility.CanBeCastFromGraveyard(abilityCard))
				{
					continue;
				}
				// On the back face of a double-sided card, mana goes to the DoubleSidedBase's
				// source card when that component exists.
				if(abilityCard.Data.TransformType == CardTransformType.DoubleSidedBack)
				{
					DoubleSidedBase doubleSidedBase = abilityCard.GetComponent <DoubleSidedBase>();
					if(doubleSidedBase != null)
					{
						abilityCard = doubleSidedBase.SourceCard;
					}
				}
				// index is how much was already handed out before this card. With a total of 5, if
				// the first card took 2, manaCount becomes 3 and the second card gets index 2. It
				// stays 0 for stackable effects.
				int index = totalToDistribute - manaCount;
				int remaining = manaCount - GainMana(abilityCard, actionData, manaCount, abilityEventData);
				// GainMana returns the amount the card took, so remaining is what is left after
				// this card and drops as the card gains more. cardManaGained is the amount the
				// card took, and that amount is animated.
				int cardManaGained = manaCount - remaining;
				if (cardManaGained > 0)
				{
					// The trail direction is -1 for the player at index 0 and 1 for the other.
					int direction = card.Controller.GameController.GetIndexForPlayer(card.Controller.Player) == 0 ? -1 : 1;
					// With a trigger card and a Madness source, the direction is flipped when the
					// source sits lower on screen than the trigger. For example, player 0 (-1)
					// with the source below the trigger gives 1.
					if(abilityEventData.TriggerCard != null && abilityEventData.SourceCard != null && abilityEventData.SourceCard.HasMadness)
					{
						Vector3 sourcePos = VFXFactory.GetCardPosition(abilityEventData.SourceCard);
						Vector3 targetPos = VFXFactory.GetCardPosition(abilityEventData.TriggerCard);
						direction = (sourcePos.y < targetPos.y ? -1 : 1) * direction;
					}
					
					// The animation always uses a colorless gem, whatever colors GainMana actually
					// added.
					task = CoreTask.Wrap(card.Controller.CardController.MiniCardHandView.DoDistributeMana(index, cardManaGained, card, null, direction, GetTrailOrigin(abilityEventData), GemType.Colorless, totalToDistribute));
					if (task.Prime())
					{
						yield return CoroutineHelper.Instance.StartCoroutine(task);
					}
				}
				// A non-stackable effect moves what is left on to the next card. A
				// stackable one gives every card the full amount.
				if(!actionData.EffectIsStackable)
				{
					manaCount = remaining;
				}
			}
			// Only the first card's owner gets a view refresh, even if the cards belong to
			// different players.
			if(cards.Count > 0)
			{
				cards[0].Owner.CardController.UpdateView();
				// ExtraBoolValue also reaches GainMana as the storeSpectacle flag. Here it spawns
				// the spectacle VFX and moves it 155 units up.
				if(actionData.ExtraBoolValue)
				{
					Transform trans = GameUtility.SpawnVFX("Prefab_VFX_Spectacle_Card");
					if(trans != null)
					{
						trans.Translate(new Vector3(0,155,0));
					}
				}
			}
		}
		
		/// <summary>
		/// Returns how much mana the card accepted, and the caller subtracts this from its running
		/// amount. The colorless-only constant picks between the replacement-aware colorless path
		/// and a per-color path driven by the action's mana filter.
		/// </summary>
		public int GainMana(Card pCard, ActionData actionData, int count, AbilityEventData pAbilityEventData)
		{
			int manaGainedByCard = 0;
			if(Constants.kUseManaColorlessOnly)
			{
				// A fresh event makes the receiving card the trigger card, so conditions and
				// OnCardGainMana triggers are evaluated against this card.
				AbilityEventData abilityEventData = new AbilityEventData();
				abilityEventData.SourceController = pAbilityEventData.SourceController;
				abilityEventData.SourceCard = pAbilityEventData.SourceCard;
				abilityEventData.TriggerController = pCard.Owner;
				abilityEventData.TriggerCard = pCard.GetAbilityCard();
				abilityEventData.ContextCard = pAbilityEventData.SourceCard;
				abilityEventData.ContextController = pAbilityEventData.SourceController;
				abilityEventData.SourcePlaneswalkerAbilityData = pAbilityEventData.SourcePlaneswalkerAbilityData;
				// With an active would-gain-mana replacement, its passing Instead actions run and
				// no mana is added. The result is then 0, so a non-stackable effect hands the full
				// amount to the next card.
				WouldGainManaReplacementTrigger wouldGainManaReplacement = pCard.GetActiveReplacementTrigger <WouldGainManaReplacementTrigger>() as WouldGainManaReplacementTrigger;
				if(wouldGainManaReplacement != null)
				{
					List<ActionData> actionDataIteration = wouldGainManaReplacement.Instead; 
					foreach(ActionData data in actionDataIteration)
					{
						if(ConditionRunner.Check(abilityEventData, data.Conditions, data.HasOptionalConditions, true))
						{
							// Replacement actions are started but not awaited, so they run
							// alongside the rest of the resolution.
							CoroutineHelper.Instance.StartCoroutine(new ActionRunner(abilityEventData, data).DoExecute(pAbilityEventData.SourceController.Selector));
						}
					}
				}
				else if(pCard != null)
				{
					// Every AdditionalCreatureBlockActionTrigger's passing AdditionalActions are
					// started, without waiting, before any mana is added.
					AdditionalCreatureBlockActionTrigger[] blockActionTriggers = pCard.GetComponents <AdditionalCreatureBlockActionTrigger>();
					for(int j = 0; j < blockActionTriggers.Length; ++j)
					{
						List<ActionData> actionDataIteration = blockActionTriggers[j].AdditionalActions; 
						foreach(ActionData data in actionDataIteration)
						{
							if(ConditionRunner.Check(abilityEventData, data.Conditions, data.HasOptionalConditions, true))
							{
								CoroutineHelper.Instance.StartCoroutine(new ActionRunner(abilityEventData, data).DoExecute(pAbilityEventData.SourceController.Selector));
							}
						}
					}
					bool storeSpectacle = actionData.ExtraBoolValue;
					// The amount AddManaToCard reports becomes this method's return value.
					manaGainedByCard = GameUtility.AddManaToCard(pCard, ManaColor.Colorless, count, storeSpectacle);
					// OnCardGainMana triggers are started without waiting, after the mana is
					// added.
					CoroutineHelper.Instance.StartCoroutine(GameController.Instance.DoTriggeredAbilities(abilityEventData, TriggerType.OnCardGainMana, true));
				}
				
			}
			else if(actionData.ActionFilter.ManaColorFilter != null)
			{
				List <ManaColor> manaColors = actionData.ActionFilter.ManaColorFilter.ManaColors;
				if (manaColors == null)
				{
					// A null color list is replaced by a new one. An existing empty list gets
					// Colorless added in place, so the filter's own list keeps that entry.
					manaColors = new List<ManaColor>();
				}
				if (manaColors.Count == 0)
				{
					manaColors.Add(ManaColor.Colorless);
				}
				// Each listed color is offered the full count and the accepted amounts are summed.
				// For example, two colors with a count of 3 return whatever each call accepted,
				// added together.
				for (int i = 0; i < manaColors.Count; i++)
				{
					manaGainedByCard += GameUtility.AddManaToCard(pCard, manaColors[i], count);
				}
			}
			// The result is 0 when the colorless-only constant is off and there is no mana color
			// filter.
			return manaGainedByCard;
		}
		
		#endregion
	}
}
