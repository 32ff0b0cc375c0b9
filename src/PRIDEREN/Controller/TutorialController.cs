/*
 * Drives the scripted tutorial popups of a tutorial encounter and the one-off contextual tutorial
 * popups. Game code calls the public coroutine handlers at points in play. Most handlers first
 * complete the encounter's CurrentTutorial if its dismiss trigger matches the event. They then
 * read CurrentTutorial again and show its popup if its event trigger, side flags, counter and card
 * filters match. Contextual tutorials go through GenericContextualTuto, which shows each page not
 * yet recorded in the user profile and waits for an approval callback before adding its type to
 * the profile. A static Instance is assigned in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.View;
using Lorrorio.Core;
using PRIDEREN.Effects;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Context;
using System;

namespace PRIDEREN.Controller
{
	/// <summary>
	/// This class controls contextual tutorials, these run through the main EncounterController update loop
	/// </summary>
	public class TutorialController : MonoBehaviour
	{
		/// <summary>
		/// The one contextual popup created by CreateContextualTutorialPopup. While it is non-null
		/// no second contextual popup is built; OnContextualTutorialApproval destroys it and sets
		/// it back to null.
		/// </summary>
		private GameObject _contextualPopup;
		/// <summary>
		/// Polled every frame by the wait loop in CreateContextualTutorialPopup. It is set false
		/// before the loop starts and set true only by the approval callback, which is what lets
		/// that coroutine finish.
		/// </summary>
		private bool _completedShowingContextualPopup;
		/// <summary>
		/// Per-instance busy flag behind IsShowingPopup. GenericContextualTuto exits at once while
		/// it is true, so a contextual tutorial requested during another one is dropped rather than
		/// queued.
		/// </summary>
		private bool _currentlyShowingPopup;

		/// <summary>
		/// Class-wide flag behind IsShowingTutorialPopup, kept apart from the per-instance
		/// _currentlyShowingPopup that the contextual popups use; it changes only through the
		/// property.
		/// </summary>
		private static bool _isShowingTutorialPopup = false;

		/// <summary>
		/// Popup prefab index handed to the popup factory for both pages of the loop prevention
		/// tutorial.
		/// </summary>
		private const int LoopPreventionSystemTutorialIndex = 64;
		/// <summary>
		/// Popup prefab index handed to the popup factory for all three pages of the card visual
		/// aid tutorial.
		/// </summary>
		private const int CardVisualAidTutorialIndex = 66;

		/// <summary>
		/// Static accessor, so callers can read or set the flag without holding a
		/// TutorialController instance.
		/// </summary>
		public static bool IsShowingTutorialPopup
		{
			get { return _isShowingTutorialPopup; }
			set { _isShowingTutorialPopup = value; }
		}

		// Static singleton instance
		public static TutorialController Instance;
		#region Unity Methods

		/// <summary>
		/// Whichever controller runs Awake last becomes Instance. OnDestroy clears it without
		/// checking which instance is stored, so callers must test Instance for null before use.
		/// </summary>
		void Awake()
		{
			Instance = this;
		}
		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		void OnDestroy()
		{
			Instance = null;
		}

		// Use this for initialization
		public void Start()
		{
			// Makes the contextual busy flag start false for this encounter, so
			// GenericContextualTuto is not skipped on its first call.
			_currentlyShowingPopup = false;
			// Only tutorial encounters have TutorialIndex reset to 0 here; other encounters keep
			// whatever value they already had.
			if (IsTutorialEncounter())
			{
				ApplicationContextProxy.Encounter.TutorialIndex = 0;
			}
		}
		/// <summary>
		/// Shared guard for the event handlers. It is true only when an encounter is set and
		/// flagged as a tutorial, so a null Encounter reads as false instead of throwing.
		/// </summary>
		private bool IsTutorialEncounter()
		{
			return ApplicationContextProxy.Encounter!=null && ApplicationContextProxy.Encounter.IsTutorial;
		}

		/// <summary>
		/// Set by CreateContextualTutorialPopup once a popup exists and cleared by
		/// OnContextualTutorialApproval; the public setter lets other code override it.
		/// </summary>
		public bool IsShowingPopup
		{
			get { return _currentlyShowingPopup; }
			set { _currentlyShowingPopup = value; }
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Shorthand used by the reinforce and match handlers. With no card ids the card must be a
		/// Support and carry the Aftermath evergreen component, and the evergreen is never ignored.
		/// </summary>
		private bool CardMatchTutorialFilter(Card card, List<string> lCardIds)
		{
			return CardMatchTutorialFilter(card, CardType.Support, EvergreenType.Aftermath, false, lCardIds);
		}

		/// <summary>
		/// Checks whether a card matches the tutorial's card ids, or its card type and evergreen ability when no ids are given.
		/// </summary>
		/// <param name="card"></param>
		/// <param name="type"></param>
		/// <param name="evergreen"></param>
		/// <param name="ignoreEvergreen"></param>
		/// <param name="lCardIds"></param>
		/// <returns></returns>
		private bool CardMatchTutorialFilter(Card card, CardType type, EvergreenType evergreen, bool ignoreEvergreen, List<string> lCardIds)
		{
			bool bValid = false;
			if (card == null)
				return bValid;
			// A non-empty id list replaces the type and evergreen checks entirely; type and
			// evergreen are compared only when lCardIds is null or empty.
			if(lCardIds!=null && lCardIds.Count>0)
			{
				string sCardId = card.StaticID;
				// A list holding exactly one null or empty string acts as a wildcard that any
				// non-null card passes. For example [""] matches every card, while ["a","b"]
				// matches only cards whose StaticID is "a" or "b".
				if(lCardIds.Count==1 && string.IsNullOrEmpty(lCardIds[0]))
					bValid = true;
				else if(lCardIds.Contains(sCardId))
					bValid = true;
			}
			else
			{
				bool bCorrectType = false;
				// Starts true and is turned false only when the evergreen component is missing.
				bool bHasEvergreen = true;
				// Only Creature, Spell and Support map to card predicates. Any other CardType,
				// such as Planeswalker, leaves bCorrectType false, so the card can never pass this
				// branch.
				switch (type)
				{
				case CardType.Creature:
					bCorrectType = card.IsCreature;
					break;
				case CardType.Spell:
					bCorrectType = card.IsSpell;
					break;
				case CardType.Support:
					bCorrectType = card.IsSupport;
					break;
				default:
					bCorrectType = false;
					break;
				}

				// The evergreen enum is mapped to a component type, and the card is checked for a
				// component of that type; a missing component counts as the card lacking the
				// ability.
				Type evergreenType = EffectUtility.GetTypeFromEvergreen(evergreen);
				if (card.GetComponent(evergreenType) == null)
				{
					bHasEvergreen = false;
				}
				
				// Worked case: a Spell card with no matching component and ignoreEvergreen false
				// gives true && (false || false) = false. The same card with ignoreEvergreen true
				// passes.
				bValid = bCorrectType && (bHasEvergreen || ignoreEvergreen);
			}
			return bValid;
		}

		#endregion

		#region Encounter Tutorial Events
		/// <summary>
		/// Start of the encounter
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnEncounterBeginTutorialEvent()
		{
			if (IsTutorialEncounter())
			{
				// Dismiss is tested before trigger, and CurrentTutorial is read again for the
				// trigger test, so that test sees whatever CurrentTutorial is after CompleteEvent
				// has run. Most handlers below follow the same two-step order.
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnEncounterStart)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.EventTriggerType == EncounterTutorialEventType.OnEncounterStart)
				{
					// Popup creation is wrapped in a CoreTask and started as a coroutine only when
					// Prime returns true. When Prime is false nothing is started and the handler
					// ends without waiting.
					CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
					if (vTask.Prime())
					{
						yield return StartCoroutine(vTask);
					}
				}
			}
		}

		/// <summary>
		/// fires just before combat phase begins
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnBeginCombatTutorialEvent(PlayerController playerController)
		{
			if (IsTutorialEncounter())
			{
				//have the events been completed.
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnBeginCombat)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				//check if the event is fired off or no..
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// Side filter used by many handlers. It fires for the human player when
					// Data.Player is set, for the non-human player when Data.Opponent is set, and
					// for either side when both flags are equal (both true or both false). For
					// example, Player=true and Opponent=false with a non-human playerController
					// fails all three clauses, so nothing is shown.
					if ((tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnBeginCombat && tutorial.Data.Player && playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnBeginCombat && tutorial.Data.Opponent && !playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnBeginCombat && tutorial.Data.Opponent == tutorial.Data.Player))
					{
						// Count gating: a nonzero Count shows the popup only once Counter reaches
						// it. With Count 3, the first two qualifying calls raise Counter to 1 and
						// 2 and exit; the third raises it to 3 and shows the popup. With Count 0
						// the popup shows on the first qualifying call.
						if (tutorial.Data.Count!=0)
						{
							// Counter is incremented before the comparison and is never reset
							// here, so after reaching Count every further qualifying call also
							// shows the popup.
							if (++tutorial.Counter < tutorial.Data.Count)
							{
								yield break;//skipping this event
							}
						}
						CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
				}
			}
		}

		/// <summary>
		/// when a new gem activity is spawned. e.g. when a creature is spawned, a new support matched
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnSpawningActivityGemTutorialEvent()
		{
			if (IsTutorialEncounter())
			{
				// Dismissal is not filtered by card type, so a tutorial dismissed on
				// OnGemActivitySpawned completes whether this handler or the support-gem handler
				// received the spawn.
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnGemActivitySpawned)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.EventTriggerType == EncounterTutorialEventType.OnGemActivitySpawned)
				{
					// Splits the shared OnGemActivitySpawned trigger by card type: non-Support
					// tutorials show here, and Support ones show in
					// OnSpawningSupportGemTutorialEvent.
					if(ApplicationContextProxy.Encounter.CurrentTutorial.Data.CardType != CardType.Support)
					{
						CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
				}
			}
		}

		/// <summary>
		/// when a creature gem is matched
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnMatchActivityGemTutorialEvent()
		{
			//first check if we need to dismiss it, generally speaking you cannot complete a match event
			if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnGemActivityMatched)
			{
				ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
			}
			
			// Unlike its neighbours, this handler has no IsTutorialEncounter guard, so
			// ApplicationContextProxy.Encounter must be non-null whenever it is called. The
			// trigger half shows only non-Support tutorials; Support ones are left to
			// OnMatchSupportGemTutorialEvent.
			if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.EventTriggerType == EncounterTutorialEventType.OnGemActivityMatched)
			{
				if(ApplicationContextProxy.Encounter.CurrentTutorial.Data.CardType != CardType.Support)
				{
					CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
					if (vTask.Prime())
					{
						yield return StartCoroutine(vTask);
					}
				}
			}
		}
		
		
		/// <summary>
		/// when a Support gem is created.
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnSpawningSupportGemTutorialEvent()
		{
			if (IsTutorialEncounter())
			{
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnGemActivitySpawned)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.EventTriggerType == EncounterTutorialEventType.OnGemActivitySpawned)
				{
					// Mirror of the creature-gem spawn handler: only tutorials whose Data.CardType
					// is Support pass here.
					if(ApplicationContextProxy.Encounter.CurrentTutorial.Data.CardType == CardType.Support)
					{
						CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// when a Support gem is matched
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnMatchSupportGemTutorialEvent()
		{
			if (IsTutorialEncounter())
			{
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnGemActivityMatched)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.EventTriggerType == EncounterTutorialEventType.OnGemActivityMatched)
				{
					// Mirror of OnMatchActivityGemTutorialEvent for tutorials whose Data.CardType
					// is Support; this one does check IsTutorialEncounter first.
					if(ApplicationContextProxy.Encounter.CurrentTutorial.Data.CardType == CardType.Support)
					{
						CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// this is fired off just before the start of the upkeep phase
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnBeginUpkeepTutorialEvent(PlayerController playerController)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnBeginUpkeep)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}

				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// Same three-clause side filter and Count gating as the combat handler, keyed
					// to OnBeginUpkeep.
					if ((tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnBeginUpkeep && tutorial.Data.Player && playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnBeginUpkeep && tutorial.Data.Opponent && !playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnBeginUpkeep && tutorial.Data.Opponent == tutorial.Data.Player))
					{
						if (tutorial.Data.Count != 0)
						{
							if (++tutorial.Counter < tutorial.Data.Count)
							{
								yield break;//skipping this event
							}
						}

						CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}

				}
			}
			yield break;
		}

		/// <summary>
		/// this is fired off on the start of the player's draw phase, before the player gain's priority
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnCardDrawTutorialEvent(PlayerController playerController)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnDrawCard)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}

				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// Same side filter and Count gating, keyed to OnDrawCard, so a tutorial can
					// wait for the Nth draw on a chosen side.
					if ((tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnDrawCard && tutorial.Data.Player && playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnDrawCard && tutorial.Data.Opponent && !playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnDrawCard && tutorial.Data.Opponent == tutorial.Data.Player))
					{
						if (tutorial.Data.Count!=0)
						{
							if (++tutorial.Counter < tutorial.Data.Count)
							{
								yield break;//skipping this event
							}
						}

						CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}

				}
			}
			yield break;
		}

		/// <summary>
		/// this is fired off when a card is reclaimed
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnReclaimCardTutorialEvent(PlayerController playerController)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnReclaim)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// There is no Count gating here, so every qualifying reclaim on the configured
					// side shows the popup.
					if ((tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnReclaim && tutorial.Data.Player && playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnReclaim && tutorial.Data.Opponent && !playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnReclaim && tutorial.Data.Opponent == tutorial.Data.Player))
					{
						CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
					
				}
			}
		}
		
		/// <summary>
		/// this is fired off once a creature has finished reinforce
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnReinforcedCardTutorialEvent(PlayerController playerController, Card pCard)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnReinforce)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					if ((tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnReinforce && tutorial.Data.Player && playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnReinforce && tutorial.Data.Opponent && !playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnReinforce && tutorial.Data.Opponent == tutorial.Data.Player))
					{
						// Uses the two-argument filter. Without card ids only a Support card with
						// the Aftermath component passes; with ids the reinforced card's StaticID
						// must be listed, or the list must be the single-empty-string wildcard.
						if (CardMatchTutorialFilter(pCard, tutorial.Data.CardIds))
						{
							CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
							if (vTask.Prime())
							{
								yield return StartCoroutine(vTask);
							}
						}
					}
					
				}
			}
		}

		/// <summary>
		/// this is fired off just before the start of the main phase
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnCastingCardTutorialEvent(Card card, PlayerController playerController)
		{
			// OnCastCard and OnPostCastCard share one body and differ only in the trigger type
			// used for both the dismiss and the event match.
			return OnCastingCardTutorialEvent(card, playerController, EncounterTutorialEventType.OnCastCard);
		}
		public IEnumerator OnPostCastingCardTutorialEvent(Card card, PlayerController playerController)
		{
			return OnCastingCardTutorialEvent(card, playerController, EncounterTutorialEventType.OnPostCastCard);
		}
		private IEnumerator OnCastingCardTutorialEvent(Card card, PlayerController playerController, EncounterTutorialEventType eTutorialType)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == eTutorialType)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					if ((tutorial.Data.EventTriggerType == eTutorialType && tutorial.Data.Player && playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == eTutorialType && tutorial.Data.Opponent && !playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == eTutorialType && tutorial.Data.Opponent == tutorial.Data.Player))
					{
						// Count is reused as the ignoreEvergreen switch: Count 0 requires the card
						// to carry Data.Evergreen, while any nonzero Count, such as 2, ignores it.
						// A non-empty Data.CardIds list replaces the type test.
						if (CardMatchTutorialFilter(card, tutorial.Data.CardType, tutorial.Data.Evergreen, Convert.ToBoolean(tutorial.Data.Count), tutorial.Data.CardIds))
						{
							bool bValid = true;

							//Sanity check if its a raidEffectCard and it has the Raiding effect active
							if (bValid && tutorial.Data.RaidEffectCard)
							{
								bValid = false;
								if (playerController.BattlefieldController.IsRaidReadyCurrentTurn() && card.IsRaidable())
								{
									bValid = true;
								}
							}


							//Sanity check if its a Ascend effect card and it has the Ascend effect active
							if (bValid && tutorial.Data.AscendEffectCard)
							{
								// An ascend tutorial needs ascend active on this player's card
								// controller and the card to contain the Ascend evergreen. When
								// both the raid and ascend flags are set, both checks must pass.
								bValid = false;

								if (playerController.CardController.IsAscendActive())
								{
									List<EvergreenType> vRequiredAbilitiesList = new List<EvergreenType>
									{
										EvergreenType.Ascend
									};

									if (card.ContainsAnyEvergreenType(vRequiredAbilitiesList, false))
										bValid = true;
								}
							}

							if (bValid)
							{
								CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
								if (vTask.Prime())
								{
									yield return StartCoroutine(vTask);
								}
							}
						}
					}
					
				}
			}
			yield break;
		}
		
		/// <summary>
		/// this is fired off on the start of the card play's main phase when a certain minimum card type (Eg. creatures) is ready to be cast
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnCardIsReadyTutorialEvent(PlayerController playerController)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnCardReady)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					if ((tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnCardReady && tutorial.Data.Player && playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnCardReady && tutorial.Data.Opponent && !playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnCardReady && tutorial.Data.Opponent == tutorial.Data.Player))
					{
						// The tutorial's CardType is converted to a category, and the popup shows
						// only if this player has ready-to-cast cards of that category; there is
						// no Count gating.
						if (playerController.CardController.HasReadyToCastCardsOfType(tutorial.Data.CardType.GetCategoryFromType()))
						{
							CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
							if (vTask.Prime())
							{
								yield return StartCoroutine(vTask);
							}
						}
					}
					
				}
			}
		}
		
		/// <summary>
		/// this is fired off once a match has completed (creature dies, support is destroyed etc.)
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnMatchIsCompletedTutorialEvent(PlayerController playerController, List<MatchResult> lMatchResults)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnMatch)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// The trigger comparison is computed once and reused in all three side
					// clauses.
					bool bIsOnMatch = tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnMatch;
					//check for applicable events
					if ((bIsOnMatch && tutorial.Data.Player && playerController.IsHumanPlayer()) ||
					    (bIsOnMatch && tutorial.Data.Opponent && !playerController.IsHumanPlayer()) ||
					    (bIsOnMatch && tutorial.Data.Opponent == tutorial.Data.Player))
					{	
						//tutorials only triggered by specific style of if 'OnMatch'
						bool bSatisfyCondition = true;
						//Normalize support card ids
						if(tutorial.Data.CardIds != null && tutorial.Data.CardIds.Count > 0)
						{
							// With card ids configured, at least one support result across all
							// match results must hold a card that passes the two-argument filter.
							// The search stops at the first hit by breaking out of both loops.
							// Without ids, bSatisfyCondition stays true.
							bool HasMatchedCard = false;
							foreach(MatchResult matchResults in lMatchResults)
							{
								// Only SupportResults are scanned. Match results with no supports
								// contribute nothing, and an empty lMatchResults leaves
								// HasMatchedCard false.
								foreach(SupportResult supportResult in matchResults.SupportResults)
								{
									Card card = supportResult.Support.Card;
									if(CardMatchTutorialFilter(card, tutorial.Data.CardIds))
									{
										HasMatchedCard = true;
										break;
									}
								}
								
								if(HasMatchedCard == true)
									break;
							}
							
							if(HasMatchedCard == true)
							{
								bSatisfyCondition = true;
							}
							else
							{
								bSatisfyCondition = false;
							}
						}
						
						if(bSatisfyCondition)
						{
							//lets check if we have a Count for the Event, if so count it..
							if (tutorial.Data.Count!=0)
							{
								// Counting happens only after the card condition holds, so matches
								// that fail the id check do not advance Counter.
								if (++tutorial.Counter < tutorial.Data.Count)
								{
									yield break;//skipping this event
								}
							}
							
							CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
							if (vTask.Prime())
							{
								yield return StartCoroutine(vTask);
							}
						}
					}					
				}
			}
		}

		/// <summary>
		/// this is fired off just before the start of the main phase
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnCheckSpellTargetTutorialEvent(Card card)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnSpellTarget)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// DismissTriggerInfo.Player is reused as the expected HasValidTarget value.
					// With DismissMoreInfo set, the tutorial completes only when the card's
					// valid-target state equals it; without DismissMoreInfo, any spell-target
					// check completes it.
					if (!tutorial.Data.DismissMoreInfo || (tutorial.Data.DismissMoreInfo && card.Castable.HasValidTarget == tutorial.Data.DismissTriggerInfo.Player))
					{
						ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
					}

				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					if (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnSpellTarget)
					{
						// Data.Player is likewise compared with HasValidTarget; for example,
						// Player=false shows the popup for a spell that has no valid target. No
						// side filter or Count gating applies here.
						if (card.Castable.HasValidTarget == tutorial.Data.Player)
						{
							CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
							if (vTask.Prime())
							{
								yield return StartCoroutine(vTask);
							}
						}
					}
					
				}
			}
		}

		/// <summary>
		/// this is fired off when  the player or opponent has clicked one of the planeswalker abilities
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnPlaneswalkerAbilityClickedTutorialEvent(PlayerController playerController, int index)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnPlaneswalkerAbilityClicked)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// With DismissMoreInfo set, DismissTriggerInfo.Count is the ability index that
					// must be clicked; for example, Count 1 completes the tutorial only on a click
					// of index 1.
					if (!tutorial.Data.DismissMoreInfo || (tutorial.Data.DismissMoreInfo && index == tutorial.Data.DismissTriggerInfo.Count))
					{
						ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
					}
					
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// Data.Count is an ability index here, not a repeat count. There is no clause
					// for equal side flags, so a tutorial must name the human or the non-human
					// side explicitly to fire.
					if ((tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnPlaneswalkerAbilityClicked && playerController.IsHumanPlayer() && tutorial.Data.Player && index == tutorial.Data.Count) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnPlaneswalkerAbilityClicked && !playerController.IsHumanPlayer() && tutorial.Data.Opponent && index == tutorial.Data.Count))
					{
						CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
					
				}
			}
		}

		
		/// <summary>
		/// this is fired off when it's your or opponents turn
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnBeginTurnTutorialEvent(PlayerController playerController)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnBeginTurn)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					if ((tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnBeginTurn && tutorial.Data.Player && playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnBeginTurn && tutorial.Data.Opponent && !playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnBeginTurn && tutorial.Data.Opponent == tutorial.Data.Player))
					{
						if (tutorial.Data.Count!=0)
						{
							if (++tutorial.Counter < tutorial.Data.Count)
							{
								yield break;//skipping this event
							}
						}

						// The 1.15 second delay comes after the count check, so a skipped call
						// returns without waiting.
						yield return new WaitForSeconds(1.15f);

						//Put the new card that was just drawn on the right side of the first slot
						if(tutorial.Data.ExtraBoolValue)
						{
							// With ExtraBoolValue set and at least two cards in hand, the last
							// card in the hand list is swapped into slot 0. The swap coroutine is
							// started but not awaited, so the popup below is created while the
							// swap runs.
							List<PRIDEREN.Model.Card> vHand = playerController.Player.Hand.GetCards();
							if(vHand.Count > 1)
							{
								StartCoroutine(playerController.CardController.DoSwapCardSlots(vHand[vHand.Count-1].Id, 0));
							}
						}


						CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
					
				}
			}
		}
		
		/// <summary>
		/// this is fired off right after a planeswalker has reduced the opponents health.  So while its the planeswalker's turn to strike the opposing player, this fires right after  you see your health meter update
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnNextPlaneswalkerHPCheckTutorialEvent(PlayerController playerController, PlayerController nextController)
		{
			// This handler has only a trigger, no dismiss step. Its side flags are inverted
			// relative to the other handlers: Data.Opponent pairs with a human playerController
			// and Data.Player with a non-human one, and the health checked belongs to
			// nextController.
			if (IsTutorialEncounter() && ApplicationContextProxy.Encounter.CurrentTutorial != null)
			{
				EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
				if ((tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnHPLimit && tutorial.Data.Opponent && playerController.IsHumanPlayer()) ||
				    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnHPLimit && tutorial.Data.Player && !playerController.IsHumanPlayer()))
				{
					// Count is a health threshold. With Count 10 the popup shows once
					// nextController's Health is 10 or less, for example 8, and not at 11.
					if(nextController.Player.Health <= tutorial.Data.Count)
					{
						yield return new WaitForSeconds(1.15f);

						CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// this is fired off when selecting a card with a planeswalker ability
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnPlaneswalkerAbilityReadyTutorialEvent(PlayerController playerController, PlaneswalkerAbilityController planeswalkerAbilityController)
		{
			// Nothing happens, not even dismissal, unless the ability controller reports at least
			// one unlocked ability.
			if (IsTutorialEncounter() && planeswalkerAbilityController.HasUnlockedAbilities())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnPlaneswalkerAbilityReady)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// With DismissMoreInfo set, DismissTriggerInfo.Count names the ability index
					// that must be unlocked for dismissal.
					if (!tutorial.Data.DismissMoreInfo || (tutorial.Data.DismissMoreInfo && planeswalkerAbilityController.AbilityIsUnlocked(tutorial.Data.DismissTriggerInfo.Count)))
					{
						ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
					}
					
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// Data.Count is an ability index passed to AbilityIsUnlocked. As with the
					// click handler, only an explicit human or non-human side flag fires.
					if ((tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnPlaneswalkerAbilityReady && playerController.IsHumanPlayer() && tutorial.Data.Player && planeswalkerAbilityController.AbilityIsUnlocked(tutorial.Data.Count)) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnPlaneswalkerAbilityReady && !playerController.IsHumanPlayer() && tutorial.Data.Opponent && planeswalkerAbilityController.AbilityIsUnlocked(tutorial.Data.Count)))
					{
						yield return new WaitForSeconds(1.15f);

						CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
					
				}
			}
		}
		
		/// <summary>
		/// this is fired off when the player clicks on either their hand or their opponents hand
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnShowingHandTutorialEvent(bool playerHand)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.ShownPopup && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnShowHand)
				{
					// Dismissal here also requires ShownPopup, so the tutorial only completes
					// after its popup has appeared. DismissTriggerInfo.Player matches opening the
					// player's own hand and DismissTriggerInfo.Opponent matches opening the other
					// hand.
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					if ((!tutorial.Data.DismissMoreInfo || (tutorial.Data.DismissMoreInfo && tutorial.Data.DismissTriggerInfo.Player && playerHand) || (tutorial.Data.DismissMoreInfo && tutorial.Data.DismissTriggerInfo.Opponent && !playerHand)))
					{
						// Dismissal runs through the CompleteCurrentPopup coroutine and is
						// awaited, unlike the direct CompleteEvent call in most handlers, so the
						// trigger check below runs only after it finishes.
						CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CompleteCurrentPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
					
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.EventTriggerType == EncounterTutorialEventType.OnShowHand)
				{
					//no need to check count as its triggered by user interaction
					if ((ApplicationContextProxy.Encounter.CurrentTutorial.Data.Player && playerHand) ||(ApplicationContextProxy.Encounter.CurrentTutorial.Data.Opponent && !playerHand))
					{
						CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
					
				}
			}
		}
		
		/// <summary>
		/// this is fired off when the player clicks out of hand mode
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnClosingHandTutorialEvent(bool playerHand)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnCloseHand)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.EventTriggerType == EncounterTutorialEventType.OnCloseHand)
				{
					CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
					if (vTask.Prime())
					{
						yield return StartCoroutine(vTask);
					}
				}
			}
		}
		
		public IEnumerator OnCardDroppedTutorialEvent(Card card, int newIndex)
		{
			if (IsTutorialEncounter())
			{
				//check any dismiss triggers
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnReorderCardDrop)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// DismissTriggerInfo.Count is the slot index the card must be dropped into,
					// and DismissTriggerInfo.Opponent is passed as ignoreEvergreen; the card ids
					// come from Data, not from DismissTriggerInfo.
					if (!tutorial.Data.DismissMoreInfo || (tutorial.Data.DismissMoreInfo && tutorial.Data.DismissTriggerInfo.Count == newIndex && CardMatchTutorialFilter(card, tutorial.Data.DismissTriggerInfo.CardType, tutorial.Data.DismissTriggerInfo.Evergreen, tutorial.Data.DismissTriggerInfo.Opponent, tutorial.Data.CardIds)))
					{
						ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
					}
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// Data.Count is the target slot and Data.Opponent is the ignoreEvergreen
					// switch. For example, Count 0 with CardType Creature and no ids fires only
					// when a creature carrying Data.Evergreen is dropped into slot 0.
					if (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnReorderCardDrop && tutorial.Data.Count == newIndex && CardMatchTutorialFilter(card, tutorial.Data.CardType, tutorial.Data.Evergreen, tutorial.Data.Opponent, tutorial.Data.CardIds))
					{
						CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
					
				}
			}
		}
		
		/// <summary>
		/// this is fired off after the planeswalker icon has been clicked
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnPlaneswalkerInfoClickedTutorialEvent(Player planeswalkerPlayer, Player humanPlayer)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnPlaneswalkerInfoClicked)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// Sides are decided by comparing the clicked planeswalker's Player object with
					// the human Player, not through a PlayerController.
					if ((tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnPlaneswalkerInfoClicked && tutorial.Data.Player && planeswalkerPlayer == humanPlayer) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnPlaneswalkerInfoClicked && tutorial.Data.Opponent && planeswalkerPlayer != humanPlayer) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnPlaneswalkerInfoClicked && tutorial.Data.Opponent == tutorial.Data.Player))
					{
						CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
					
				}
			}
		}
		
		/// <summary>
		/// this is fired when the end of encounter rewards are fired off (the versus screen)
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnVSScreenTutorialEvent(bool showEndResult, bool winner)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ((ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnShowVSScreenStartEncounter && showEndResult == false) || (ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnShowVSScreenEndEncounter && showEndResult == true)))
				{
					// showEndResult false matches the start-of-encounter VS screen trigger and
					// true matches the end one; each dismiss type completes only on its own
					// screen.
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				// The end-screen popup is further split by outcome: Data.Player selects it when
				// winner is true and Data.Opponent when winner is false. The start-screen popup
				// ignores winner and the side flags.
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ((ApplicationContextProxy.Encounter.CurrentTutorial.Data.EventTriggerType == EncounterTutorialEventType.OnShowVSScreenStartEncounter && showEndResult == false) || (ApplicationContextProxy.Encounter.CurrentTutorial.Data.EventTriggerType == EncounterTutorialEventType.OnShowVSScreenEndEncounter && showEndResult == true && ((winner && (ApplicationContextProxy.Encounter.CurrentTutorial.Data.Player)) || (!winner && (ApplicationContextProxy.Encounter.CurrentTutorial.Data.Opponent))))))
				{
					CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
					if (vTask.Prime())
					{
						yield return StartCoroutine(vTask);
					}
				}
			}
		}
		
		/// <summary>
		/// after the player has been told about all the rewards ALL of them.
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnObjectivesRewardsCompletedTutorialEvent()
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnObjectivesRewardsDone)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.EventTriggerType == EncounterTutorialEventType.OnObjectivesRewardsDone)
				{
					CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
					if (vTask.Prime())
					{
						yield return StartCoroutine(vTask);
					}
				}
			}
		}
		
		/// <summary>
		/// after the player has gained a level up.
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnGainLevelUpTutorialEvent()
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnLevelUpGained)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();

					// After completion the scene is searched for a ResultController. If one
					// exists, its view plays the tutorial result animation; if none exists, this
					// step is skipped without error.
					ResultController pResultController = UnityEngine.Object.FindObjectOfType<ResultController>();
					if(pResultController != null)
						pResultController.ResultView.DoAnimateTutorialResult();
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.EventTriggerType == EncounterTutorialEventType.OnLevelUpGained)
				{
					CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CreateTutorialPopup());
					if (vTask.Prime())
					{
						yield return StartCoroutine(vTask);
					}
				}
			}
		}

		/// <summary>
		/// after the player does something to a CardAblilityEvent
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnCardEnableTutorialEvent(Card card)
		{
			if (IsTutorialEncounter())
			{
				//check to see if we need to dismiss
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnCardEnabled)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// With DismissMoreInfo set, DismissTriggerInfo.Player is the AutoCastEnabled
					// value the card must have for the tutorial to complete.
					if (!tutorial.Data.DismissMoreInfo || (tutorial.Data.DismissMoreInfo && card.Castable.AutoCastEnabled == tutorial.Data.DismissTriggerInfo.Player))
					{
						ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
					}
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// Data.Player is compared with AutoCastEnabled; for example, Player=false
					// fires when the card's auto-cast is off. There is no side or Count check.
					if (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnCardEnabled && card.Castable.AutoCastEnabled == tutorial.Data.Player)
					{
						CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
				}
			}
		}

		/// <summary>
		/// If an encounter event has awaken as the eventType.
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnCardAwakenTutorialEvent(PlayerController playerController)
		{
			if (IsTutorialEncounter())
			{
				// As in the show-hand handler, dismissal requires that the current tutorial's
				// popup has already been shown.
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.ShownPopup && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnAwaken)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// The awaken lookup runs before the side check. A null result means no awaken
					// card is ready, and then no popup is shown.
					Card cardAwaken = playerController.CardController.HasAwakenReadyToCast();
					//check if the event is fired off or no..
					if ((tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnAwaken && tutorial.Data.Player && playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnAwaken && tutorial.Data.Opponent && !playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnAwaken && tutorial.Data.Opponent == tutorial.Data.Player))
					{
						if (cardAwaken != null)
						{
							// The ready awaken card is moved to slot 0. The swap is started
							// without being awaited, so it runs alongside popup creation.
							StartCoroutine(playerController.CardController.DoSwapCardSlots(cardAwaken.Id, 0));

							CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
							if (vTask.Prime())
							{
								yield return StartCoroutine(vTask);
							}
						}
					}
				}
			}
			
		}

		/// <summary>
		/// parameters are a little wonky here
		/// If an attacker is null its a strike to the player.
		/// If the defender is null its a strike to a planeswalker.
		/// 
		/// Creature vs. Creature
		/// attackingCreature=non-null, defendingCreature=non-null
		/// Creature vs. Player
		/// attackingCreature=non-null, defendingCreature=null
		/// Planeswalker vs. Creature
		/// attackingCreature=null, defendingCreature=non-null
		/// Planeswalker vs. Player
		/// attackingCreature=null, defendingCreature=null
		/// </summary>
		/// <param name="attackingCreature"></param>
		/// <param name="defendingCreature"></param>
		/// <returns></returns>
		public IEnumerator OnCreatureAttackTutorialEvent(Card attackingCreature, Card defendingCreature)
		{
			if (IsTutorialEncounter())
			{
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == EncounterTutorialEventType.OnCreatureAttack)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// With DismissMoreInfo set, the attacker must pass the filter as a Creature
					// with DismissTriggerInfo.Evergreen, and a nonzero DismissTriggerInfo.Count
					// ignores the evergreen. A null attacker always fails the filter, so strikes
					// without an attacking creature never dismiss in that mode.
					// DismissTriggerInfo.CardType then selects the target: Planeswalker for a null
					// defender and Creature for a non-null one.
					if (!tutorial.Data.DismissMoreInfo || (tutorial.Data.DismissMoreInfo && CardMatchTutorialFilter(attackingCreature, CardType.Creature, tutorial.Data.DismissTriggerInfo.Evergreen, Convert.ToBoolean(tutorial.Data.DismissTriggerInfo.Count), tutorial.Data.CardIds) && 
						((defendingCreature==null && tutorial.Data.DismissTriggerInfo.CardType==CardType.Planeswalker)||(defendingCreature!=null && tutorial.Data.DismissTriggerInfo.CardType==CardType.Creature))))
					{
						tutorial.CompleteEvent();
					}
				}

				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					// The trigger applies the same rules to the Data fields. For example, with no
					// card ids, Data.CardType Planeswalker and Count 1, any creature attacking
					// with a null defender fires, whatever its evergreen abilities.
					if (tutorial.Data.EventTriggerType == EncounterTutorialEventType.OnCreatureAttack  && CardMatchTutorialFilter(attackingCreature, CardType.Creature, tutorial.Data.Evergreen, Convert.ToBoolean(tutorial.Data.Count), tutorial.Data.CardIds))
					{
						if((defendingCreature==null && tutorial.Data.CardType==CardType.Planeswalker)||(defendingCreature!=null && tutorial.Data.CardType==CardType.Creature))
						{
							CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
							if (vTask.Prime())
							{
								yield return StartCoroutine(vTask);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Select a new ability from a Planeswalker card; fires before ability is applied.
		/// </summary>
		/// <returns></returns>
		public IEnumerator OnExploreAction(PlayerController playerController, bool bExplored)
		{
			if (IsTutorialEncounter())
			{
				// Follows the dismiss, side-filter and Count-gating pattern under the OnExploreGem
				// trigger; the decision rests only on the tutorial data, the player side and
				// Counter.
				EncounterTutorialEventType eTriggerType = EncounterTutorialEventType.OnExploreGem;
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == eTriggerType)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					if ((tutorial.Data.EventTriggerType == eTriggerType && tutorial.Data.Player && playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == eTriggerType && tutorial.Data.Opponent && !playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == eTriggerType && tutorial.Data.Opponent == tutorial.Data.Player))
					{
						if (tutorial.Data.Count!=0)
						{
							if (++tutorial.Counter < tutorial.Data.Count)
							{
								yield break;//skipping this event
							}
						}
						CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
				}
			}
			yield break;
		}
		
		/// <summary>
		/// Planeswalker is entering a new state, such as first color complete, first color incomplete or second color complete, after the count of currently discovered Explore gems has been evaluated but before being applied.
		/// </summary>
		/// <param name="eState"></param>
		/// <returns></returns>
		public IEnumerator OnPlaneswalkerGainState(PlayerController playerController, PlaneswalkerState eState)
		{
			if (IsTutorialEncounter())
			{
				// Same dismiss, side and Count pattern as OnExploreAction, keyed to
				// OnPlaneswalkerGainState.
				EncounterTutorialEventType eTriggerType = EncounterTutorialEventType.OnPlaneswalkerGainState;
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null && ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == eTriggerType)
				{
					ApplicationContextProxy.Encounter.CurrentTutorial.CompleteEvent();
				}
				
				if (ApplicationContextProxy.Encounter.CurrentTutorial != null)
				{
					EncounterTutorialEvent tutorial = ApplicationContextProxy.Encounter.CurrentTutorial;
					if ((tutorial.Data.EventTriggerType == eTriggerType && tutorial.Data.Player && playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == eTriggerType && tutorial.Data.Opponent && !playerController.IsHumanPlayer()) ||
					    (tutorial.Data.EventTriggerType == eTriggerType && tutorial.Data.Opponent == tutorial.Data.Player))
					{
						if (tutorial.Data.Count!=0)
						{
							if (++tutorial.Counter < tutorial.Data.Count)
							{
								yield break;//skipping this event
							}
						}
						CoreTask vTask = CoreTask.Wrap(tutorial.CreateTutorialPopup());
						if (vTask.Prime())
						{
							yield return StartCoroutine(vTask);
						}
					}
				}
			}
			yield break;
		}
		
		public IEnumerator OnCardGainEvergreen(Card card, PlayerController playerController)
		{
			// Reuses the cast handler body, so the card filter and the raid and ascend checks all
			// apply to evergreen gains under their own trigger type.
			return OnCastingCardTutorialEvent(card, playerController, EncounterTutorialEventType.OnCardGainEvergreen);
		}

		/// <summary>
		/// Dismiss-only helper shared by the four card-detail and card-ability handlers. It never
		/// shows a popup, and it completes the tutorial through the awaited CompleteCurrentPopup
		/// coroutine when the dismiss trigger matches.
		/// </summary>
		private IEnumerator OnGenericCardEvent(Card pCard, EncounterTutorialEventType eDismissTriggerType)
		{
			if (IsTutorialEncounter() && 
				ApplicationContextProxy.Encounter.CurrentTutorial != null && 
				ApplicationContextProxy.Encounter.CurrentTutorial.Data.DismissTriggerType == eDismissTriggerType)
			{
				CoreTask vTask = CoreTask.Wrap(ApplicationContextProxy.Encounter.CurrentTutorial.CompleteCurrentPopup());
				if (vTask.Prime())
				{
					yield return StartCoroutine(vTask);
				}
			}
		}

		public IEnumerator OnShowCardDetail(Card pCard)
		{
			return OnGenericCardEvent(pCard, EncounterTutorialEventType.OnShowCardDetail);
		}

		public IEnumerator OnSelectCardAbility(Card pCard)
		{
			return OnGenericCardEvent(pCard, EncounterTutorialEventType.OnSelectCardAbility);
		}

		public IEnumerator OnActivateCardAbility(Card pCard)
		{
			return OnGenericCardEvent(pCard, EncounterTutorialEventType.OnActivateCardAbility);
		}

		public IEnumerator OnPostActivateCardAbility(Card pCard)
		{
			return OnGenericCardEvent(pCard, EncounterTutorialEventType.OnPostActivateCardAbility);
		}
		#endregion

		#region Completion of encounter tutorials outside of the encounter

		/// <summary>
		/// Applies out-of-encounter tutorial completion to the user profile by comparing each
		/// string with Tutorials enum names. Only the NissaTrials and BFZUnlocked names change
		/// anything; other strings are ignored. ModifiedTutorial receives the same value as
		/// completed, so passing completed false both clears the flag and sets ModifiedTutorial
		/// false.
		/// </summary>
		public void CompleteTutorials(List<string> tutorialsToComplete, bool completed = true)
		{
			for (int i = 0; i < tutorialsToComplete.Count; i++)
			{
				if (tutorialsToComplete[i] == Tutorials.NissaTrials.ToString())
				{
					ApplicationContextProxy.UserProfile.Tutorials.CompletedNissaTrials = completed;
					ApplicationContextProxy.UserProfile.ModifiedTutorial = completed;
				}

				if (tutorialsToComplete[i] == Tutorials.BFZUnlocked.ToString())
				{
					ApplicationContextProxy.UserProfile.Tutorials.UnlockedBFZ = completed;
					ApplicationContextProxy.UserProfile.ModifiedTutorial = completed;
				}
			}
		}
		#endregion

		#region Contextual Tutorials
		/// <summary>
		///a little wasteful to create a new prefab for each contextual tutorial.
		/// </summary>
		/// <param name="popupIndex"></param>
		/// <param name="titleKey"></param>
		/// <param name="textKey"></param>
		/// <returns></returns>
		private IEnumerator CreateContextualTutorialPopup(int popupIndex, string titleKey, string textKey)
		{
			// Only one contextual popup can exist at a time. If one is already alive, the
			// coroutine ends at once without showing anything or waiting.
			if (_contextualPopup == null)
			{
				// The factory is looked up in the scene on every call. If there is no factory, or
				// it returns null, the coroutine ends immediately and the busy flag is left
				// unchanged.
				TutorialPopupFactory _popupFactory = UnityEngine.Object.FindObjectOfType<TutorialPopupFactory>();
				if (_popupFactory != null)
				{
					_contextualPopup = _popupFactory.CreateTutorialPopup(popupIndex);
				}

				if (_contextualPopup != null)
				{
					_currentlyShowingPopup = true;
					// The title and text keys are handed to the view. The Completed listener
					// routes the view's completion to OnContextualTutorialApproval, which is the
					// only thing that ends the wait below.
					UGUITutorialPopupGenericView popupView = _contextualPopup.GetComponentInChildren<UGUITutorialPopupGenericView>();
					if (popupView != null)
					{
						popupView.SetTitle(titleKey, null);
						popupView.SetText(textKey, null);
						popupView.HasApprovalPopup = true;
						popupView.Completed.AddListener(OnContextualTutorialApproval);
					
						_completedShowingContextualPopup = false;
						// Yields one frame at a time until the approval callback sets the flag, so
						// a caller that yields on this coroutine stays blocked until the popup's
						// Completed event fires.
						while (!_completedShowingContextualPopup)
						{
							yield return null;
						}
					}
				}
			}

		}

		/// <summary>
		/// Approval callback: destroys and forgets the popup so the next
		/// CreateContextualTutorialPopup can build a new one, then releases the wait loop and
		/// clears the busy flag.
		/// </summary>
		private void OnContextualTutorialApproval()
		{
			if (_contextualPopup != null)
			{
				GameObject.Destroy(_contextualPopup);
				_contextualPopup = null;
			}
			_completedShowingContextualPopup = true;
			_currentlyShowingPopup = false;
		}

		public IEnumerator OnBerserkerAttackContextualTutorial()
		{
			// Each wrapper pairs a ContextualTutorials type with a popup prefab index and title
			// and text keys. The type is what gets recorded in the profile, so once it is recorded
			// later calls skip the popup.
			return GenericContextualTuto(ContextualTutorials.BerserkerAttackTutorial, 10, "Tuto_Creatures_TooMany1_Title", "Tuto_Creatures_TooMany1_Text");
		}

		public IEnumerator OnDefenderDefendContextualTutorial()
		{
			return GenericContextualTuto(ContextualTutorials.DefenderTutorial, 11, "Tuto_Creatures_Defend_Title", "Tuto_Creatures_Defend_Text");
		}
			
		public IEnumerator OnMeldContextualTutorial()
		{
			return GenericContextualTuto(ContextualTutorials.MeldTutorial, 54, "Tuto_Meld_Title", "Tuto_Meld_Text");
		}

		public IEnumerator OnSupportMatchContextualTutorial()
		{
			return GenericContextualTuto(ContextualTutorials.SupportGemMatched, 27, "Tuto_Support_Matched_Title", "Tuto_Support_Matched_Text");
		}

		public IEnumerator OnSupportOwnershipContexturalTutorial()
		{
			// This type shares prefab index 27 with SupportGemMatched, but completion is tracked
			// per type, so completing one does not suppress the other.
			return GenericContextualTuto(ContextualTutorials.SupportOwnershipTutorial, 27, "Tuto_Support_OnBoard_Title", "Tuto_Support_OnBoard_Text");
		}

		public IEnumerator OnAutoCastOffContexturalTutorial()
		{
			return GenericContextualTuto(ContextualTutorials.AutoCastOffTutorial, 14, "Tuto_Spell_Off1_Title", "Tuto_Spell_Off1_Text");
		}

		public IEnumerator OnCardEnterGraveyard()
		{
			// Returns null rather than a coroutine inside tutorial encounters and battle simulations
			// (which show no contextual popups and have no player's progression), so callers must
			// handle a null enumerator.
			if (ApplicationContextProxy.Encounter.IsTutorial || GameContext.Instance.isBattleSimulation)
				return null;

			// The pages for this tutorial come from progression data rather than literals: one
			// page for each tutorial event tagged GraveyardCardTab in any encounter.
			return GenericContextualTuto(GetProgressionTutorials(ContextualTutorials.GraveyardCardTab));
		}
		
		/// <summary>
		/// Built on the first OnShowGraveyardCardList call and reused afterwards, since its
		/// contents are the same every time.
		/// </summary>
		ContextualTutorialParams[] m_vGraveyardCardItemParams = null;

		public IEnumerator OnShowGraveyardCardList()
		{
			ContextualTutorials eTutorialType = ContextualTutorials.GraveyardCardItem;
			// Both pages share the GraveyardCardItem type, so one GenericContextualTuto run shows
			// both in order and records the type once.
			if(m_vGraveyardCardItemParams == null)
				m_vGraveyardCardItemParams = new ContextualTutorialParams[]
			{
				new ContextualTutorialParams(eTutorialType, 61, "Tuto_GRN_T4_01_Title", "Tuto_GRN_T4_05_Text"),		
				new ContextualTutorialParams(eTutorialType, 63, "Tuto_GRN_T4_01_Title", "Tuto_GRN_T4_06_Text"),
			};
			
			return GenericContextualTuto(m_vGraveyardCardItemParams);
		}

		public IEnumerator ShowLoopPreventionSystemTutorial()
		{
			ContextualTutorials eTutorialType = ContextualTutorials.LoopPreventionSystem;
			// Both pages share the same type and prefab index. They are shown one after the other
			// in a single run because the profile is updated only after the loop ends.
			ContextualTutorialParams[] vParams = new ContextualTutorialParams[]
			{
				new ContextualTutorialParams(eTutorialType, LoopPreventionSystemTutorialIndex, "Tuto_LoopPrevention_Title", "Tuto_LoopPrevention_01"),		
				new ContextualTutorialParams(eTutorialType, LoopPreventionSystemTutorialIndex, "Tuto_LoopPrevention_Title", "Tuto_LoopPrevention_02"),
			};

			return GenericContextualTuto(vParams);
		}

		public IEnumerator ShowCardVisualAidTutorial()
		{
			ContextualTutorials eTutorialType = ContextualTutorials.CardVisualAid;
			UserProfile vUserProfile = ApplicationContextProxy.ApplicationContext.UserProfile;
			// The second page's text key depends on whether the profile has viewed the events
			// unlock. The array is rebuilt on every call, so the choice reflects the current
			// profile.
			bool bUnlockedEvents = vUserProfile.Tutorials.ViewedEventsUnlock;
			ContextualTutorialParams[] vParams = new ContextualTutorialParams[]
			{
				new ContextualTutorialParams(eTutorialType, CardVisualAidTutorialIndex, "Tuto_RNA_T6_01_Title", "Tuto_RNA_T6_01_Text"),		
				new ContextualTutorialParams(eTutorialType, CardVisualAidTutorialIndex, "Tuto_RNA_T6_01_Title", bUnlockedEvents ? "Tuto_RNA_T7_01_Text" : "Tuto_RNA_T6_02_Text"),
				new ContextualTutorialParams(eTutorialType, CardVisualAidTutorialIndex, "Tuto_RNA_T6_01_Title", "Tuto_RNA_T6_03_Text"),
			};
			
			return GenericContextualTuto(vParams);
		}
		
		/// <summary>
		/// Walks the player's progression in plane, encounter and event order. Every tutorial event
		/// tagged with the given contextual type becomes a popup page, and its start and completion
		/// actions are copied across. With no tagged events it returns an empty array, which
		/// GenericContextualTuto walks without showing anything.
		/// </summary>
		private ContextualTutorialParams[] GetProgressionTutorials(ContextualTutorials eType)
		{
			List<EncounterTutorialEventData> lData = new List<EncounterTutorialEventData>();
			IList<PRIDEREN.Model.Plane> lPlanes = ApplicationContextProxy.UserProfile.Progression.GetPlanes();
			foreach (PRIDEREN.Model.Plane pPlane in lPlanes)
			{
				foreach (Encounter pEncounter in pPlane.GetEncounters())
				{
					foreach (EncounterTutorialEvent pTutorial in pEncounter.GetTutorialEvents())
					{
						if (pTutorial.Data.ContextualTutorial == eType)
						{
							lData.Add(pTutorial.Data);
						}
					}
				}
			}
			
			List<ContextualTutorialParams> lTutos = new List<ContextualTutorialParams>(lData.Count);
			foreach (EncounterTutorialEventData pData in lData)
			{
				ContextualTutorialParams pParams = new ContextualTutorialParams(eType, pData.PopupTypeIndex, pData.Title, pData.Text);
				pParams.m_eActionOnStart = pData.ActionOnStart;
				pParams.m_eActionOnComplete = pData.ActionOnComplete;
				lTutos.Add(pParams);
			}
			
			return lTutos.ToArray();
		}
		#endregion

		#region generic contextual tutorial coroutines

		/// <summary>
		/// Describes one popup page of a contextual tutorial. The two action fields are set only
		/// for pages built from progression data; otherwise they keep the enum's default value.
		/// </summary>
		class ContextualTutorialParams
		{
			public ContextualTutorials m_eType;
			public int m_iPopupIndex;
			public string m_sTitleKey;
			public string m_sTextKey;
			public EncounterTutorialActionType m_eActionOnStart;
			public EncounterTutorialActionType m_eActionOnComplete;

			public ContextualTutorialParams(ContextualTutorials eType, int iPopupIndex, string sTitleKey, string sTextKey)
			{
				m_eType = eType;
				m_iPopupIndex = iPopupIndex;
				m_sTitleKey = sTitleKey;
				m_sTextKey = sTextKey;
			}
		}

		/// <summary>
		/// Single-page form used by the simple contextual wrappers.
		/// </summary>
		private IEnumerator GenericContextualTuto(ContextualTutorials tuto, int index, string titleKey, string textKey)
		{
			return GenericContextualTuto(new ContextualTutorialParams(tuto, index, titleKey, textKey));
		}

		/// <summary>
		/// Runs a sequence of contextual popup pages. It returns at once while another contextual
		/// popup is showing and does nothing in battle simulations. For each page whose type is not
		/// yet in the profile's completed list, it runs the start action, shows the popup and waits
		/// for approval, then runs the completion action.
		/// </summary>
		private IEnumerator GenericContextualTuto(params ContextualTutorialParams[] vTutorials)
		{
			if (IsShowingPopup)
			{
				yield break;
			}

			if (GameContext.Instance.isBattleSimulation == false)
			{
				// Types are gathered here and written to the profile only after every page has
				// been shown, so each page's profile check still sees its type as incomplete. For
				// example, both loop-prevention pages show, the type is added once, and the next
				// call skips both pages.
				List<string> lCompletedTutorials = new List<string>();

				foreach (var pTutorialParam in vTutorials)
				{
					string sType = pTutorialParam.m_eType.ToString();
					if (!ApplicationContextProxy.UserProfile.Tutorials.CompletedContextualTutorials.Contains(sType))
					{
						// Keeps a type shared by several pages from being appended to the profile
						// more than once.
						if (lCompletedTutorials.Contains(sType) == false)
						{
							lCompletedTutorials.Add(sType);
						}

						CoreTask pTask = CoreTask.Wrap(EncounterTutorialEvent.ExecuteAction(pTutorialParam.m_eActionOnStart));
						if (pTask.Prime())
						{
							yield return StartCoroutine(pTask);
						}

						// Waits for the popup to be approved before the completion action runs.
						yield return StartCoroutine(CreateContextualTutorialPopup(pTutorialParam.m_iPopupIndex, pTutorialParam.m_sTitleKey, pTutorialParam.m_sTextKey));

						pTask = CoreTask.Wrap(EncounterTutorialEvent.ExecuteAction(pTutorialParam.m_eActionOnComplete));
						if (pTask.Prime())
						{
							yield return StartCoroutine(pTask);
						}
					}
				}

				// ModifiedTutorial is set even when every page was already complete and the list
				// is empty; the new types are appended in page order.
				ApplicationContextProxy.UserProfile.ModifiedTutorial = true;				
				ApplicationContextProxy.UserProfile.Tutorials.CompletedContextualTutorials.AddRange(lCompletedTutorials);
			}
		}
		#endregion
	}
}
