/*
 * Finds game targets (creatures, supports, cards in zones, and players) that match a FilterData,
 * as the shared base of a Unity selector component. Each public Select* method creates a new
 * SelectionRequest, stores it as the current request, wraps the matching Do* coroutine in a
 * CoreTask, starts it when Prime returns true, and returns that same request. The coroutine then
 * fills the request's lists and sets its Status. The Get*WithFilter helpers gather candidates by
 * ControlType and location, remove non-matching entries in place, and order the survivors with
 * SortTarget. The First, Last and Random variants then take slices of those ordered lists.
 * Subclasses supply interactive picking through DoSelectOne and DoPickOne, and the OnSelect and
 * OnCancelSelect callbacks write player input into the current request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Core;
using PRIDEREN.Abilities;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using PRIDEREN.Utilities;
using PRIDEREN.Service;

namespace PRIDEREN.Selectors {
/// <summary>
/// Abstract MonoBehaviour base for selectors. Every Select* entry point overwrites the current
/// request, so UI callbacks always write into whichever request was created most recently.
/// </summary>
public abstract class SelectorBase: CoreMonoBehaviour {
	/************************* Instance Variables *************************/
	protected SelectionRequest _selectionRequest;
	/// <summary>
	/// Event context passed to every comparison Check call below, so filter thresholds can resolve
	/// against the ability event that started the selection. It stays null until
	/// SetAbilityEventData is called.
	/// </summary>
	protected AbilityEventData m_pAbilityEventData;
	
	/************************* Properties *************************/
	public SelectionRequest SelectionRequest { get {return _selectionRequest; } set {_selectionRequest = value;}}
	
	// ------------------------------------------------------------
	//  Method
	// ------------------------------------------------------------

	protected abstract IEnumerator DoSelectOne (SelectionRequest pRequest, FilterData pFilterData,PlayerController pPlayerController, Card pCard, ActionData pActionData, bool bExcludeSelf, int iMinPickValue, int iMaxPickValue, int iNumCardsToPick, bool bCancelable, string sTitle, string sDescription, string sPlaneswalkerAbilityTitle, bool bCharmedCreatureSelectable);
	
	/// <summary>
	/// Subclass hook for the pick-one flow. SelectPickOne wraps it in a CoreTask with the request
	/// it creates, and the implementation is expected to fill that request.
	/// </summary>
	protected abstract IEnumerator DoPickOne (SelectionRequest pRequest, FilterData pFilterData,PlayerController pPlayerController, Card pCard, ActionData pActionData, int iMinPickValue, int iMaxPickValue, int iNumCardsToPick, bool bCancelable, string sTitle, string sDescription, string sPlaneswalkerAbilityTitle);
	
	/// <summary>
	/// Empty by default. OnCancelSelect calls Hide, so an override here also runs on cancel.
	/// </summary>
	public virtual void Show () {}
	
	public virtual void Hide () {}

	// ------------------------------------------------------------
	//  Ability Event Data & Selection handling
	// ------------------------------------------------------------
	
	public void SetAbilityEventData (AbilityEventData pAbilityEventData) {
		m_pAbilityEventData = pAbilityEventData;
	}

	/// <summary>
	/// Returns whatever SetAbilityEventData stored last. Every filter Check in this class reads it
	/// through this accessor.
	/// </summary>
	public AbilityEventData GetAbilityEventData () {
		return m_pAbilityEventData;
	}
	
	protected virtual void Start () {}
	
	protected virtual void OnDestroy () {}
	
	/// <summary>
	/// UI callback receiving a boxed Player. It stores the matching PlayerController, looked up by
	/// the player's Id, rather than the Player itself. Input that arrives while no request exists
	/// is dropped.
	/// </summary>
	public void OnSelectPlayer (object obj) {
		Player player = (Player)obj;
		if (_selectionRequest != null) _selectionRequest.Players.Add (GameController.Instance.GetPlayerController(player.Id));
	}

	/// <summary>
	/// The same pattern as the player callback, but for creatures. The support and card callbacks
	/// below follow it too: cast the boxed object, then append it to the current request's list
	/// when a request exists.
	/// </summary>
	public void OnSelectCreature (object obj) {
		Creature creature = (Creature)obj;
		if (_selectionRequest != null) _selectionRequest.Creatures.Add(creature);
	}

	public void OnSelectSupport (object obj) {
		Support support = (Support)obj;
		if (_selectionRequest != null) _selectionRequest.Supports.Add(support);
	}

	public void OnSelectCard (object obj) {
		Card card = (Card)obj;
		if (_selectionRequest != null) _selectionRequest.Cards.Add(card);
	}

	/// <summary>
	/// Hides the UI before flagging the request as canceled, so whoever polls the request sees
	/// Canceled set after the selector is already hidden.
	/// </summary>
	public virtual void OnCancelSelect () {
		Hide();
		if (_selectionRequest != null) _selectionRequest.Canceled = true;
	}
	
	// Perform basic filtering to get list of creatures that satify filter
	protected List<Creature> GetCreaturesWithFilter (PlayerController playerController, FilterData filterData, bool isAOE = false, Card  excludedCard = null) {
		// The next player is resolved before the null checks, and only when a controller exists.
		// The DontControl and both-sides branches read from this player.
		PlayerController nextPlayerController = (playerController != null) ? GameController.Instance.GetNextPlayerController(playerController.Player.Id) : null;
		
		List<Creature> creatures = new List<Creature>();
		
		// With no filter or no controller there is nothing to search, so an empty list is returned
		// rather than null.
		if (filterData == null || playerController == null) return creatures;
		
		// Control searches only the given player's battlefield, DontControl searches only the next
		// player's, and any other ControlType concatenates both, own creatures first.
		if (filterData.ControlType == ControlType.Control) {
			creatures.AddRange(playerController.BattlefieldController.GetCreatures());
		} else if (filterData.ControlType == ControlType.DontControl) {
			creatures.AddRange(nextPlayerController.BattlefieldController.GetCreatures());
		} else {
			creatures.AddRange(playerController.BattlefieldController.GetCreatures());
			creatures.AddRange(nextPlayerController.BattlefieldController.GetCreatures());	
		}
		
		return GetCreaturesWithFilter(creatures, playerController, filterData, isAOE, excludedCard);
	}

	/// <summary>
	/// Filters the given list in place and returns that same list. DoSelectDualFilterCount relies
	/// on this to narrow request.Creatures directly. Each failed criterion removes the creature and
	/// steps i back so that the element shifted into slot i is examined next.
	/// </summary>
	protected List<Creature> GetCreaturesWithFilter (List<Creature> creatures, PlayerController playerController, FilterData filterData, bool isAOE = false, Card excludedCard = null) {
		PlayerController nextPlayerController = GameController.Instance.GetNextPlayerController(playerController.Player.Id);
	
		for (int i=0; i<creatures.Count; i++) {
			// Or keeps creatures having any listed evergreen, Non keeps creatures having none of
			// them, and And keeps only creatures having all of them.
			if (filterData.EvergreenTypeFilter != null) {
				if ((filterData.EvergreenTypeFilter.Operator == BooleanOperator.Or && !creatures[i].HasAnyEvergreens(filterData.EvergreenTypeFilter.EvergreenTypes))
				 || (filterData.EvergreenTypeFilter.Operator == BooleanOperator.Non && creatures[i].HasAnyEvergreens(filterData.EvergreenTypeFilter.EvergreenTypes))
				 || (filterData.EvergreenTypeFilter.Operator == BooleanOperator.And && !creatures[i].HasAllEvergreens(filterData.EvergreenTypeFilter.EvergreenTypes)))
				{
					// With [A, B, C], removing A at i = 0 leaves i = -1, and the loop's i++ brings
					// it back to 0, which now holds B, so no element is skipped.
					creatures.RemoveAt(i--);
					continue;
				}
			}
			
			if (creatures.Count <= 0)		continue;
			
			if (i < 0)				continue;
			
			// The chain runs in order: card id, then mana colour, then subtype, then hexproof. The
			// first failure removes the creature, and only survivors reach the numeric checks in
			// the else block.
			if (!creatures[i].Card.SatisfiesFilter(filterData.CardId)) {
				creatures.RemoveAt(i--);
			}
			else if (filterData.ManaColorFilter != null && !creatures[i].GetComponent<Mana>().ContainsAnyColor(filterData.ManaColorFilter.ManaColors, filterData.ManaColorFilter.Operator)) {
				creatures.RemoveAt(i--);
			}
			else if (!creatures[i].Card.SatisfiesFilter(filterData.CardSubTypeFilter)) {
				creatures.RemoveAt(i--);
			}
			else if (creatures[i].IsHexproofActive && creatures[i].Card.Owner == nextPlayerController && !creatures[i].HasCharmed && !isAOE) {
				creatures.RemoveAt(i--);
			}
			else {
				// UseBaseStatsComparison switches the comparison to the printed base stats. For
				// example, a creature with base power 2 and current power 4 fails a power at most
				// 3 check only when current stats are used.
				int compareCreaturePower = filterData.UseBaseStatsComparison ? creatures[i].Stats.BasePower : creatures[i].CurrentPower;
				if (filterData.Power != null && !filterData.Power.Check(compareCreaturePower, GetAbilityEventData())) {
					creatures.RemoveAt(i--);
					continue;
				}
				
				int compareCreatureToughness = filterData.UseBaseStatsComparison ? creatures[i].Stats.BaseToughness : creatures[i].CurrentToughness;
				if (filterData.Toughness != null && !filterData.Toughness.Check(compareCreatureToughness, GetAbilityEventData())) {
					creatures.RemoveAt(i--);
					continue;
				}	
				
				if (filterData.ConvertedCost != null && !filterData.ConvertedCost.Check(creatures[i].Card.Mana.ConvertedCastingCost, GetAbilityEventData())) {
					creatures.RemoveAt(i--);
					continue;
				}
				
				if (filterData.ConvertedCostRemaining != null && !filterData.ConvertedCostRemaining.Check(creatures[i].Card.Mana.ConvertedCastingCostRemaining, GetAbilityEventData())) {
					creatures.RemoveAt(i--);
					continue;
				}
				
				if (filterData.ConvertedCostAccumulated != null && !filterData.ConvertedCostAccumulated.Check(creatures[i].Card.Mana.ConvertedCastingCostAccumulated, GetAbilityEventData())) {
					creatures.RemoveAt(i--);
					continue;
				}

				if (!creatures[i].Card.SatisfiesFilter(filterData.BuffedFilterType)) {
					creatures.RemoveAt(i--);
					continue;
				}
				
				if (!creatures[i].Card.SatisfiesFilter(filterData.HistoricFilterType)) {
					creatures.RemoveAt(i--);
					continue;
				}
				
				if (!creatures[i].Card.SatisfiesFilter(filterData.AutoCastFilterType)) {
					creatures.RemoveAt(i--);
					continue;
				}

				if (!creatures[i].Card.SatisfiesFilter(filterData.ReadyToCastFilterType)) {
					creatures.RemoveAt(i--);
					continue;
				}

				// The reinforcement total is summed across all Reinforced components. For example,
				// two components with ReinforceCount 2 and 1 give 3, which is then checked against
				// the filter.
				if (filterData.NumberOfReinforcements != null) {
					Creature creature = creatures[i];

					int nReinforcementCount = 0;
					Reinforced[] reinforcements = creature.GetComponents<Reinforced>();
					for (int n = 0; n < reinforcements.Length; n++) {
						nReinforcementCount += reinforcements[n].ReinforceCount;
					}

					if (!filterData.NumberOfReinforcements.Check(nReinforcementCount, GetAbilityEventData())) {
						creatures.RemoveAt(i--);
						continue;
					}
				}
				
				// Exclusion matches by title, not by instance, so every creature sharing the
				// excluded card's title is removed, including copies.
				if (excludedCard != null && string.Equals(creatures[i].Card.Data.Title, excludedCard.Data.Title)) {
					creatures.RemoveAt(i--);
					continue;
				}
			}
		}

		// The survivors are reordered by the filter's sort keys. When there are no keys or fewer
		// than two targets, the order stays as gathered.
		SortTarget(creatures, filterData.SortParams, filterData.UseBaseStatsComparison);
		return creatures;
	}

	/// <summary>
	/// Candidate players are picked by ControlType in the same way as creatures. The given
	/// controller itself is never removed afterwards.
	/// </summary>
	protected List<PlayerController> GetPlayersWithFilter (PlayerController controller, FilterData filterData, bool isAoE = false) {
		List<PlayerController> players = new List<PlayerController>();
		
		if (filterData.ControlType == ControlType.Control) {
			players.Add(controller);
		} else if (filterData.ControlType == ControlType.DontControl) {
			players.Add(GameController.Instance.GetNextPlayerController(controller.Player.Id));
		} else {
			players.Add(controller);
			players.Add(GameController.Instance.GetNextPlayerController(controller.Player.Id));
		}
		// Remove opponent player if filter applys
		
		for (int i=0; i<players.Count; i++) {
			// The other player is dropped when they have hexproof and the selection is not AoE.
			if (players[i] != controller && players[i].HasHexproof && !isAoE) {
				players.RemoveAt(i--);
				continue;
			}
		}

		return players;
	}

	/// <summary>
	/// True when at least one card in the filter's location passes the filter. No excluded card and
	/// no additive filter are applied here.
	/// </summary>
	public bool EvaluatePickOne (FilterData filter, PlayerController controller) {
		List<Card> cards = GetCardsWithFilter(controller, filter, null);
		
		return (cards.Count > 0);
	}
	
	/// <summary>
	/// Reports whether a SelectEach-style selection would find anything, without filling a request.
	/// The branch is chosen by the card-type combination, and when bRemoveHexproofs is set the
	/// candidates are checked with IsTargetSelectable.
	/// </summary>
	public bool EvaluateEach (FilterData filter, ActionData pActionData, PlayerController controller, bool isAoE, bool bRemoveHexproofs) {
		if (filter.LocationType == LocationType.Battlefield) {
			// Supports without Creature. A list with both Support and Creature lands in the next
			// branch regardless of Planeswalker.
			if (filter.CardTypeFilter.CardTypes.Contains(CardType.Support) && !filter.CardTypeFilter.CardTypes.Contains(CardType.Creature)) {
				List<Support> supports = GetSupportsWithFilter (controller, filter, pActionData, null);

				// Remove hexproofed targets if specified
				if (bRemoveHexproofs) {
					for (int i = supports.Count - 1; i >= 0; i--) {
						Support support = supports [i];
						if (!IsTargetSelectable (support.Card, controller)) {
							supports.RemoveAt (i);
						}
					}
				}

				return (supports.Count > 0);
			} else if (filter.CardTypeFilter.CardTypes.Contains(CardType.Support) && filter.CardTypeFilter.CardTypes.Contains(CardType.Creature)) {
				List<Support> supports = GetSupportsWithFilter (controller, filter, pActionData, null);
				List<Creature> creatures = GetCreaturesWithFilter (controller, filter, isAoE, null);
				
				// Remove hexproofed targets if specified
				if (bRemoveHexproofs) {
					for (int i = creatures.Count - 1; i >= 0; i--) {
						Creature creature = creatures [i];
						if (!IsTargetSelectable (creature.Card, controller)) {
							creatures.RemoveAt (i);
						}
					}
				}
				
				return (creatures.Count > 0 || supports.Count > 0);
			} else if (filter.CardTypeFilter.CardTypes.Contains(CardType.Creature) && !filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker)) {
				List<Creature> creatures = GetCreaturesWithFilter (controller, filter, isAoE, null);
				
				// Remove hexproofed targets if specified
				if (bRemoveHexproofs) {
					for (int i = creatures.Count - 1; i >= 0; i--) {
						Creature creature = creatures [i];
						if (!IsTargetSelectable (creature.Card, controller)) {
							creatures.RemoveAt (i);
						}
					}
				}
				
				return (creatures.Count > 0); 
			} else if (filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker) && !filter.CardTypeFilter.CardTypes.Contains(CardType.Creature)) {
				List<PlayerController> players = GetPlayersWithFilter (controller, filter, isAoE);
				return (players.Count > 0); 
			} else if (filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker) && filter.CardTypeFilter.CardTypes.Contains(CardType.Creature)) {
				List<Creature> creatures = GetCreaturesWithFilter (controller, filter, isAoE, null);
				List<PlayerController> players = GetPlayersWithFilter (controller, filter, isAoE);
				
				// Remove hexproofed targets if specified
				if (bRemoveHexproofs) {
					for (int i = creatures.Count - 1; i >= 0; i--) {
						Creature creature = creatures [i];
						if (!IsTargetSelectable (creature.Card, controller)) {
							creatures.RemoveAt (i);
						}
					}
				}

				// Extra creatures matching TargetFilterAdditive are appended without duplicates
				// before counting.
				if (pActionData != null && pActionData.TargetFilterAdditive != null) {
					AddCreatureFilterResult (controller, creatures, pActionData.TargetFilterAdditive);
				}
				
				return (creatures.Count > 0 || players.Count > 0);
			}
		} else {
			// Any non-battlefield location is evaluated as a card search plus the optional
			// additive filter.
			List<Card> cards = GetCardsWithFilter (controller, filter, null);

			if (pActionData != null && pActionData.TargetFilterAdditive != null) {
				AddCardFilterResult (controller, cards, pActionData.TargetFilterAdditive);
			}

			return (cards.Count > 0);
		}

		// Reached only for a battlefield filter whose card types match none of the combinations
		// above, for example an empty type list.
		return false;
	}

	/// <summary>
	/// Non-interactive "all matching targets" selection. The returned request is the one the
	/// coroutine fills, and it also becomes the target of the OnSelect callbacks.
	/// </summary>
	public virtual SelectionRequest SelectEach (FilterData filter, PlayerController controller, ActionData pActionData, Card sourceCard, bool excludeSourceCard, bool optional, string title = null, string description = null, string planeswalkerAbilityTitle = null) {
		_selectionRequest = new SelectionRequest();
		CoreTask task = CoreTask.Wrap(DoSelectEach(_selectionRequest, filter, controller, pActionData, sourceCard, excludeSourceCard, optional, title, description, planeswalkerAbilityTitle));

		// The coroutine is started only when Prime returns true. Otherwise the request is returned
		// as Prime left it.
		if (task.Prime()) {
			StartCoroutine(task);
		}
		
		return _selectionRequest;
	}

	/// <summary>
	/// Selects the source card's own creature and/or its controller, depending on the filter's card
	/// types. Status is set to Success even when nothing was added.
	/// </summary>
	protected virtual IEnumerator DoSelectSource (SelectionRequest request, FilterData filter, PlayerController controller, Card card) {
		if (filter != null && filter.CardTypeFilter != null) {
			if (filter.CardTypeFilter.CardTypes.Contains(CardType.Creature)) {
				Creature targetCreature = card.GetComponent<Creature>();
				if (null != targetCreature) {
					request.Creatures.Add(targetCreature);
				}
			}

			// Planeswalker in the filter means the controlling player counts as the source.
			if (filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker)) {
				request.Players.Add(controller);
			}
		}
		
		// Unlike the other coroutines, this one sets no Error status for an empty result.
		request.Status = SelectionStatus.Success;

		yield break;
	}

	/// <summary>
	/// Collects every matching target. Creatures and players are gathered as AoE, so hexproof never
	/// removes them here, and each of creatures, supports and players is added when its type
	/// appears in the filter.
	/// </summary>
	protected virtual IEnumerator DoSelectEach (SelectionRequest request, FilterData filter, PlayerController controller, ActionData pActionData, Card sourceCard = null, bool excludeSourceCard = false, bool optional = false, string title = null, string description = null, string planeswalkerAbilityTitle = null) {
		if (filter.LocationType == LocationType.Battlefield) {
			if (filter.CardTypeFilter.CardTypes.Contains(CardType.Creature)) {
				// Passing true for isAOE keeps hexproof creatures, since every match is taken
				// rather than chosen.
				List<Creature> creatures = GetCreaturesWithFilter(controller, filter, true, null);

				if (pActionData != null && pActionData.TargetFilterAdditive != null) {
					AddCreatureFilterResult (controller, creatures, pActionData.TargetFilterAdditive);
				}

				// Source exclusion here removes the exact creature instance. The Get*WithFilter
				// excludedCard parameter instead removes by title.
				if (excludeSourceCard && null != sourceCard) {
					Creature creature = sourceCard.GetComponent<Creature>();
					if (null != creature) {
						creatures.Remove (creature);
					}
				}

				for (int i=0; i<creatures.Count; i++)
					request.Creatures.Add(creatures[i]);
			}

			// Supports are filtered with null action data, so IsActionToExileSupport is false for
			// this first search. Only the additive search receives pActionData.
			if (filter.CardTypeFilter.CardTypes.Contains(CardType.Support)) {
				List<Support> supports = GetSupportsWithFilter(controller, filter, null, null);

				if (pActionData != null && pActionData.TargetFilterAdditive != null) {
					AddSupportFilterResult(controller, supports, pActionData.TargetFilterAdditive, pActionData);
				}
			    
				if (excludeSourceCard && null != sourceCard) {
					Support support = sourceCard.GetComponent<Support>();
					if (null != support) {
						supports.Remove (support);
					}
				}
				for (int i = 0; i < supports.Count; i++) {
					request.Supports.Add(supports[i]);
				}
			}

			// Players are gathered with AoE true, so the opponent is kept even when hexproofed.
			if (filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker)) {
				List<PlayerController> players = GetPlayersWithFilter(controller, filter, true);
				for (int i=0; i < players.Count; i++) {
					request.Players.Add(players[i]);
				}
			} 
		} else {
			List<Card> cards = GetCardsWithFilter(controller, filter);
			if (pActionData != null && pActionData.TargetFilterAdditive != null) {
				AddCardFilterResult (controller, cards, pActionData.TargetFilterAdditive);
			}

			if (excludeSourceCard && null != sourceCard) {
				cards.Remove (sourceCard);
			}
			request.Cards.AddRange (cards);
		}
		
		// An empty result is reported as Error, so callers can tell "nothing to target" apart from
		// success.
		if (request.TotalTargets <= 0) {
			request.Status = SelectionStatus.Error;
		} else {
			request.Status = SelectionStatus.Success;
		}
		
		yield break;
	}
	
	/// <summary>
	/// Interactive single selection delegated to the subclass's DoSelectOne, with the same create,
	/// wrap, start and return pattern as SelectEach.
	/// </summary>
	public virtual SelectionRequest SelectOne (FilterData pFilterData,PlayerController pPlayerController, Card pCard, ActionData pActionData, bool bExcludeSelf, int iMinPickValue, int iMaxPickValue, int iNumCardsToPick, bool bCancelable, string sTitle, string sDescription, string sPlaneswalkerAbilityTitle = "", bool bCharmedCreatureSelectable = true) {
		_selectionRequest = new SelectionRequest();
		CoreTask task = CoreTask.Wrap(DoSelectOne(_selectionRequest, pFilterData, pPlayerController, pCard, pActionData, bExcludeSelf, iMinPickValue, iMaxPickValue, iNumCardsToPick, bCancelable, sTitle, sDescription, sPlaneswalkerAbilityTitle, bCharmedCreatureSelectable));
		
		if (task.Prime()) {
			StartCoroutine(task);
		}
		
		return _selectionRequest;
	}

	// select first n cards
	public virtual SelectionRequest SelectFirstCount (AbilityEventData pAbilityEventData, FilterData pFilterData,ActionData pActionData, PlayerController pPlayerController, Card pCard) {
		// Takes exclusion from the filter's own ExcludeSelf flag rather than a parameter.
		_selectionRequest = new SelectionRequest();
		CoreTask task = CoreTask.Wrap(DoSelectFirstCount(_selectionRequest, pAbilityEventData, pFilterData, pActionData, pPlayerController, pCard, pFilterData.ExcludeSelf));
		
		if (task.Prime()) {
			StartCoroutine(task);
		}
		
		return _selectionRequest;
	}

	/// <summary>
	/// Takes the first iCount targets from the filtered and sorted candidates. On the battlefield,
	/// creatures are taken first and supports fill whatever count remains.
	/// </summary>
	protected virtual IEnumerator DoSelectFirstCount (SelectionRequest pSelectionRequest, AbilityEventData pAbilityEventData, FilterData pFilterData,ActionData pActionData, PlayerController pPlayerController, Card pCard, bool bExcludeSelf) {
		int iCount;
		// A variable count comes from VariableCountUtilities. Otherwise the filter's Count is
		// resolved against the event data and floored at 1, so a resolved 0 or a missing Count
		// still selects one target.
		if (pFilterData.VariableCount != VariableCountType.None) {
			iCount = VariableCountUtilities.Count(pFilterData.VariableCount, pPlayerController, pCard, pFilterData.VariableCountMultiplier, pFilterData.MultiplierType, pFilterData.ClampVariableData, null, 1, pCard);
		} else {
			int iFilterCount = 1;
			if (pFilterData != null && pFilterData.Count != null) {
				iFilterCount = pFilterData.Count.GetValue (pAbilityEventData);
			}

			iCount = Mathf.Max(1, iFilterCount);
		}
		
		if (pFilterData.LocationType == LocationType.Battlefield) {
			int iRemainingCount = iCount;
			// Creatures are gathered as AoE, so hexproof does not remove them from a first-N
			// selection.
			if (iRemainingCount > 0 && pFilterData.CardTypeFilter.CardTypes.Contains(CardType.Creature)) {
				List<Creature> lCreatures = GetCreaturesWithFilter(pPlayerController, pFilterData, true, (bExcludeSelf) ? pCard : null);
				if (lCreatures.Count > 0) {
					pSelectionRequest.Creatures.AddRange(lCreatures.GetRange(0, Mathf.Min(lCreatures.Count, iRemainingCount)));
				}
			}

			// For example, with iCount 3 and two creatures added, one slot remains for a support.
			// If creatures already filled all 3, supports are skipped.
			iRemainingCount = iRemainingCount - pSelectionRequest.TotalTargets;
			if (iRemainingCount > 0 && pFilterData.CardTypeFilter.CardTypes.Contains(CardType.Support)) {
				List<Support> lSupports = GetSupportsWithFilter(pPlayerController, pFilterData, pActionData, (bExcludeSelf) ? pCard : null);

				//treasure sacrifice_logic.
				lSupports = SortTreasures (lSupports);
				// SortTreasures has moved treasure supports behind all others, so the first N
				// spend non-treasures before treasures.
				if (lSupports.Count > 0) {
					pSelectionRequest.Supports.AddRange(lSupports.GetRange(0, Mathf.Min(lSupports.Count, iRemainingCount)));
				}
			}
		} else {
			List<Card> lCards = new List<Card> ();

			lCards.AddRange (GetCardsWithFilter (pPlayerController, pFilterData, (bExcludeSelf) ? pCard : null));

			if (pActionData != null && pActionData.TargetFilterAdditive != null) {
				AddCardFilterResult (pPlayerController, lCards, pActionData.TargetFilterAdditive);
			}

			if (lCards.Count > 0) {
				// With a Range comparison, iCount marks the first position taken and Count.Max the
				// last. For example, iCount 2, Max 4 and six cards give GetRange(1, 3), the 2nd
				// through 4th cards. Nothing is taken when iCount exceeds the card count.
				if (pFilterData.Count != null && pFilterData.Count.ComparisonType == ComparisonType.Range) {
					if ((iCount - 1) < lCards.Count) {
						pSelectionRequest.Cards.AddRange (lCards.GetRange (iCount - 1, Mathf.Min(lCards.Count, pFilterData.Count.Max) - iCount + 1));
					}	
				} else {
					pSelectionRequest.Cards.AddRange (lCards.GetRange (0, Mathf.Min (lCards.Count, iCount)));
				}
			}
		}
		
		// The result is Error when no target of any kind was added.
		if (pSelectionRequest.TotalTargets <= 0) {
			pSelectionRequest.Status = SelectionStatus.Error;
		} else {
			pSelectionRequest.Status = SelectionStatus.Success;
		}
		
		yield break;
	}
	
	// select n random cards
	public virtual SelectionRequest SelectRandomCount (FilterData filter, ActionData pActionData, PlayerController controller, Card card) {
		// N-random selection, with exclusion taken from the filter's ExcludeSelf flag.
		_selectionRequest = new SelectionRequest();
		CoreTask task = CoreTask.Wrap(DoSelectRandomCount(_selectionRequest, filter, pActionData, controller, card, filter.ExcludeSelf));
		
		if (task.Prime()) {
			StartCoroutine(task);
		}
		
		return _selectionRequest;
	}

	/// <summary>
	/// Picks up to iCount distinct random targets. The battlefield branch chooses creatures if the
	/// filter includes them, otherwise supports. Hand and other locations choose cards, and hand
	/// picks prefer cards that still cost something.
	/// </summary>
	protected virtual IEnumerator DoSelectRandomCount (SelectionRequest request, FilterData filter, ActionData pActionData, PlayerController controller, Card card, bool excludeSelf) {

		Debug.Log("Success");
		int iCount;
		// The count is resolved the same way as in the first-N selection, except that a
		// non-variable count reads Count.Value directly instead of resolving it against event
		// data.
		if (filter.VariableCount != VariableCountType.None) {
			iCount = VariableCountUtilities.Count(filter.VariableCount, controller, card, filter.VariableCountMultiplier, filter.MultiplierType, filter.ClampVariableData, null, 1, card);
		} else {
			iCount = Mathf.Max(1, (filter.Count != null) ? filter.Count.Value : 1);
		}
		
		if (filter.LocationType == LocationType.Battlefield) {
			// select from creatures on the battlefield
			if (filter.CardTypeFilter.CardTypes.Contains(CardType.Creature)) {
							
				// When the filter includes creatures, the supports branch below is skipped
				// entirely.
				List<Creature> creatures = GetCreaturesWithFilter(controller, filter, true, (excludeSelf) ? card : null);
				
				if (creatures.Count > 0) {
					int count = Mathf.Min(creatures.Count, iCount);
					
					// Get random cards that satify the filter
					List<Creature> randomCreatures = new List<Creature>();
					// Each round reshuffles the remaining creatures and removes the front one, so
					// no creature is picked twice. For example, four candidates with iCount 2
					// yield two different creatures.
					for (int i=0; i<count; i++) {
						if (creatures.Count > 0) {
							RandomEngine.Shuffle(creatures);
							randomCreatures.Add (creatures[0]);
							creatures.RemoveAt (0);
						}
					}
					
					// Add cards to request
					request.Creatures.AddRange (randomCreatures);
				}
			} 
			// select from supports on the battlefield
			else if (filter.CardTypeFilter.CardTypes.Contains(CardType.Support)) {
							
				List<Support> supports = GetSupportsWithFilter(controller, filter, pActionData, (excludeSelf) ? card : null);
				// Treasures are dropped when any non-treasure exists, so random picks land on
				// treasures only when nothing else qualifies.
				supports = RemoveTreasuresIfNeeded (supports);

				if (supports.Count > 0) {
					int count = Mathf.Min(supports.Count, iCount);
					
					// Get random cards that satify the filter
					List<Support> randomSupports = new List<Support>();
					// Each pick takes a random index and removes that entry, so the picks are
					// distinct and count never exceeds the list size.
					System.Random rnd = new System.Random((int)Time.time);
					for (int i=0; i<count; i++) {
						int randVal = rnd.Next(0, supports.Count);
						randomSupports.Add (supports[randVal]);
						
						supports.RemoveAt (randVal);
					}
					
					// Add cards to request
					request.Supports.AddRange (randomSupports);
				}
			}
		} 	
		// select cards from hand
		else if (filter.LocationType == LocationType.Hand) {
			// Get cards that satify the filter
			List<Card> cards = GetCardsWithFilter(controller, filter, (excludeSelf) ? card : null);
			
			// Cards with zero remaining cost are removed from the pool, but only when at least one
			// costed card remains. For example, with three cards where one is free, the pick comes
			// from the other two; if all three are free, any of them can be picked.
			if (cards.Count > 0) {
				// filter out free cards that exist
				List<Card> withCostCards = new List<Card> (cards);
				foreach (Card withCostCard in cards) {
					if (withCostCard.Mana.ConvertedCastingCostRemaining == 0) {
						withCostCards.Remove (withCostCard);
					}
				}
				if (withCostCards.Count > 0) {
					cards = withCostCards;
				}

				// Get random cards that satify the filter
				int count = Mathf.Min (cards.Count, iCount);
				List<Card> randomCards = new List<Card>();
				for (int i=0; i<count; i++) {
					if (cards.Count > 0) {
						RandomEngine.Shuffle (cards);
						randomCards.Add(cards[0]);
						cards.RemoveAt (0);
					}
				}
				
				// Add cards to request
				request.Cards.AddRange (randomCards);
			}
		} 
		// select cards from other locations
		else {
			// Get cards that satify the filter
			List<Card> cards = GetCardsWithFilter (controller, filter, (excludeSelf) ? card : null);
			
			if (cards.Count > 0) {
				int count = Mathf.Min(cards.Count, iCount);
				
				// Get random cards that satify the filter
				List<Card> randomCards = new List<Card>();
				// Same distinct pick-and-remove scheme as for supports, applied to cards from the
				// remaining locations.
				System.Random rnd = new System.Random((int)Time.time);
				for (int i=0; i<count; i++) {
					int randVal = rnd.Next(0, cards.Count);
					randomCards.Add (cards[randVal]);
					cards.RemoveAt (randVal);
				}

				// Add cards to request
				request.Cards.AddRange (randomCards);
			}
		}
		
		// The result is Error when no target was chosen in any branch.
		if (request.TotalTargets <= 0) {
			request.Status = SelectionStatus.Error;
		} else {
			request.Status = SelectionStatus.Success;
		}
		
		yield break;
	}

	// select last n cards
	public virtual SelectionRequest SelectLastCount (FilterData filter, ActionData pActionData, PlayerController controller, Card card) {
		// Last-N selection, with exclusion taken from the filter's ExcludeSelf flag.
		_selectionRequest = new SelectionRequest();
		CoreTask task = CoreTask.Wrap(DoSelectLastCount(_selectionRequest, filter, pActionData, controller, card, filter.ExcludeSelf));
		
		if (task.Prime()) {
			StartCoroutine(task);
		}
		
		return _selectionRequest;
	}

	/// <summary>
	/// Mirrors the first-N selection on reversed candidate lists, so the highest-sorted or
	/// last-gathered targets come first. Creatures and supports are each capped at iCount
	/// independently rather than sharing one count.
	/// </summary>
	protected virtual IEnumerator DoSelectLastCount (SelectionRequest request, FilterData filter,ActionData pActionData, PlayerController controller, Card card, bool excludeSelf) {
		int iCount;
		if (filter.VariableCount != VariableCountType.None) {
			// The variable count here always uses multiplier 1 and Floor, ignoring the filter's
			// own multiplier settings.
			iCount = VariableCountUtilities.Count(filter.VariableCount, controller, card, 1f, MultiplierType.Floor, filter.ClampVariableData, null, 1, card);
		} else {
			iCount = Mathf.Max (1, (filter.Count != null) ? filter.Count.Value : 1);
		}
		
		if (filter.LocationType == LocationType.Battlefield) {
			if (filter.CardTypeFilter.CardTypes.Contains(CardType.Creature)) {
				List<Creature> lCreatures = GetCreaturesWithFilter(controller, filter, true, (excludeSelf) ? card : null);
				// Reversing the sorted list makes GetRange(0, n) take the last n targets.
				lCreatures.Reverse();

				if (lCreatures.Count > 0) {
					request.Creatures.AddRange (lCreatures.GetRange(0, Mathf.Min(lCreatures.Count, iCount)));
				}
			}

			if (filter.CardTypeFilter.CardTypes.Contains(CardType.Support)) {
				List<Support> lSupports = GetSupportsWithFilter(controller, filter, pActionData, (excludeSelf) ? card : null);

				// AddSupportFilterResult reorders by sibling index, so the sort keys are reapplied
				// before reversing.
				if (pActionData != null && pActionData.TargetFilterAdditive != null) {
					AddSupportFilterResult (controller, lSupports, pActionData.TargetFilterAdditive, pActionData);
					SortTarget (lSupports, filter.SortParams, filter.UseBaseStatsComparison);
				}

				lSupports.Reverse();

				// Even after reversal, treasures are moved behind non-treasures, so they are still
				// taken last.
				lSupports = SortTreasures (lSupports);

				if (lSupports.Count > 0) {
					request.Supports.AddRange(lSupports.GetRange(0, Mathf.Min (lSupports.Count, iCount)));
				}
			} 
		} else {
			List<Card> lCards = new List<Card> ();

			lCards.AddRange (GetCardsWithFilter (controller, filter, (excludeSelf) ? card : null));

			if (pActionData != null && pActionData.TargetFilterAdditive != null) {
				AddCardFilterResult (controller, lCards, pActionData.TargetFilterAdditive);
			}

			// Reversing before slicing means the Range positions below count from the end of the
			// card list.
			lCards.Reverse();
			
			if (lCards.Count > 0) {
				// Same Range slice as in the first-N selection. For example, iCount 1 and Max 2 on
				// five cards give start 0 and count 2, which are the last two cards in original
				// order.
				if (filter.Count != null && filter.Count.ComparisonType == ComparisonType.Range) {
					if ((iCount - 1) < lCards.Count) {
						int start = iCount - 1;
						int count = Mathf.Min(lCards.Count, filter.Count.Max) - start;
						request.Cards.AddRange (lCards.GetRange (start, count));
					}	
				} else {
					request.Cards.AddRange (lCards.GetRange(0, Mathf.Min(lCards.Count, iCount)));	
				}
			}
		}
		
		if (request.TotalTargets <= 0) {
			request.Status = SelectionStatus.Error;
		} else {
			request.Status = SelectionStatus.Success;
		}
		
		yield break;
	}

	/// <summary>
	/// Selects players only, using the same create, wrap, start and return pattern.
	/// </summary>
	public virtual SelectionRequest SelectPlaneswalkers( FilterData filter, PlayerController controller ) {
		_selectionRequest = new SelectionRequest();
		CoreTask task = CoreTask.Wrap(DoSelectPlaneswalker(_selectionRequest, filter, controller));
		
		if (task.Prime()) {
			StartCoroutine(task);
		}
		
		return _selectionRequest;
	}
	
	/// <summary>
	/// Players are added only when the filter lists the Planeswalker type, and they are gathered as
	/// AoE. Otherwise the request ends in Error.
	/// </summary>
	protected virtual IEnumerator DoSelectPlaneswalker (SelectionRequest request, FilterData filter, PlayerController controller) {
		if (filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker)) {
			List<PlayerController> players = GetPlayersWithFilter(controller, filter, true);
			for (int i=0; i < players.Count; i++) {
				request.Players.Add( players[i] );
			}
		} 
		
		if (request.TotalTargets <= 0) {
			request.Status = SelectionStatus.Error;
		} else {
			request.Status = SelectionStatus.Success;
		}
		
		yield break;
	}

	/// <summary>
	/// First-N selection narrowed further by a second filter. Exclusion comes from the primary
	/// filter's ExcludeSelf.
	/// </summary>
	public virtual SelectionRequest SelectDualFilterCount( AbilityEventData abilityEventData, FilterData filter, FilterData filterExtra, PlayerController controller, Card card ) {
		_selectionRequest = new SelectionRequest();
		CoreTask task = CoreTask.Wrap(DoSelectDualFilterCount(_selectionRequest, abilityEventData, filter, filterExtra, controller, card, filter.ExcludeSelf));
		
		if (task.Prime()) {
			StartCoroutine(task);
		}
		
		return _selectionRequest;
	}

	/// <summary>
	/// Runs the first-N selection and then filters the request's own lists in place with
	/// filterExtra. The first-N pass also sets Status.
	/// </summary>
	protected virtual IEnumerator DoSelectDualFilterCount (SelectionRequest request, AbilityEventData abilityEventData, FilterData filter, FilterData filterExtra, PlayerController controller, Card card, bool excludeSelf) {
		// DoSelectFirstCount does all its work before its single yield break, so one MoveNext runs
		// it to completion synchronously.
		DoSelectFirstCount (request, abilityEventData, filter, null, controller, card, excludeSelf).MoveNext();

		if (filterExtra != null) {
			if (filter.LocationType == LocationType.Battlefield) {
				if (filter.CardTypeFilter.CardTypes.Contains(CardType.Creature)) {
					// The return value is discarded because this overload removes non-matching
					// creatures from request.Creatures itself.
					GetCreaturesWithFilter(request.Creatures, controller, filterExtra, true, (excludeSelf) ? card : null);
				}

				if (filter.CardTypeFilter.CardTypes.Contains(CardType.Support)) {
					GetSupportsWithFilter(request.Supports, controller, filterExtra, null, (excludeSelf) ? card : null);
				}
			} else {
				GetCardsWithFilter (request.Cards, controller, filterExtra, (excludeSelf) ? card : null);
			}
		}
		
		yield break;
	}
	
	// perform basic filtering on supports in 1 or both players supports battlefield
	protected List<Support> GetSupportsWithFilter (PlayerController pController, FilterData pFilterData, ActionData pActionData, Card pExcludedCard = null) {		
		// Gathers battlefield supports by ControlType in the same way as creatures, then delegates
		// the per-support checks to the list overload.
		List<Support> supports = new List<Support>();
		
		// Control reads only this player's supports, DontControl only the next player's, and any
		// other value reads both, own supports first.
		if (pFilterData.ControlType == ControlType.Control) {
			supports.AddRange(pController.BattlefieldController.GetSupports());
		} else if (pFilterData.ControlType == ControlType.DontControl) {
			PlayerController nextPlayerController = GameController.Instance.GetNextPlayerController(pController.Player.Id);
			supports.AddRange(nextPlayerController.BattlefieldController.GetSupports());
		} else {
			supports.AddRange(pController.BattlefieldController.GetSupports());
			PlayerController nextPlayerController = GameController.Instance.GetNextPlayerController(pController.Player.Id);
			supports.AddRange(nextPlayerController.BattlefieldController.GetSupports());	
		}
		
		return GetSupportsWithFilter(supports, pController, pFilterData, pActionData, pExcludedCard);
	}
	
	// perform basic filtering with supports in list of supports given
	protected List<Support> GetSupportsWithFilter (List<Support> supports, PlayerController controller, FilterData filterData, ActionData pActionData, Card excludedCard = null) {
		

		// Computed once, because it depends only on the action and not on the support being
		// checked.
		bool bActionToExileSupport = IsActionToExileSupport (pActionData);


		for (int i=0; i< supports.Count; i++) {
			Support support = supports[i];

			// A support flagged can't-be-destroyed is always removed, whatever the filter or
			// action.
			if (support.Card.HasCantBeDestroyed) {
				supports.RemoveAt(i--);
			}
			else if (bActionToExileSupport && support.Card.HasCantBeExiled) {
				supports.RemoveAt(i--);
			}
			else if (!support.Card.SatisfiesFilter(filterData.CardId)) {				
				supports.RemoveAt(i--);
			}
			else if (!support.Card.SatisfiesFilter(filterData.CardTypeFilter)) {							
				supports.RemoveAt(i--);
			}
			else if (!support.Card.SatisfiesFilter(filterData.CardSubTypeFilter)) {							
				supports.RemoveAt(i--);
			}
			else if (!support.Card.SatisfiesFilter(filterData.EvergreenTypeFilter)) {
				supports.RemoveAt(i--);
			}
			else if (!support.Card.SatisfiesFilter(filterData.CardTagFilter)) {							
				supports.RemoveAt(i--);
			}
			else if (!support.Card.SatisfiesFilter(filterData.HistoricFilterType)) {
				supports.RemoveAt(i--);
			}
			else if (filterData.ManaColorFilter != null && !support.GetComponent<Mana>().ContainsAnyColor(filterData.ManaColorFilter.ManaColors, filterData.ManaColorFilter.Operator)) {
				supports.RemoveAt(i--);
			}
			else if (filterData.ConvertedCost != null && !filterData.ConvertedCost.Check(support.Card.Mana.ConvertedCastingCost, GetAbilityEventData())) {
				supports.RemoveAt(i--);
			}
			else if (filterData.ConvertedCostRemaining != null && !filterData.ConvertedCostRemaining.Check(support.Card.Mana.ConvertedCastingCostRemaining, GetAbilityEventData())) {
				supports.RemoveAt(i--);
			}
			else if (filterData.ConvertedCostAccumulated != null && !filterData.ConvertedCostAccumulated.Check(support.Card.Mana.ConvertedCastingCostAccumulated, GetAbilityEventData())) {
				supports.RemoveAt(i--);
			}
			else {
				if (filterData.NumberOfReinforcements != null) {
					int nbReinforcement = GameUtility.GetNumberOfReinforcements (support.Card);

					if (!filterData.NumberOfReinforcements.Check (nbReinforcement, GetAbilityEventData())) {
						supports.RemoveAt (i--);
						continue;
					}
				}

				// Exclusion matches by card title, so all same-named supports are removed.
				if (excludedCard != null && string.Equals(support.Card.Data.Title, excludedCard.Data.Title)) {
					supports.RemoveAt(i--);
				}
				else if (filterData.Toughness != null && !filterData.Toughness.Check(support.Stats.SupportShield, GetAbilityEventData())) {
					supports.RemoveAt(i--);
				}
			}
		}
		
		// Sorts in place by the filter's sort keys and returns the same list it received.
		SortTarget(supports, filterData.SortParams, filterData.UseBaseStatsComparison);
		return supports;
	}

	/// <summary>
	/// True only for a MoveCard action to the Exile location whose target filter lists Support or
	/// has an empty type list. A null action, null target filter or null type array gives false.
	/// </summary>
	protected bool IsActionToExileSupport (ActionData pActionData) {
		if (pActionData != null 
		    && pActionData.TargetFilter != null && pActionData.TargetFilter.CardTypeFilter != null
		    && pActionData.TargetFilter.CardTypeFilter.CardTypes != null) {
			var listTargetCardTypes = new List<CardType> (pActionData.TargetFilter.CardTypeFilter.CardTypes);
			// An empty target type list is treated as possibly including supports.
			if (listTargetCardTypes.Count <= 0 || listTargetCardTypes.Contains(CardType.Support)) {
				return (pActionData.ActionType == ActionType.MoveCard  && pActionData.LocationType == LocationType.Exile );
			}
		}

		return false;
	}
			
	// get list of cards that satisfy filter
	protected List<Card> GetCardsWithFilter (PlayerController controller, FilterData filterData, Card excludedCard = null) {
		// The game controller is looked up with FindObjectOfType here, whereas the other helpers
		// use GameController.Instance.
		GameController gameController = FindObjectOfType<GameController>();
		
		List<PlayerController> lPlayerControllers = new List<PlayerController>();
		List<Card> cards = new List<Card>();
		
		// Chooses whose zones to search: only this player, only the next player, or both, own
		// first.
		if (filterData.ControlType == ControlType.Control) {
			lPlayerControllers.Add (controller);
		} else if (filterData.ControlType == ControlType.DontControl) {
			lPlayerControllers.Add (gameController.GetNextPlayerController(controller.Player.Id));
		} else {
			lPlayerControllers.Add (controller);
			lPlayerControllers.Add (gameController.GetNextPlayerController(controller.Player.Id));
		}
		
		foreach (PlayerController playerController in lPlayerControllers) {
			switch (filterData.LocationType) {
				case LocationType.Graveyard:
				{
					cards.AddRange (playerController.Player.Graveyard.GetCards());
					break;
				}
				case LocationType.Library: {
					// For library searches, the base deck is first checked for a match. The
					// library may then be regenerated before reading, and that regeneration
					// changes the player's library as a side effect of filtering.
					if (Library.CardsMatchesFilter (playerController.Player.BaseDeck, filterData, excludedCard, 1, GetAbilityEventData()))
					{
						// Reads filterData.Count.Value, so a library filter reaching this point
						// needs a non-null Count.
						bool shouldReplenishLibrary = playerController.Player.Library.ShouldReplenishLibrary(filterData, filterData.Count.Value, excludedCard, GetAbilityEventData());
						if (shouldReplenishLibrary)
						{
							playerController.Player.GenerateLibraryCards (false);
						}
					}

					cards.AddRange (playerController.Player.Library.GetCards());
					break;
				}
				
				case LocationType.Hand: {
					cards.AddRange (playerController.Player.Hand.GetCards());
					break;
				}
				
				case LocationType.Staging: {
					cards.AddRange (playerController.Player.Staging.GetCards());
					break;	
				}
				
				// Exiled cards whose TransformType is DoubleSidedBack are left out of the
				// candidates.
				case LocationType.Exile: {
					List<Card> cardsFromExile = playerController.Player.Exile.GetCards();
					for (int i = cardsFromExile.Count - 1; i >= 0; i--) {
						if (cardsFromExile[i].Data.TransformType == CardTransformType.DoubleSidedBack) {
							cardsFromExile.RemoveAt(i);
						}
					}
					cards.AddRange (cardsFromExile);
					break;
				}
				
				case LocationType.Swap: {
					cards.AddRange (playerController.Player.Swap.GetCards());
					break;
				}
				
				default: {
					break;
				}
			}
		}
		
		// Sorts before filtering. The list overload sorts again after removals and duplicate
		// handling.
		SortTarget(cards, filterData.SortParams, filterData.UseBaseStatsComparison);
		return GetCardsWithFilter (cards, controller, filterData, excludedCard);
	}
	
	/// <summary>
	/// Filters the list in place against every criterion, using the card's ability card for the
	/// checks while keeping or removing the original list entry. With OnlyShowDistinctCards the
	/// result is a new list from RemoveDuplicates.
	/// </summary>
	protected List<Card> GetCardsWithFilter (List<Card> lCards, PlayerController controller, FilterData filterData, Card excludedCard = null) {
		for (int i=0; i<lCards.Count; i++) {
			// All checks below read tempCard, the card returned by GetAbilityCard, while removal
			// applies to lCards[i].
			Card tempCard = lCards[i].GetAbilityCard();
			
			if (tempCard.HasCantBeDestroyed) {
				lCards.RemoveAt(i--);
				continue;
			}

			if (!tempCard.SatisfiesFilter(filterData.CardId)) {
				lCards.RemoveAt(i--);
				continue;
			}
			
			if (filterData.ManaColorFilter != null && !tempCard.GetComponent<Mana>().ContainsAnyColor(filterData.ManaColorFilter.ManaColors, filterData.ManaColorFilter.Operator)) {
				lCards.RemoveAt(i--);
				continue;
			}

			if (!tempCard.SatisfiesFilter(filterData.CardTypeFilter)) {
				lCards.RemoveAt(i--);
				continue;
			}
			
			if (!tempCard.SatisfiesFilter(filterData.CardSubTypeFilter)) {
				lCards.RemoveAt(i--);
				continue;
			}
			
			if (!tempCard.SatisfiesFilter(filterData.EvergreenTypeFilter)) {
				lCards.RemoveAt(i--);
				continue;
			}

			if (!tempCard.SatisfiesFilter(filterData.CardTagFilter)) {
				lCards.RemoveAt(i--);
				continue;
			}
			
			// The title comparison removes every card sharing the excluded card's name, not just
			// that instance.
			if (excludedCard != null && string.Equals(tempCard.Data.Title, excludedCard.Data.Title)) {
				lCards.RemoveAt(i--);
				continue;
			}
			
			if (filterData.ConvertedCost != null && !filterData.ConvertedCost.Check(tempCard.Mana.ConvertedCastingCost, GetAbilityEventData())) {
				lCards.RemoveAt(i--);
				continue;
			}

			if (filterData.ConvertedCostRemaining != null && !filterData.ConvertedCostRemaining.Check(tempCard.Mana.ConvertedCastingCostRemaining,null)) {
				lCards.RemoveAt(i--);
				continue;
			}

			if (filterData.ConvertedCostAccumulated != null && !filterData.ConvertedCostAccumulated.Check(tempCard.Mana.ConvertedCastingCostAccumulated,null)) {
				lCards.RemoveAt(i--);
				continue;
			}

			if (!tempCard.SatisfiesFilter(filterData.BuffedFilterType)) {
				lCards.RemoveAt(i--);
				continue;
			}

			if (!tempCard.SatisfiesFilter(filterData.HistoricFilterType)) {
				lCards.RemoveAt(i--);
				continue;
			}
			
			if (!tempCard.SatisfiesFilter(filterData.AutoCastFilterType)) {
				lCards.RemoveAt(i--);
				continue;
			}

			if (!tempCard.SatisfiesFilter(filterData.ReadyToCastFilterType)) {
				lCards.RemoveAt(i--);
				continue;
			}

			if (filterData.NumberOfReinforcements != null) {
				Card card = tempCard;

				int nReinforcementCount = 0;
				Reinforced[] reinforcements = card.GetComponents<Reinforced>();
				for (int n = 0; n < reinforcements.Length; n++) {
					nReinforcementCount += reinforcements[n].ReinforceCount;
				}

				if (!filterData.NumberOfReinforcements.Check(nReinforcementCount, GetAbilityEventData())) {
					lCards.RemoveAt(i--);
					continue;
				}
			}

			// Power and toughness are checked only for cards carrying a Creature component.
			// Non-creature cards skip these checks and pass.
			Creature creature = tempCard.GetComponent<Creature>();
			if (creature != null) {						
				int compareCreaturePower = filterData.UseBaseStatsComparison ? creature.Stats.BasePower : creature.CurrentPower;
				if (filterData.Power != null && !filterData.Power.Check(compareCreaturePower, GetAbilityEventData())) {
					lCards.RemoveAt(i--);
					continue;
				}
				
				int compareCreatureToughness = filterData.UseBaseStatsComparison ? creature.Stats.BaseToughness : creature.CurrentToughness;
				if (filterData.Toughness != null && !filterData.Toughness.Check(compareCreatureToughness, GetAbilityEventData())) {
					lCards.RemoveAt(i--);
					continue;
				}				
			}
		}	

		// Duplicates are removed before the final sort, so the sort keys order the distinct set.
		if (filterData.OnlyShowDistinctCards) {
			lCards = AbilityUtils.RemoveDuplicates(lCards);
		}
	
		SortTarget(lCards, filterData.SortParams, filterData.UseBaseStatsComparison);
		return lCards;
	}
	
	/// <summary>
	/// Reorders any list in place, ascending, by the sort keys in priority order. Lists with fewer
	/// than two entries or no keys are left untouched.
	/// </summary>
	public static void SortTarget(IList lTargets, List<VariableCountType> lSortOrder, bool bUseBaseStats) {
		if (lTargets.Count >= 2 && lSortOrder != null && lSortOrder.Count > 0) {
			List<ISortableTarget> lSortedTargets = new List<ISortableTarget>(lTargets.Count);
			foreach (object oTarget in lTargets) {
				if (oTarget is ISortableTarget)
					lSortedTargets.Add(oTarget as ISortableTarget);
				else {
					// If any element is not an ISortableTarget, the whole sort is abandoned and
					// the list keeps its original order.
					Debug.LogError("There is a target that is not ISortableTarget! Can't sort targets");
					lSortedTargets = null;
					break;
				}
			}
			
			if (lSortedTargets != null) {
				// Keys are compared in sequence until one differs. For example, if x and y tie at
				// 2 on the first key and have 5 and 3 on the second, the comparer returns 1 and x
				// goes after y. List.Sort is unstable, so entries equal on all keys may swap.
				lSortedTargets.Sort((x, y) => {
					int iRetVal = 0;
					foreach (VariableCountType eCount in lSortOrder) {
						int iValueX = x.GetVariableValue(eCount, bUseBaseStats);
						int iValueY = y.GetVariableValue(eCount, bUseBaseStats);
						iRetVal = iValueX.CompareTo(iValueY);
						if (iRetVal != 0)
							break;
					}
					
					return iRetVal;
				});
				// The list is refilled in sorted order so that callers holding the same list
				// object see the new order.
				lTargets.Clear();
				foreach (ISortableTarget oTarget in lSortedTargets) {
					lTargets.Add(oTarget);
				}
			}
		}
	}

	/// <summary>
	/// Returns a new list. onlyTreasures ends up false as soon as one non-treasure exists, and
	/// only then are the treasures removed.
	/// </summary>
	public List<Support> RemoveTreasuresIfNeeded(List<Support> lSupports)
	{
		// A null input gives an empty list. An all-treasure or empty input comes back unchanged as
		// a copy.
		var tempList = new List<Support>();
		if (lSupports != null) {
			tempList.AddRange (lSupports);
			bool onlyTreasures = true;
			foreach (var supp in tempList) {
				if (!supp.IsTreasure) {
					onlyTreasures = false;
					break;
				}
			}

			// For example, [treasure, lamp, treasure] becomes [lamp], while [treasure, treasure]
			// stays as both treasures.
			if (!onlyTreasures) {
				for (int i = tempList.Count-1; i >= 0 ; --i) {	
					if (tempList[i].IsTreasure) {
						tempList.RemoveAt(i);
					} 
				}
			}
		}


		return tempList;
	}

	/// <summary>
	/// Builds a new list with all non-treasures first, then all treasures, each group keeping its
	/// input order. For example, [T1, A, T2, B] becomes [A, B, T1, T2]. A null input gives an empty
	/// list.
	/// </summary>
	public List<Support> SortTreasures(List<Support> lSupports)
	{
		var tempList = new List<Support>();
		if (lSupports != null) {
			//add all non-treasure first, then add all treasures
			for (int i = 0; i < lSupports.Count ; ++i) {	
				if (!lSupports[i].IsTreasure) {
					tempList.Add(lSupports[i]);
				} 
			}

			for (int i = 0; i < lSupports.Count ; ++i) {	
				if (lSupports[i].IsTreasure) {
					tempList.Add(lSupports[i]);
				} 
			}
		}



		return tempList;
	}

	/// <summary>
	/// A card is unselectable only when it has the Hexproof evergreen and is controlled by someone
	/// other than the selecting controller. Unlike the creature filter, this checks Controller
	/// rather than Owner and ignores charm.
	/// </summary>
	protected bool IsTargetSelectable (Card pCard, PlayerController controller) {
		bool isSelectable = true;
		if (pCard.HasAnyEvergreens (EvergreenType.Hexproof) && pCard.Controller != controller) {
			isSelectable = false;
		} 

		return isSelectable;
	}

	/// <summary>
	/// Appends cards from a second filter that are not already present, then orders everything by
	/// the cards' sibling index in the scene hierarchy, which replaces any earlier SortTarget
	/// order.
	/// </summary>
	protected void AddCardFilterResult (PlayerController pPlayerController, List<Card> lCards, FilterData pFilterData) {
		List<Card> addedResults = GetCardsWithFilter (pPlayerController, pFilterData);
		foreach (Card addedCard in addedResults) {
			if (!lCards.Contains (addedCard)) {
				lCards.Add (addedCard);
			}
		}
		
		// Sibling order puts merged results back in their zone order, so the additive cards
		// interleave with the originals.
		lCards.Sort ((x, y) => x.transform.GetSiblingIndex().CompareTo(y.transform.GetSiblingIndex()));
	}

	/// <summary>
	/// Support counterpart of the card merge: new matches are appended without duplicates, then
	/// everything is ordered by sibling index.
	/// </summary>
	protected void AddSupportFilterResult (PlayerController pPlayerController, List<Support> lSupports, FilterData pFilterData, ActionData pActionData) {
		List<Support> addedResults = GetSupportsWithFilter (pPlayerController, pFilterData, pActionData);
		foreach (Support addedSupport in addedResults) {
			if (!lSupports.Contains (addedSupport)) {
				lSupports.Add (addedSupport);
			}
		}
		
		lSupports.Sort ((x, y) => x.transform.GetSiblingIndex().CompareTo(y.transform.GetSiblingIndex()));
	}

	/// <summary>
	/// Creature counterpart of the card merge. GetCreaturesWithFilter runs with its defaults here,
	/// so hexproof is applied as for a targeted selection.
	/// </summary>
	protected void AddCreatureFilterResult (PlayerController pPlayerController, List<Creature> lCreatures, FilterData pFilterData) {
		List<Creature> addedResults = GetCreaturesWithFilter (pPlayerController, pFilterData);
		foreach (Creature addedCreature in addedResults) {
			if (!lCreatures.Contains (addedCreature)) {
				lCreatures.Add (addedCreature);
			}
		}
		
		lCreatures.Sort ((x, y) => x.transform.GetSiblingIndex().CompareTo(y.transform.GetSiblingIndex()));
	}

	/// <summary>
	/// Interactive pick flow delegated to the subclass's DoPickOne, with the same create, wrap,
	/// start and return pattern as the other Select* methods.
	/// </summary>
	public virtual SelectionRequest SelectPickOne ( FilterData pFilterData,PlayerController pPlayerController, Card pCard, ActionData pActionData, int iMinPickValue, int iMaxPickValue, int iNumCardsToPick, bool bCancelable, string sTitle, string sDescription, string sPlaneswalkerAbilityTitle) {
		_selectionRequest = new SelectionRequest();
		CoreTask task = CoreTask.Wrap(DoPickOne(_selectionRequest, pFilterData, pPlayerController, pCard, pActionData, iMinPickValue, iMaxPickValue, iNumCardsToPick, bCancelable, sTitle, sDescription, sPlaneswalkerAbilityTitle));
		
		if (task.Prime()) {
			StartCoroutine(task);
		}
		
		return _selectionRequest;
	}

	/// <summary>
	/// The base version yields nothing and shows no popup, leaving the request untouched.
	/// Subclasses override it to present a confirmation.
	/// </summary>
	public virtual IEnumerator DoShowConfirmationPopup (SelectionRequest request, string title, string description, string planeswalkerAbilityTitle, Card sourceCard, PlayerController controller, ActionData actionData) { yield break; }
}
}
