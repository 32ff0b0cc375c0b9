/*
 * Resolves a move-card ability action as a Unity coroutine, shifting cards between hand,
 * graveyard, library, staging, battlefield, exile, swap and out-of-game zones. It runs in phases.
 * First it searches each targeted player's source zone for cards that pass the action's filters,
 * up to a count. Then it parks directly targeted cards, support cards and creatures in staging and
 * sends them on to the destination in the action data, and it moves anything still left in staging
 * to the zone named by the target filter's location. Moves are recorded as MoveData and replayed
 * at the end for combat logging, the event's result group and graveyard or exile change handlers.
 * Each asynchronous step is wrapped in a CoreTask and started as a coroutine only when Prime
 * returns true, so the steps run one after another.
 */
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using PRIDEREN.View;
using UnityEngine;

namespace PRIDEREN.Actions
{
	[ActionResolver(ActionType.MoveCard)]
	public class MoveCardAction : ActionBase
	{
		/// <summary>
		/// Snapshot of one move: the card, the zone it held when the record was built, and the zone
		/// it was sent to. Records pile up during resolution and are read only in the logging loop
		/// at the end.
		/// </summary>
		private class MoveData
		{
			public Card m_pCard;

			public LocationType m_eSourceLocation;

			public LocationType m_eDestinationLocation;

			public MoveData(Card pCard, LocationType eDestinationLocation)
			{
				m_pCard = pCard;
				// The source is read at construction, so every record is created just before its
				// move starts. Built afterwards, Location would already be the destination and the
				// log loop would drop the entry as a no-op.
				m_eSourceLocation = pCard.Location;
				m_eDestinationLocation = eDestinationLocation;
			}
		}

		public MoveCardAction()
		{
		}

		/// <summary>
		/// Each yield waits on a nested move, VFX or trigger coroutine before the next step starts.
		/// targetGroup.Players drives the search-by-filter phase, while Cards, Supports and
		/// Creatures drive the direct-target phases that follow.
		/// </summary>
		public override IEnumerator DoResolve(AbilityEventData abilityEventData, ActionData actionData, TargetGroup targetGroup, ActionContext context)
		{
			// Shared by every phase below and consumed only by the logging loop, after all zones
			// and static abilities have settled.
			List<MoveCardAction.MoveData> lMoveData = new List<MoveCardAction.MoveData>();
			foreach (PlayerController playerController in targetGroup.Players)
			{
				// cardCount counts the moves made for this player, and a scan stops once it
				// reaches actionData.Count. With Count 2 and a hand of [A match, B no match, C
				// match, D match], A and C move, then the loop breaks before D.
				int cardIndex = 0;
				int cardCount = 0;
				// The source zone defaults to the filter's location. For Self targeting it is the
				// zone the ability's own card is in right now, so the card can move itself from
				// wherever it sits.
				LocationType sourceLocation = actionData.TargetFilter.LocationType;
				if (actionData.TargetType == TargetType.Self)
				{
					sourceLocation = abilityEventData.SourceCard.Controller.Player.GetCardLocation(abilityEventData.SourceCard);
				}
				// From hand, a matching card can only go to the graveyard or the library. With any
				// other destination nothing moves and cardCount stays at zero, so the whole hand
				// is scanned.
				if (sourceLocation == LocationType.Hand)
				{
					int numCardsHand = playerController.Player.Hand.Count;
					List<Card> cardsHand = playerController.Player.Hand.GetCards();
					cardCount = 0;
					CoreTask task2 = null;
					while (cardIndex < numCardsHand)
					{
						Card card = cardsHand[cardIndex];
						// A card qualifies only if it passes all four filters: card type, subtype,
						// evergreen type and tag.
						if (card.SatisfiesFilter(actionData.TargetFilter.CardTypeFilter) && card.SatisfiesFilter(actionData.TargetFilter.CardSubTypeFilter) && card.SatisfiesFilter(actionData.TargetFilter.EvergreenTypeFilter) && card.SatisfiesFilter(actionData.TargetFilter.CardTagFilter))
						{
							task2 = null;
							if (actionData.LocationType == LocationType.Graveyard)
							{
								lMoveData.Add(new MoveCardAction.MoveData(card, LocationType.Graveyard));
								task2 = CoreTask.Wrap(playerController.CardController.DoMoveCardToGraveyard(card, actionData.PositionInStack, true, true));
								if (task2.Prime())
								{
									yield return CoroutineHelper.Instance.StartCoroutine(task2);
								}
								cardCount++;
							}
							else if (actionData.LocationType == LocationType.Library)
							{
								lMoveData.Add(new MoveCardAction.MoveData(card, LocationType.Library));
								task2 = CoreTask.Wrap(playerController.CardController.DoMoveCardToLibrary(card, actionData.PositionInStack));
								if (task2.Prime())
								{
									yield return CoroutineHelper.Instance.StartCoroutine(task2);
								}
								cardCount++;
							}
						}
						if (cardCount >= actionData.Count)
						{
							break;
						}
						cardIndex++;
					}
					// Each player has one source zone, so this skips the graveyard and library
					// branches for the player.
					continue;
				}
				if (sourceLocation == LocationType.Graveyard)
				{
					int numCardsGraveyard = playerController.Player.Graveyard.Count;
					List<Card> cardsGraveyard = playerController.Player.Graveyard.GetCards();
					cardCount = 0;
					CoreTask task2 = null;
					while (cardIndex < numCardsGraveyard)
					{
						Card card = cardsGraveyard[cardIndex];
						// Graveyard creatures are healed while they are scanned, before the filter
						// check, so every creature reached before the Count limit is healed, moved
						// or not. For a double-sided creature, the creature on the component's
						// source card is healed too.
						if (card.IsCreature)
						{
							Creature creature = card.GetComponent<Creature>();
							creature.Heal();
							DoubleSidedBase transformEffect = creature.GetComponent<DoubleSidedBase>();
							if (transformEffect != null)
							{
								transformEffect.SourceCard.GetComponent<Creature>().Heal();
							}
						}
						if (card.SatisfiesFilter(actionData.TargetFilter.CardTypeFilter) && card.SatisfiesFilter(actionData.TargetFilter.CardSubTypeFilter) && card.SatisfiesFilter(actionData.TargetFilter.EvergreenTypeFilter) && card.SatisfiesFilter(actionData.TargetFilter.CardTagFilter))
						{
							task2 = null;
							// A move to hand needs room. When the hand already holds kMaxHandSize
							// cards, the card is skipped, it doesn't count toward Count, and the
							// scan goes on to the next card.
							if (actionData.LocationType == LocationType.Hand && playerController.Player.Hand.Count < Constants.kMaxHandSize)
							{
								lMoveData.Add(new MoveCardAction.MoveData(card, LocationType.Hand));
								task2 = CoreTask.Wrap(playerController.CardController.DoMoveCardToHand(card, actionData.ExtraBoolValue));
								if (task2.Prime())
								{
									yield return CoroutineHelper.Instance.StartCoroutine(task2);
								}
								cardCount++;
							}
							else if (actionData.LocationType == LocationType.Library)
							{
								lMoveData.Add(new MoveCardAction.MoveData(card, LocationType.Library));
								task2 = CoreTask.Wrap(playerController.CardController.DoMoveCardToLibrary(card, actionData.PositionInStack));
								if (task2.Prime())
								{
									yield return CoroutineHelper.Instance.StartCoroutine(task2);
								}
								cardCount++;
							}
						}
						if (cardCount >= actionData.Count)
						{
							break;
						}
						cardIndex++;
					}
					continue;
				}
				// Source zones other than hand, graveyard and library have no search step. Those
				// targets are handled only by the direct-target phases below.
				if (sourceLocation != LocationType.Library)
				{
					continue;
				}
				// The library is regenerated before it is read when ShouldReplenishLibrary reports
				// so for this filter and Count. The card count and list read next then come from
				// the regenerated library.
				if (playerController.Player.Library.ShouldReplenishLibrary(actionData.TargetFilter, actionData.Count, null, abilityEventData))
				{
					playerController.Player.GenerateLibraryCards();
				}
				int numCardsLib = playerController.Player.Library.Count;
				List<Card> cardsLib = playerController.Player.Library.GetCards();
				cardCount = 0;
				CoreTask task = null;
				while (cardIndex < numCardsLib)
				{
					Card card = cardsLib[cardIndex];
					if (card.SatisfiesFilter(actionData.TargetFilter.CardTypeFilter) && card.SatisfiesFilter(actionData.TargetFilter.CardSubTypeFilter) && card.SatisfiesFilter(actionData.TargetFilter.EvergreenTypeFilter) && card.SatisfiesFilter(actionData.TargetFilter.CardTagFilter))
					{
						task = null;
						// Art is loaded for each matching library card before any move is
						// attempted, even when a full hand then stops the move to hand.
						playerController.CardController.LoadCardArt(card);
						if (actionData.LocationType == LocationType.Hand && playerController.Player.Hand.Count < Constants.kMaxHandSize)
						{
							lMoveData.Add(new MoveCardAction.MoveData(card, LocationType.Hand));
							task = CoreTask.Wrap(playerController.CardController.DoMoveCardToHand(card, actionData.ExtraBoolValue));
							if (task.Prime())
							{
								yield return CoroutineHelper.Instance.StartCoroutine(task);
							}
							cardCount++;
						}
						else if (actionData.LocationType == LocationType.Graveyard)
						{
							lMoveData.Add(new MoveCardAction.MoveData(card, LocationType.Graveyard));
							task = CoreTask.Wrap(playerController.CardController.DoMoveCardToGraveyard(card, actionData.PositionInStack, true, true));
							if (task.Prime())
							{
								yield return CoroutineHelper.Instance.StartCoroutine(task);
							}
							cardCount++;
						}
					}
					if (cardCount >= actionData.Count)
					{
						break;
					}
					cardIndex++;
				}
			}
			// Second phase: explicit card targets plus the card of each targeted support. A
			// support whose card is already in Cards is not added a second time.
			List<Card> targetCards = new List<Card>();
			targetCards.AddRange(targetGroup.Cards);
			for (int l = 0; l < targetGroup.Supports.Count; l++)
			{
				if (!targetCards.Contains(targetGroup.Supports[l].Card))
				{
					targetCards.Add(targetGroup.Supports[l].Card);
				}
			}
			for (int c = 0; c < targetCards.Count; c++)
			{
				Card targetCard = targetCards[c];
				LocationType locationType = targetCard.Location;
				// Battlefield cards are not staged. The move loop below accepts Battlefield as
				// well as Staging, so these cards go straight to their destination from there.
				if (locationType == LocationType.Battlefield)
				{
					continue;
				}
				// Library cards headed for the graveyard get their art loaded before they are
				// staged and moved.
				if (actionData.LocationType == LocationType.Graveyard && locationType == LocationType.Library)
				{
					targetCard.Owner.CardController.LoadCardArt(targetCard);
				}
				// A hand card's mini view is hidden for the length of the discard VFX and restored
				// afterwards. The null checks cover cards that have no mini view in the hand.
				if (locationType == LocationType.Hand)
				{
					UGUIMiniCardView cardView = targetCard.Controller.CardController.MiniCardHandView.GetMiniCardView(targetCard);
					if (cardView != null)
					{
						cardView.Hide(true);
					}
					CoreTask task = CoreTask.Wrap(VFXFactory.Instance.DoDiscardVFX(targetCard, 0f));
					if (task.Prime())
					{
						yield return CoroutineHelper.Instance.StartCoroutine(task);
					}
					if (cardView != null)
					{
						cardView.Hide(false);
					}
				}
				// Every target that is not on the battlefield is parked in its owner's staging
				// zone. Both the move loop and the cleanup loop further down only act on cards
				// whose Location is Staging (or Battlefield for the move loop).
				targetCard.Owner.Player.Staging.AddCard(targetCard);
			}
			// Targeted creatures that are not on the battlefield are parked in staging the same
			// way, ready for the creature phase.
			for (int k = 0; k < targetGroup.Creatures.Count; k++)
			{
				Card pCard = targetGroup.Creatures[k].Card;
				LocationType pePreviousLocation = pCard.Location;
				if (pePreviousLocation != LocationType.Battlefield)
				{
					if (pePreviousLocation == LocationType.Graveyard && pePreviousLocation == LocationType.Hand)
					{
						UGUIMiniCardView cardView = pCard.Controller.CardController.MiniCardHandView.GetMiniCardView(pCard);
						if (cardView != null)
						{
							cardView.Hide(true);
						}
						CoreTask task = CoreTask.Wrap(VFXFactory.Instance.DoDiscardVFX(pCard, 0f));
						if (task.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(task);
						}
						if (cardView != null)
						{
							cardView.Hide(false);
						}
					}
					pCard.Owner.Player.Staging.AddCard(pCard);
				}
			}
			// When both the source and the destination are the library, the targets are processed
			// in reverse order. For [A, B, C], C is moved first and A last.
			if (actionData.LocationType == LocationType.Library && actionData.TargetFilter.LocationType == LocationType.Library)
			{
				targetCards.Reverse();
			}
			CoreTask pMoveCardTask;
			// Third phase. Only staged or battlefield cards are moved, and a target in any other
			// zone goes straight to the replenish check at the end of the iteration.
			for (int c = 0; c < targetCards.Count; c++)
			{
				Card targetCard = targetCards[c];
				if (targetCard.Location == LocationType.Staging || targetCard.Location == LocationType.Battlefield)
				{
					// Supports with CantBeDestroyed stay where they are for every destination. If
					// staged, they are moved later by the cleanup loop.
					if (targetCard.IsSupport && targetCard.HasCantBeDestroyed)
					{
						continue;
					}
					// Exile is used when it is asked for, and also when a token or copy is sent to
					// the library, so those cards end in exile instead of the library.
					bool bShouldExile = false;
					if (actionData.LocationType == LocationType.Exile)
					{
						bShouldExile = true;
					}
					else if (actionData.LocationType == LocationType.Library && (targetCard.IsToken || targetCard.IsCopy))
					{
						bShouldExile = true;
					}
					if (bShouldExile)
					{
						// A card that can't be exiled is left alone. A staged one is then moved by
						// the cleanup loop to the zone named by the filter's location.
						if (targetCard.HasCantBeExiled)
						{
							continue;
						}
						lMoveData.Add(new MoveCardAction.MoveData(targetCard, LocationType.Exile));
						pMoveCardTask = CoreTask.Wrap(targetCard.Owner.CardController.DoMoveCardToExile(targetCard, null, false, true));
						if (pMoveCardTask.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
						}
					}
					else if (actionData.LocationType == LocationType.Graveyard)
					{
						lMoveData.Add(new MoveCardAction.MoveData(targetCard, LocationType.Graveyard));
						pMoveCardTask = CoreTask.Wrap(targetCard.Owner.CardController.DoMoveCardToGraveyard(targetCard, actionData.PositionInStack, true, true));
						if (pMoveCardTask.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
						}
					}
					else if (actionData.LocationType == LocationType.Library)
					{
						lMoveData.Add(new MoveCardAction.MoveData(targetCard, LocationType.Library));
						pMoveCardTask = CoreTask.Wrap(targetCard.Owner.CardController.DoMoveCardToLibrary(targetCard, actionData.PositionInStack));
						if (pMoveCardTask.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
						}
						// Healing runs only if the card still has a game object after the move,
						// and it also heals the other side of a double-sided creature.
						if (targetCard.gameObject != null && targetCard.IsCreature)
						{
							Creature creature = targetCard.GetComponent<Creature>();
							creature.Heal();
							DoubleSidedBase transformEffect = creature.GetComponent<DoubleSidedBase>();
							if (transformEffect != null)
							{
								transformEffect.SourceCard.GetComponent<Creature>().Heal();
							}
						}
					}
					else if (actionData.LocationType == LocationType.Hand)
					{
						// The move goes ahead when the action is forced, or when the hand has room
						// and the card isn't a token. A forced token still enters this branch but
						// is skipped just below and stays in staging. A full hand with
						// ForcedAction false falls to the support branch.
						int iHandCount = targetCard.Owner.Player.Hand.Count;
						bool isToken = targetCard.IsToken;
						if (actionData.ForcedAction || (iHandCount < Constants.kMaxHandSize && !isToken))
						{
							if (isToken)
							{
								continue;
							}
							lMoveData.Add(new MoveCardAction.MoveData(targetCard, LocationType.Hand));
							CardController ownerCardController = targetCard.Owner.CardController;
							// Creatures taken from the battlefield play the return-to-hand VFX
							// before the actual zone change.
							if (actionData.TargetFilter.LocationType == LocationType.Battlefield && targetCard.IsCreature)
							{
								CoreTask task = CoreTask.Wrap(VFXFactory.DoReturnToHand(targetCard));
								if (task.Prime())
								{
									yield return CoroutineHelper.Instance.StartCoroutine(task);
								}
							}
							// triggerFetch is set only when the filter's source is the library,
							// and it is passed to DoMoveCardToHand.
							bool triggerFetch = actionData.TargetFilter.LocationType == LocationType.Library;
							pMoveCardTask = CoreTask.Wrap(targetCard.Owner.CardController.DoMoveCardToHand(targetCard, actionData.ExtraBoolValue, triggerFetch));
							if (pMoveCardTask.Prime())
							{
								yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
							}
							if (targetCard.gameObject != null && targetCard.IsCreature)
							{
								Creature component = targetCard.GetComponent<Creature>();
								component.Heal();
								DoubleSidedBase doubleSidedBase = component.GetComponent<DoubleSidedBase>();
								if (doubleSidedBase != null)
								{
									doubleSidedBase.SourceCard.GetComponent<Creature>().Heal();
								}
							}
							// A library-sourced move with TriggerDraw also fires OnDrawCard
							// triggered abilities, using the action's own event data.
							if (actionData.TargetFilter.LocationType == LocationType.Library && actionData.TriggerDraw)
							{
								pMoveCardTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityEventData, TriggerType.OnDrawCard, true));
								if (pMoveCardTask.Prime())
								{
									yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
								}
							}
							// Uses the owner's CardController captured before the move, so the
							// owner's view refreshes even if the card's controller changed.
							ownerCardController.UpdateView(true);
						}
						else if (targetCard.IsSupport && targetCard.Location == LocationType.Battlefield)
						{
							// Reached when the hand refused the card and it is a battlefield
							// support. Unless it can't be destroyed, a destroy trail plays and the
							// support goes to its controller's graveyard at the last stack
							// position.
							if (targetCard.IsSupport && targetCard.HasCantBeDestroyed)
							{
								continue;
							}
							lMoveData.Add(new MoveCardAction.MoveData(targetCard, LocationType.Battlefield));
							yield return VFXFactory.CreateDestroyTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetCardPosition(targetCard));
							pMoveCardTask = CoreTask.Wrap(targetCard.Controller.CardController.DoMoveCardToGraveyard(targetCard, StackPosition.Last, true, true));
							if (pMoveCardTask.Prime())
							{
								yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
							}
						}
					}
					else if (actionData.LocationType != LocationType.Battlefield)
					{
						// Swap and OutOfGame are direct Player calls with no coroutine or MoveData
						// record. Any other non-battlefield destination leaves the card where it
						// is.
						if (actionData.LocationType == LocationType.Swap)
						{
							targetCard.Controller.CardController.Player.MoveCardToSwap(targetCard);
						}
						else if (actionData.LocationType == LocationType.OutOfGame)
						{
							targetCard.Controller.CardController.Player.MoveCardToOutOfGame(targetCard);
						}
					}
					else
					{
						lMoveData.Add(new MoveCardAction.MoveData(targetCard, LocationType.Battlefield));
						// The card is cast back onto the battlefield. doCastAbility is true only
						// for spells, so only a spell runs its cast ability here.
						bool doCastAbility = targetCard.IsSpell;
						if (targetCard.IsCreature)
						{
							Creature component = targetCard.GetComponent<Creature>();
							component.Heal();
							DoubleSidedBase doubleSidedBase = component.GetComponent<DoubleSidedBase>();
							if (doubleSidedBase != null)
							{
								doubleSidedBase.SourceCard.GetComponent<Creature>().Heal();
							}
						}
						// clearMana is true only for cards that came from the graveyard. The whole
						// clear step is skipped when ExtraBoolValue is set.
						bool clearMana = targetCard.PreviousLocation == LocationType.Graveyard;
						if (!actionData.ExtraBoolValue)
						{
							pMoveCardTask = CoreTask.Wrap(targetCard.Owner.CardController.DoClearCard(targetCard, clearMana));
							if (pMoveCardTask.Prime())
							{
								yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
							}
						}
						targetCard.Owner.CardController.LoadCardArt(targetCard);
						pMoveCardTask = CoreTask.Wrap(targetCard.Owner.CardController.DoCastCard(targetCard, true, doCastAbility, true, actionData.GetReinforcementCountParameter()));
						if (pMoveCardTask.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
						}
					}
					// A card whose previous location is the graveyard fires OnLeaveGraveyard with
					// itself as the trigger card. This uses a clone so the shared event data's
					// TriggerCard is left unchanged.
					LocationType previousLocation = targetCard.PreviousLocation;
					if (previousLocation == LocationType.Graveyard)
					{
						AbilityEventData pTriggerEvent = abilityEventData.Clone();
						pTriggerEvent.TriggerCard = targetCard;
						pMoveCardTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(pTriggerEvent, TriggerType.OnLeaveGraveyard, true));
						if (pMoveCardTask.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
						}
					}
				}
				// Runs for every target, moved or not. If the card came from its controller's
				// library and the library needs replenishing, it is regenerated.
				if (targetCard.Controller.Player.Library.ShouldReplenishLibrary(actionData.TargetFilter, actionData.Count, null, abilityEventData) && targetCard.PreviousLocation == LocationType.Library)
				{
					targetCard.Controller.Player.GenerateLibraryCards();
				}
			}
			// Set when a creature is destroyed by damage instead of being moved, so a single
			// discard sweep runs after the whole creature loop.
			bool destroyedCard = false;
			// Fourth phase: targeted creatures that are in staging or on the battlefield. Each is
			// healed, along with any double-sided source, before its move.
			for (int k = 0; k < targetGroup.Creatures.Count; k++)
			{
				Card pCard = targetGroup.Creatures[k].Card;
				if (pCard.Location != LocationType.Staging && pCard.Location != LocationType.Battlefield)
				{
					continue;
				}
				targetGroup.Creatures[k].Heal();
				DoubleSidedBase transformEffect = targetGroup.Creatures[k].GetComponent<DoubleSidedBase>();
				if (transformEffect != null)
				{
					transformEffect.SourceCard.GetComponent<Creature>().Heal();
				}
				// OnLeaveGraveyard fires here only for destinations other than the graveyard,
				// using a cloned event with this creature as the trigger card.
				if (actionData.LocationType != LocationType.Graveyard && pCard.PreviousLocation == LocationType.Graveyard)
				{
					AbilityEventData pTriggerEvent = abilityEventData.Clone();
					pTriggerEvent.TriggerCard = pCard;
					CoreTask task = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(pTriggerEvent, TriggerType.OnLeaveGraveyard, true));
					if (task.Prime())
					{
						yield return CoroutineHelper.Instance.StartCoroutine(task);
					}
				}
				switch (actionData.LocationType)
				{
				case LocationType.Exile:
				{
					if (pCard.HasCantBeExiled)
					{
						continue;
					}
					lMoveData.Add(new MoveCardAction.MoveData(pCard, LocationType.Exile));
					pMoveCardTask = CoreTask.Wrap(pCard.Owner.CardController.DoMoveCardToExile(pCard, null, false, true));
					if (pMoveCardTask.Prime())
					{
						yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
					}
					break;
				}
				case LocationType.Graveyard:
					lMoveData.Add(new MoveCardAction.MoveData(pCard, LocationType.Graveyard));
					pMoveCardTask = CoreTask.Wrap(pCard.Owner.CardController.DoMoveCardToGraveyard(pCard, actionData.PositionInStack, true, true));
					if (pMoveCardTask.Prime())
					{
						yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
					}
					break;
				case LocationType.OutOfGame:
					pCard.Controller.CardController.Player.MoveCardToOutOfGame(pCard);
					pCard.Controller.CardController.UpdateView(false);
					break;
				case LocationType.Swap:
					lMoveData.Add(new MoveCardAction.MoveData(pCard, LocationType.Swap));
					pCard.Controller.CardController.Player.MoveCardToSwap(pCard);
					pCard.Controller.CardController.UpdateView(false);
					break;
				case LocationType.Hand:
				{
					// A token headed for hand is destroyed, and so is any creature whose owner's
					// hand is full unless the action is forced. Otherwise it plays the
					// return-to-hand VFX and moves.
					bool bShouldDestroy = false;
					if (targetGroup.Creatures[k].IsToken)
					{
						bShouldDestroy = true;
					}
					else if (pCard.Owner.Player.Hand.Count >= Constants.kMaxHandSize && !actionData.ForcedAction)
					{
						bShouldDestroy = true;
					}
					if (bShouldDestroy)
					{
						yield return VFXFactory.CreateDestroyTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetCardPosition(pCard));
						// Lethal damage is built from the creature's current toughness, so a 2/3
						// takes 3. The pooled instance is released after the damage coroutine
						// finishes.
						DamageInstance damageInstance = DamageInstance.CreateFromPool(targetGroup.Creatures[k].CurrentToughness);
						pMoveCardTask = CoreTask.Wrap(targetGroup.Creatures[k].DoTakeDamage(damageInstance, abilityEventData.SourceController, abilityEventData.SourceCard, true, true, false));
						if (pMoveCardTask.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
						}
						damageInstance.Release();
						damageInstance = null;
						destroyedCard = true;
					}
					else
					{
						lMoveData.Add(new MoveCardAction.MoveData(pCard, LocationType.Hand));
						pMoveCardTask = CoreTask.Wrap(VFXFactory.DoReturnToHand(pCard));
						if (pMoveCardTask.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
						}
						pMoveCardTask = CoreTask.Wrap(pCard.Owner.CardController.DoMoveCardToHand(pCard, actionData.ExtraBoolValue));
						if (pMoveCardTask.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
						}
					}
					break;
				}
				case LocationType.Library:
					// Tokens sent to the library are destroyed with the same toughness-sized
					// damage, while other creatures go to the library at PositionInStack.
					if (targetGroup.Creatures[k].IsToken)
					{
						yield return VFXFactory.CreateDestroyTrail(GetTrailOrigin(abilityEventData), VFXFactory.GetCardPosition(pCard));
						DamageInstance damageInstance = DamageInstance.CreateFromPool(targetGroup.Creatures[k].CurrentToughness);
						pMoveCardTask = CoreTask.Wrap(targetGroup.Creatures[k].DoTakeDamage(damageInstance, abilityEventData.SourceController, abilityEventData.SourceCard, true, true, false));
						if (pMoveCardTask.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
						}
						damageInstance.Release();
						damageInstance = null;
						destroyedCard = true;
					}
					else
					{
						lMoveData.Add(new MoveCardAction.MoveData(pCard, LocationType.Library));
						pMoveCardTask = CoreTask.Wrap(pCard.Owner.CardController.DoMoveCardToLibrary(pCard, actionData.PositionInStack));
						if (pMoveCardTask.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
						}
					}
					break;
				case LocationType.Battlefield:
					lMoveData.Add(new MoveCardAction.MoveData(pCard, LocationType.Battlefield));
					// With DontActivateEnterBattlefield set, the creature is cast with all three
					// flags false and without a clear. Otherwise it is cleared by its controller
					// first and then cast by its owner.
					if (actionData.DontActivateEnterBattlefield)
					{
						pMoveCardTask = CoreTask.Wrap(pCard.Owner.CardController.DoCastCard(pCard, false, false, false, actionData.GetReinforcementCountParameter()));
						if (pMoveCardTask.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
						}
					}
					else
					{
						pMoveCardTask = CoreTask.Wrap(pCard.Controller.CardController.DoClearCard(pCard));
						if (pMoveCardTask.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
						}
						pMoveCardTask = CoreTask.Wrap(pCard.Owner.CardController.DoCastCard(pCard, true, false, true, actionData.GetReinforcementCountParameter()));
						if (pMoveCardTask.Prime())
						{
							yield return CoroutineHelper.Instance.StartCoroutine(pMoveCardTask);
						}
					}
					break;
				}
			}
			if (destroyedCard)
			{
				// Runs once after all creatures are processed, so every creature destroyed above
				// is discarded in one pass.
				CoreTask destroyTask = CoreTask.Wrap(GameController.DoDiscardDestoyedCreatures());
				if (destroyTask.Prime())
				{
					yield return CoroutineHelper.Instance.StartCoroutine(destroyTask);
				}
			}
			// Static abilities are re-evaluated after all moves and before leftover staged cards
			// are placed.
			CoreTask taskStatic = CoreTask.Wrap(GameController.Instance.DoStaticAbilities());
			if (taskStatic.Prime())
			{
				yield return CoroutineHelper.Instance.StartCoroutine(taskStatic);
			}
			// Cleanup for target cards still in staging, for example one that couldn't be exiled
			// or a forced token refused by the hand. They move at once, with no animation, to the
			// zone named by the filter's location; a Battlefield filter sends them to the
			// graveyard.
			for (int c = 0; c < targetCards.Count; c++)
			{
				Card pCard = targetCards[c];
				if (pCard.Location != LocationType.Staging)
				{
					continue;
				}
				LocationType previousLocation = pCard.PreviousLocation;
				// Library-sourced cards may trigger a library regeneration before being placed,
				// using the same check as in the move loop.
				if (previousLocation == LocationType.Library && pCard.Controller.Player.Library.ShouldReplenishLibrary(actionData.TargetFilter, actionData.Count, null, abilityEventData) && pCard.PreviousLocation == LocationType.Library)
				{
					pCard.Controller.Player.GenerateLibraryCards();
				}
				switch (actionData.TargetFilter.LocationType)
				{
				case LocationType.Library:
					lMoveData.Add(new MoveCardAction.MoveData(pCard, LocationType.Library));
					pCard.Owner.Player.MoveCardToLibrary(pCard, StackPosition.Last);
					break;
				case LocationType.Hand:
					lMoveData.Add(new MoveCardAction.MoveData(pCard, LocationType.Hand));
					pCard.Owner.Player.MoveCardToHand(pCard);
					break;
				case LocationType.Graveyard:
					lMoveData.Add(new MoveCardAction.MoveData(pCard, LocationType.Graveyard));
					pCard.Owner.Player.MoveCardToGraveyard(pCard, StackPosition.Last);
					break;
				case LocationType.Battlefield:
					lMoveData.Add(new MoveCardAction.MoveData(pCard, LocationType.Battlefield));
					pCard.Owner.Player.MoveCardToGraveyard(pCard, StackPosition.Last);
					break;
				case LocationType.OutOfGame:
					pCard.Owner.Player.MoveCardToOutOfGame(pCard);
					break;
				case LocationType.Swap:
					lMoveData.Add(new MoveCardAction.MoveData(pCard, LocationType.Swap));
					pCard.Owner.Player.MoveCardToSwap(pCard);
					break;
				}
			}
			// The same cleanup for staged creatures, covering only the library, hand, graveyard
			// and battlefield filter locations; others stay in staging.
			for (int k = 0; k < targetGroup.Creatures.Count; k++)
			{
				Creature pCreature = targetGroup.Creatures[k];
				if (pCreature.Card.Location != LocationType.Staging)
				{
					continue;
				}
				switch (actionData.TargetFilter.LocationType)
				{
				case LocationType.Library:
					lMoveData.Add(new MoveCardAction.MoveData(pCreature.Card, LocationType.Library));
					pCreature.Card.Owner.Player.MoveCardToLibrary(pCreature.Card, StackPosition.Last);
					break;
				case LocationType.Hand:
					lMoveData.Add(new MoveCardAction.MoveData(pCreature.Card, LocationType.Hand));
					pCreature.Card.Owner.Player.MoveCardToHand(pCreature.Card);
					break;
				case LocationType.Graveyard:
					lMoveData.Add(new MoveCardAction.MoveData(pCreature.Card, LocationType.Graveyard));
					pCreature.Card.Owner.Player.MoveCardToGraveyard(pCreature.Card, StackPosition.Last);
					break;
				case LocationType.Battlefield:
					lMoveData.Add(new MoveCardAction.MoveData(pCreature.Card, LocationType.Battlefield));
					pCreature.Card.Owner.Player.MoveCardToGraveyard(pCreature.Card, StackPosition.Last);
					break;
				}
			}
			// Every log entry names the ability's controlling player, whichever player owns the
			// moved card.
			Player pSourcePlayer = abilityEventData.SourceController.Player;
			foreach (MoveCardAction.MoveData moveData in lMoveData)
			{
				LocationType eSourceLocation = moveData.m_eSourceLocation;
				LocationType eDestinationLocation = moveData.m_eDestinationLocation;
				// Records whose source and destination match are not logged. A Staging source is
				// replaced by the card's PreviousLocation at logging time, and that replaced value
				// also picks the change handler below.
				if (eDestinationLocation != eSourceLocation)
				{
					if (eSourceLocation == LocationType.Staging)
					{
						eSourceLocation = moveData.m_pCard.PreviousLocation;
					}
					CombatLog.Instance.LogMoveCard(moveData.m_pCard, pSourcePlayer, eSourceLocation, eDestinationLocation);
				}
				// Every recorded card is added to the result group, including unlogged ones. A
				// card recorded twice, such as one moved and then placed again by cleanup, is
				// added twice.
				abilityEventData.TargetGroupResult.Cards.Add(moveData.m_pCard);
				if (eSourceLocation == LocationType.Graveyard)
				{
					moveData.m_pCard.Controller.CardController.OnGraveyardChange(moveData.m_pCard);
				}
				else if (eSourceLocation == LocationType.Exile)
				{
					moveData.m_pCard.Controller.CardController.OnExileChange(moveData.m_pCard);
				}
			}
			// OnSurveil fires once, after all moves, when a multi-pick with an ActionFilter sent
			// library cards to the graveyard. The cloned event uses the ability's card as the
			// trigger card and clears SourceCard.
			if (actionData.TargetType == TargetType.PickMultiple && actionData.LocationType == LocationType.Graveyard && actionData.ActionFilter != null && actionData.TargetFilter.LocationType == LocationType.Library)
			{
				AbilityEventData pOnSurveyEventData = abilityEventData.Clone();
				pOnSurveyEventData.TriggerCard = abilityEventData.SourceCard;
				pOnSurveyEventData.SourceCard = null;
				CoreTask task = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(pOnSurveyEventData, TriggerType.OnSurveil, true));
				if (task.Prime())
				{
					yield return CoroutineHelper.Instance.StartCoroutine(task);
				}
			}
		}
	}
}
