/*
 * Drives one player's side of a match. It wraps a Player model and keeps its views in step with
 * it, runs the turn's phases and steps as coroutines, and resolves life gain, mana gain, damage,
 * reclaiming, and triggered or static abilities. Sibling controllers on the same GameObject are
 * fetched lazily, and the game and board controllers come from shared instances. Methods such as
 * DoGainLife and DoTakeDamage change the model first, refresh the view, and then run triggered
 * abilities through GameController, awaiting each CoreTask only when Prime() returns true. A turn
 * runs DoBeginTurn, then the main, match and combat phase entries, and ends with DoEndTurn, which
 * enters the ending phase, fires end-step triggers, untaps and sets Idle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Lorrorio.Core;
using Lorrorio.Localization;

using PRIDEREN.Abilities;
using PRIDEREN.Actions;
using PRIDEREN.Conditions;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using PRIDEREN.Selectors;
using PRIDEREN.View;

namespace PRIDEREN.Controller
{
	/// <summary>
	/// Lives as a component on the player's GameObject. ManaController, BattlefieldController,
	/// CardController, PlaneswalkerAbilityController, the input controller and effect components
	/// such as Hexproof or ModifyDamage are all read from that same object with GetComponent, so
	/// they must sit beside it for the getters and checks below to find them.
	/// </summary>
	public class PlayerController : ControllerBase
	{
		/// <summary>
		/// Caches for the lazy getters below. Each stays null until its getter is first read, and
		/// is looked up again on later reads for as long as the lookup keeps returning null.
		/// </summary>
		private GameController _gameController;
		private ManaController _manaController;
		private BattlefieldController _battlefieldController;
		private CardController _cardController;
		private BoardController _boardController;
		private PlaneswalkerAbilityController _planeswalkerAbilityController;
		/// <summary>
		/// Backs Enraged. When it is set, DoTakeDamage multiplies incoming damage by
		/// Constants.kEnragedMultiplier, but only if executeOnTakeDamageAbilties is true. It also
		/// passes the flag to the view factory when creating damage text.
		/// </summary>
		private bool _enraged;
		private bool _supercharged;
		/// <summary>
		/// Re-entrancy guard for DoGainLife. The outermost call sets it and is the only call that
		/// clears it, together with every replacement's m_bExecuting flag. A life gain started by a
		/// replacement's own Instead actions therefore runs nested without wiping the flags of the
		/// call that caused it.
		/// </summary>
		private bool m_bStartedGainLife;
		/// <summary>
		/// Subtracted from PlaneswalkerView.TrailRootPosition in DoTakeDamage, so damage text
		/// spawns 15 units lower on the Y axis than the trail root.
		/// </summary>
		private Vector3 _damageTextOffset = new Vector3(0f, 15f, 0f);

		/// <summary>
		/// The model this controller reads and mutates. Methods here change it and then call
		/// UpdateView so the views match it.
		/// </summary>
		public Player Player { get; set; }
		/// <summary>
		/// Passed to the ActionRunner and AbilityRunner calls made by this controller, and used by
		/// DoReclaim to ask for a creature. Actions run for an attacker in DoTakeDamage use the
		/// attacker controller's Selector instead.
		/// </summary>
		public SelectorBase Selector { get; set; }
		public UGUIPlayerView PlayerView { get; set; }
		public UGUIPlaneswalkerView PlaneswalkerView { get; set; }
		public CameraController CameraController { get; set; }

		public bool ShouldHighlightBoardDuringTurn { get; set; }

		/// <summary>
		/// Read straight from the model; within this class, Lock and Unlock are what change it.
		/// </summary>
		public bool Locked
		{
			get
			{
				return this.Player.Locked;
			}
		}

		/// <summary>
		/// Resolves GameController.Instance on first use and keeps that reference, so later reads
		/// skip the singleton lookup once it has succeeded.
		/// </summary>
		public GameController GameController
		{
			get
			{
				if(null == this._gameController)
				{
					this._gameController = GameController.Instance;
				}
				return this._gameController;
			}
		}

		/// <summary>
		/// Looked up on this GameObject. If the component is missing, the getter returns null and
		/// tries again on every read, so callers such as DoGainMana and DoProcessMatchResult need
		/// it attached.
		/// </summary>
		public ManaController ManaController
		{
			get
			{
				if(null == this._manaController)
				{
					this._manaController = base.GetComponent<ManaController>();
				}
				return this._manaController;
			}
		}

		public BattlefieldController BattlefieldController
		{
			get
			{
				if(null == this._battlefieldController)
				{
					this._battlefieldController = base.GetComponent<BattlefieldController>();
				}
				return this._battlefieldController;
			}
		}

		public CardController CardController
		{
			get
			{
				if(null == this._cardController)
				{
					this._cardController = base.GetComponent<CardController>();
				}
				return this._cardController;
			}
		}

		/// <summary>
		/// Unlike the component getters, this one comes from the BoardController singleton rather
		/// than from this GameObject.
		/// </summary>
		public BoardController BoardController
		{
			get
			{
				if (null == this._boardController)
				{
					this._boardController = BoardController.Instance;
				}
				return this._boardController;
			}
		}

		/// <summary>
		/// Fetched from this GameObject like the mana controller. DoUpkeepStep and
		/// DoProcessMatchResult rely on it being present.
		/// </summary>
		public PlaneswalkerAbilityController PlaneswalkerAbilityController
		{
			get
			{
				if(null == this._planeswalkerAbilityController)
				{
					this._planeswalkerAbilityController = base.GetComponent<PlaneswalkerAbilityController>();
				}
				return this._planeswalkerAbilityController;
			}
		}

		public bool Enraged
		{
			get
			{
				return this._enraged;
			}
			set { this._enraged = value; }
		}

		public bool Supercharged
		{
			get
			{
				return this._supercharged;
			}
			set { this._supercharged = value; }
		}

		/// <summary>
		/// Refreshes the views once, then attaches an EffectController to this GameObject.
		/// DoDestroyUntilBeginningOfTurnEffects later finds these controllers across the scene with
		/// FindObjectsOfType, so each player's one is included.
		/// </summary>
		void Start()
		{
			this.UpdateView(forced: false);

			base.gameObject.AddComponent<EffectController>();
		}

		void OnDestroy()
		{
		}

		/// <summary>
		/// Runs the base refresh, then passes the same forced flag to the battlefield and card
		/// controllers, so one call covers this controller and both child controllers.
		/// </summary>
		public override void UpdateView(bool forced = false)
		{
			base.UpdateView(forced);

			this.BattlefieldController.UpdateView(forced);
			this.CardController.UpdateView(forced);
		}

		// Update the PlaneswalkerView of the player (Health/Swaps etc.)
		protected override void OnUpdateView()
		{
			// With no PlaneswalkerView assigned, nothing is pushed. Otherwise identity, art, mana,
			// health, swaps, phase and zone counts are all copied from the model again, so the
			// panel shows the Player state as it is at the moment of the call.
			if (null != this.PlaneswalkerView)
			{
				this.PlaneswalkerView.SetPlayer(this.Player);
				this.PlaneswalkerView.SetArt(this.Player.Planeswalker.Data.Series, this.Player.Planeswalker.ArtGameScene);
				this.PlaneswalkerView.InstantiateMana(	this.Player.Planeswalker.Data.Mana);

				// While the planeswalker's alternate form is active, the planeswalker's own Name
				// is shown instead of the player's name.
				if (this.Player.Planeswalker.AlternateFormActive)
				{
					this.PlaneswalkerView.SetName(this.Player.Planeswalker.Name);
				}
				else
				{
					this.PlaneswalkerView.SetName(this.Player.Name);
				}
				
				this.PlaneswalkerView.SetUsername(this.Player.Username);
				this.PlaneswalkerView.SetHealth(this.Player.Health);
				this.PlaneswalkerView.SetSwaps(this.Player.SwapsRemaining);
				this.PlaneswalkerView.SetPhase(this.Player.Phase);
				this.PlaneswalkerView.SetLibraryCount(this.Player.Library.Count);
				this.PlaneswalkerView.SetGraveyardCount(this.Player.Graveyard.Count);
			}
		}

		/// <summary>
		/// Init methods used to setup the player before the match
		/// </summary>
		public void InitFirstTurn()
		{
			// Only reveals the hand through the card controller's zone view; DoBeginTurn does the
			// same at the start of each turn.
			this.CardController.ZoneView.ShowHand();
		}

		public void Lock()
		{
			// Input is disabled before the model is locked and the view refreshed. A GameObject
			// with no InputControllerBase is still locked in the model. Unlock reverses the same
			// three steps in the same order.
			InputControllerBase input = base.GetComponent<InputControllerBase>();
			if(null != input)
			{
				input.Disable();
			}
			
			this.Player.LockPlayer();
			this.UpdateView();
		
		}

		public void Unlock()
		{
			InputControllerBase input = base.GetComponent<InputControllerBase>();
			if(null != input)
			{
				input.Enable();
			}
			
			this.Player.UnlockPlayer();
			this.UpdateView();
			
		}

		public bool HasSwaps()
		{
			// True only for a positive SwapsRemaining; zero gives false.
			return (this.Player.SwapsRemaining > 0);
		}

		#region Phase State Machine

		public IEnumerator DoEnterBeginningPhase()
		{
			// Sets the phase and refreshes synchronously; the coroutine ends on its first step
			// without waiting a frame.
			this.Player.SetPhase(Phase.Beginning);
			this.UpdateView();
			
			yield break;
		}

		public IEnumerator DoEnterMainPhase(bool animated = true)
		{
			// Logs the phase start. For the human player, it then re-allows effect help popups and
			// unlocks camera input, both of which DoEnterMatchPhase turns off again. An AI player
			// only gets the phase change.
			CombatLog.Instance.LogStartPhase(Phase.Main);
			if (this.IsHumanPlayer())
			{
				EffectController.CanShowEffectHelpPopup = true;

				this.CameraController.UnlockInput();
			}

			this.Player.SetPhase(Phase.Main);
			this.UpdateView();

			yield break;
		}

		public IEnumerator DoEnterMatchPhase()
		{
			// Camera input is locked and help popups are disabled before the camera returns to
			// neutral. The Match phase is set only after that move has been awaited, or at once if
			// the camera is already at neutral.
			this.CameraController.LockInput();
			
			EffectController.CanShowEffectHelpPopup = false;
			
			// Move the camera back to its neutral position.
			if(false == this.CameraController.IsAtNeutral())
			{
				CoreTask goToNeutralTask;
				goToNeutralTask = CoreTask.Wrap(this.CameraController.GoToNeutral());

				if (goToNeutralTask.Prime())
				{
					yield return this.StartCoroutine(goToNeutralTask);
				}
			}

			this.Player.SetPhase(Phase.Match);
			this.UpdateView();
		}	

		public IEnumerator DoEnterCombatPhase()
		{
			// The phase is set and shown before OnBeginCombat triggers run, so abilities resolving
			// there already see Phase.Combat.
			this.Player.SetPhase(Phase.Combat);
			this.UpdateView();

			AbilityEventData abilityEventData = new AbilityEventData();
			abilityEventData.TriggerController = this;
			CoreTask abilitiesTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityEventData, TriggerType.OnBeginCombat, false));
			if (abilitiesTask.Prime())
			{
				yield return this.StartCoroutine(abilitiesTask);
			}
		}
		
		public IEnumerator DoEnterEndingPhase()
		{
			this.Player.SetPhase(Phase.Ending);
			this.UpdateView();
			// DeactivateTurn is started but not awaited, so the turn-off animation plays while
			// DoEndTurn goes on to the end-step triggers.
			if(this.Animated)
			{
				this.StartCoroutine(this.PlaneswalkerView.DeactivateTurn());
			}

			yield break;
		}
		#endregion

		public bool IsHumanPlayer()
		{
			// Both tests must pass: this must be the GameController's human-player slot, and its
			// input component must be a UserInputController. DoBeginTurn's popup choice checks
			// only the first of these.
			return (this.GameController.GetHumanPlayer() == this && this.GetComponent<InputControllerBase>() is UserInputController);
		}

		public bool HasHexproof
		{
			get
			{
				// A LoseHexproof component cancels Hexproof, so having both yields false.
				return (null != this.GetComponent<Hexproof>() && null == this.GetComponent<LoseHexproof>());
			}
		}

		public bool HasPreventDamage
		{
			get
			{
				// LosePreventDamage cancels PreventDamage in the same way. DoTakeDamage uses this
				// to set FinalAmount to zero before any modifier is considered.
				return (null != this.GetComponent<PreventDamage>() && null == this.GetComponent<LosePreventDamage>());
			}
		}

		public bool HasModifyDamage
		{
			get
			{
				// True whenever a ModifyDamage component is attached to this GameObject.
				return (null != this.GetComponent<ModifyDamage>() && null != this.GetComponent<ModifyDamage>());
			}
		}

		public int ModifyDamageAmount
		{
			get
			{
				// Reads from the attached ModifyDamage. GetComponent returns null when there is
				// none, so check HasModifyDamage before reading this.
				return this.GetComponent<ModifyDamage>().Amount;
			}
		}

		/// <summary>
		/// Does the begin turn process according the the current's player rules.
		/// </summary>
		public IEnumerator DoBeginTurn()
		{
			// The hand is shown even when not animated; only the turn banner and the begin-turn
			// popup depend on Animated.
			this.CardController.ZoneView.ShowHand();
			if(this.Animated)
			{
				CoreTask planeswalkerviewTask = CoreTask.Wrap(this.PlaneswalkerView.DoActivateTurn());
				if (planeswalkerviewTask.Prime())
				{
					yield return this.StartCoroutine(planeswalkerviewTask);
				}

				// Chooses the popup by the human-player slot alone, without the input-type check
				// that IsHumanPlayer adds.
				bool playerTurn = (this.GameController.GetHumanPlayer() == this);
				if (playerTurn)
				{
					// Human popup: index 0, a flag raised once Hand.Count reaches
					// Constants.kMaxHandSize, and the game's enrage, supercharge and legendary
					// turn counters. The opponent variant below passes index 1, false, and zero
					// for all three counters.
					CoreTask animTask = CoreTask.Wrap(this.PlayerView.DoAnimateBeginTurn("GameScene_PopupMessage_PlayerTurn",
																				   0,
																				   (this.Player.Hand.Count >= Constants.kMaxHandSize),
																				   this.GameController.TurnsToEnrage,
																				   this.GameController.TurnsToSupercharge,
																				   this.GameController.TurnsToLegendary));
					if (animTask.Prime())
					{
						yield return this.StartCoroutine(animTask);
					}
				}
				else
				{
					CoreTask animTask = CoreTask.Wrap(this.PlayerView.DoAnimateBeginTurn("GameScene_PopupMessage_OpponentTurn", 1, false, 0, 0, 0));
					if(animTask.Prime())
					{
						yield return this.StartCoroutine(animTask);
					}
				}
			}

			// Cleanup order: creatures regenerate, until-beginning-of-turn effects are destroyed,
			// UntilBeginTurn match bonuses are dropped, and only then are destroyed creatures
			// discarded and summoned-this-turn flags cleared.
			CoreTask battlefieldRegenerateTask;
			battlefieldRegenerateTask = CoreTask.Wrap(this.BattlefieldController.DoRegenerateCreatures());
			if (battlefieldRegenerateTask.Prime())
			{
				yield return this.StartCoroutine(battlefieldRegenerateTask);
			}

			battlefieldRegenerateTask = CoreTask.Wrap(this.DoDestroyUntilBeginningOfTurnEffects(this));
			if (battlefieldRegenerateTask.Prime())
			{
				yield return this.StartCoroutine(battlefieldRegenerateTask);
			}

			// Removes bonuses marked UntilBeginTurn from this planeswalker's match bonus pool,
			// after the effect cleanup above has run.
			this.Player.Planeswalker.MatchBonusPool.RemoveAll(MatchBonusType.UntilBeginTurn);

			battlefieldRegenerateTask = CoreTask.Wrap(this.BattlefieldController.DoDiscardDestroyedCreatures());
			if (battlefieldRegenerateTask.Prime())
			{
				yield return this.StartCoroutine(battlefieldRegenerateTask);
			}

			battlefieldRegenerateTask = CoreTask.Wrap(this.BattlefieldController.DoRemoveSummonedThisTurnFlag());
			if (battlefieldRegenerateTask.Prime())
			{
				yield return this.StartCoroutine(battlefieldRegenerateTask);
			}

			AbilityEventData abilityData = new AbilityEventData();
			abilityData.TriggerController = this;
			CoreTask abilitiesTask;
			// OnBeginUpkeep triggers run before DoUpkeepStep. The second discard pass right after
			// them removes creatures destroyed while those triggers resolved.
			abilitiesTask = CoreTask.Wrap(this.GameController.DoTriggeredAbilities(abilityData, TriggerType.OnBeginUpkeep, false));
			if (abilitiesTask.Prime())
			{
				yield return this.StartCoroutine(abilitiesTask);
			}

			battlefieldRegenerateTask = CoreTask.Wrap(this.BattlefieldController.DoDiscardDestroyedCreatures());
			if (battlefieldRegenerateTask.Prime())
			{
				yield return this.StartCoroutine(battlefieldRegenerateTask);
			}

			CoreTask upkeepTask;
			// Runs after the upkeep triggers; it clears the planeswalker ability disabled list and
			// then runs the model's upkeep.
			upkeepTask = CoreTask.Wrap(this.DoUpkeepStep());
			if (upkeepTask.Prime())
			{
				yield return this.StartCoroutine(upkeepTask);
			}

			// Card views are refreshed before the first tutorial hook and before the draw.
			this.GameController.UpdateCardControllerView();

			// Onboarding tutorial events
			CoreTask onboardingTask;
			// Tutorial hooks run in a fixed order around the draw: the upkeep hook before it, then
			// turn start, card awaken, the next player's planeswalker health check and
			// ability-ready after it.
			onboardingTask = CoreTask.Wrap(GameController.Instance.TutorialController.OnBeginUpkeepTutorialEvent(this));
			if (onboardingTask.Prime())
			{
				yield return this.StartCoroutine(onboardingTask);
			}

			CoreTask drawStepTask;
			drawStepTask = CoreTask.Wrap(this.DoDrawStep());
			if (drawStepTask.Prime())
			{
				yield return this.StartCoroutine(drawStepTask);
			}

			onboardingTask = CoreTask.Wrap(this.GameController.TutorialController.OnBeginTurnTutorialEvent(this));
			if (onboardingTask.Prime())
			{
				yield return this.StartCoroutine(onboardingTask);
			}

			onboardingTask = CoreTask.Wrap(this.GameController.TutorialController.OnCardAwakenTutorialEvent(this));
			if (onboardingTask.Prime())
			{
				yield return this.StartCoroutine(onboardingTask);
			}

			onboardingTask = CoreTask.Wrap(this.GameController.TutorialController.OnNextPlaneswalkerHPCheckTutorialEvent(this, this.GameController.GetNextPlayerController()));
			if (onboardingTask.Prime())
			{
				yield return this.StartCoroutine(onboardingTask);
			}

			onboardingTask = CoreTask.Wrap(this.GameController.TutorialController.OnPlaneswalkerAbilityReadyTutorialEvent(this, this.PlaneswalkerAbilityController));
			if (onboardingTask.Prime())
			{
				yield return this.StartCoroutine(onboardingTask);
			}

			// The Beginning phase is set only at the very end, after draws and tutorial events
			// have finished.
			CoreTask enterBeginningPhaseTask;
			enterBeginningPhaseTask = CoreTask.Wrap(this.DoEnterBeginningPhase());
			if (enterBeginningPhaseTask.Prime())
			{
				yield return this.StartCoroutine(enterBeginningPhaseTask);
			}
		}

		/// <summary>
		/// Destroy cards that are marked with the UntilBeginningOfTurn effect.
		/// </summary>
		/// <returns>iterator for the coroutine</returns>
		/// <param name="sourceController">Source controller.</param>
		public IEnumerator DoDestroyUntilBeginningOfTurnEffects(PlayerController sourceController)
		{
			// FindObjectsOfType collects every active EffectController in the scene, including the
			// one each PlayerController adds in Start, so effects on both sides are checked. The
			// same array is reused for the second pass below.
			EffectController[] effectControllers = GameObject.FindObjectsOfType<EffectController>();
			for (int i = 0; i < effectControllers.Length; ++i)
			{
				CoreTask destroyEffectCardsTask = CoreTask.Wrap(effectControllers[i].DoDestroyUntilBeginningOfTurnEffects(sourceController, false));
				if (destroyEffectCardsTask.Prime())
				{
					yield return this.StartCoroutine(destroyEffectCardsTask);
				}
			}

			// After removals, the source controller's creatures are reordered, and both its
			// battlefield and the next player's are refreshed; the next player is found through
			// the source player's Id.
			CoreTask reorderCreaturesTask = CoreTask.Wrap(sourceController.BattlefieldController.DoReorderCreatures());
			if (reorderCreaturesTask.Prime())
			{
				yield return this.StartCoroutine(reorderCreaturesTask);
			}

			sourceController.BattlefieldController.UpdateView(false);
			sourceController.GameController.GetNextPlayerController(sourceController.Player.Id).BattlefieldController.UpdateView(false);

			//Wait a frame for the Destroy VFX of the UntilBeginOfTurnEffects
			yield return null;


			// A second pass over the same controllers, after the one-frame wait, runs
			// DoDestroyPermanentTargetConditionFail for the source controller.
			for (int i = 0; i < effectControllers.Length; ++i)
			{
				CoreTask doDestroyPermanentTargetConditionFailTask = CoreTask.Wrap(effectControllers[i].DoDestroyPermanentTargetConditionFail(sourceController));
				if (doDestroyPermanentTargetConditionFailTask.Prime())
				{
					yield return this.StartCoroutine(doDestroyPermanentTargetConditionFailTask);
				}
			}
		}

		#region Steps State Machine
		public IEnumerator DoUntapStep()
		{
			// DoEndTurn calls this after the end-step triggers, not at the start of a turn.
			this.Player.UntapStep();
			this.UpdateView();

			yield break;
		}

		public IEnumerator DoUpkeepStep()
		{
			// The planeswalker ability disabled list is cleared before the model's upkeep runs.
			this.PlaneswalkerAbilityController.ClearAbilityDisabledList();

			this.Player.UpkeepStep();
			this.UpdateView();

			yield break;
		}

		public IEnumerator DoDrawStep()
		{
			// Both special rules come from the current encounter; each is null when the encounter
			// has no rule of that type.
			EncounterSpecialRuleData cannotDraw = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.CannotDrawCard);
			EncounterSpecialRuleData extraDraw = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.ExtraDraw);

			// Draws unless a CannotDrawCard rule covers this side: its Player flag for the human,
			// its Opponent flag for anyone else. Example: with Player true and Opponent false, the
			// human is blocked because both clauses are false, but the AI draws because !human &&
			// !Opponent holds. When the normal draw is blocked, the extra draws below are skipped
			// too.
			if(null == cannotDraw || (!this.IsHumanPlayer() && !cannotDraw.Opponent) || (!cannotDraw.Player && this.IsHumanPlayer()))
			{
				CoreTask drawTask = CoreTask.Wrap(this.CardController.DoDrawCard());
				if(drawTask.Prime())
				{
					yield return this.StartCoroutine(drawTask);
				}

				// Extra draws start only once CombatLog.Instance.RoundsCount reaches 3. The branch
				// is taken for the human when Player is set, and for either side when Opponent is
				// set. The human then draws Count cards and others draw OpponentCount cards, each
				// draw awaited in turn.
				if (null != extraDraw && CombatLog.Instance.RoundsCount >= 3)
				{
					if( (this.IsHumanPlayer() && extraDraw.Player) || (extraDraw.Opponent))
					{
						int cardsToDraw = this.IsHumanPlayer() ? extraDraw.Count : extraDraw.OpponentCount;

						for(int i = 0; i < cardsToDraw; i++)
						{
							drawTask = CoreTask.Wrap(this.CardController.DoDrawCard());
							if(drawTask.Prime())
							{
								yield return this.StartCoroutine(drawTask);
							}
						}
					}
				}
			}
		}
		#endregion

		public IEnumerator DoPlaneswalkerDying()
		{
			// Plays the planeswalker death on the view and waits for it; no model state changes
			// here.
			CoreTask dyingTask = CoreTask.Wrap(this.PlaneswalkerView.PlanewalkerDead());
			if(dyingTask.Prime())
			{
				yield return this.StartCoroutine(dyingTask);
			}
		}

		public IEnumerator DoGainLife(int amount, ActionData source = null)
		{
			// Replacement triggers on this GameObject can swap a life gain for their Instead
			// actions. If any does, no life is gained, no heal text shows, and OnGainLife and the
			// additional actions are skipped. Otherwise life is added, then OnGainLife triggers
			// run, then AdditionalGainLifeActionTrigger actions.
			WouldGainLifeReplacementTrigger[] vReplacements = GetComponents<WouldGainLifeReplacementTrigger>();
			bool bReplaced = false;

			bool bShouldReset = false;
			if (!m_bStartedGainLife)
			{
				m_bStartedGainLife = true;
				bShouldReset = true;
			}
			
			// Sort by descending priority
			System.Array.Sort(vReplacements, delegate(WouldGainLifeReplacementTrigger x, WouldGainLifeReplacementTrigger y) { return -1*x.GetPriority().CompareTo(y.GetPriority()); });

			// Negating CompareTo makes the sort descending: priorities 1, 5, 3 come out as 5, 3,
			// 1, so the highest-priority replacement is considered first.
			foreach (WouldGainLifeReplacementTrigger pReplacementToExecute in vReplacements)
			{
				if (null != pReplacementToExecute.SourceAction && pReplacementToExecute.SourceAction is ActionData)
				{
					ActionData pActionData = (ActionData)pReplacementToExecute.SourceAction;
					// A source action flagged with ExtraBoolValue ends the whole call at once. No
					// life is gained and no triggers fire, but the guard is released first.
					if (pActionData.ExtraBoolValue) //Infinite loop
					{
						if (bShouldReset)
						{
							m_bStartedGainLife = false;
							foreach (WouldGainLifeReplacementTrigger tr in vReplacements)
							{
								tr.m_bExecuting = false;
							}
						}
						yield break;
					}
				}

				// A replacement already marked as executing by an outer call up the stack is
				// skipped, so a gain caused by its own actions is not replaced by it again.
				if (pReplacementToExecute.m_bExecuting) //Failsafe
				{
					continue;
				}

				// The flag is set even when the replacement has no Instead list, and it stays set
				// until the outermost call resets it. Each replacement is therefore considered at
				// most once per chain of nested gains.
				pReplacementToExecute.m_bExecuting = true;

				// Replaces only when Instead exists and does not contain source, so a gain whose
				// source ActionData is one of this replacement's own Instead actions passes
				// through unreplaced. Each Instead action runs only if its conditions hold against
				// an event carrying this controller and the amount as LifeGained.
				if (null != (pReplacementToExecute.Instead) && !pReplacementToExecute.Instead.Contains(source)) //Failsafe
				{
					bReplaced = true;
					AbilityEventData abilityEventData = new AbilityEventData();
					abilityEventData.SourceController = this;
					abilityEventData.TriggerController = this;
					abilityEventData.LifeGained = amount;


					List<ActionData> lInstead = pReplacementToExecute.Instead;

					foreach (ActionData instead in lInstead)
					{
						if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
						{
							ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
							CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
							if (task.Prime())
							{
								yield return StartCoroutine(task);
							}
						}
					}
				}
			}

			// Only the call that set m_bStartedGainLife clears it along with the flags of this
			// call's replacements; nested calls leave them for the outer call.
			if (bShouldReset)
			{
				m_bStartedGainLife = false;
				foreach (WouldGainLifeReplacementTrigger tr in vReplacements)
				{
					tr.m_bExecuting = false;
				}
			}

			// Normal path: the heal text at the planeswalker life position and the heal sound come
			// before the model gains life, and neither checks Animated.
			if(!bReplaced)
			{
				UGUIDamageText damageText = null;
				damageText = UGUIViewFactory.Instance.CreateHealText();
				damageText.transform.position = VFXFactory.GetPlaneswalkerLifePosition(this); 

				damageText.SetText(String.Format("{0}", amount));

				GameSFXFactory.Instance.PlayHeal();

				this.Player.GainLife(amount);
				this.UpdateView();

				// OnGainLife triggers fire only for a positive amount. A zero or negative gain
				// still goes to the model and still runs the additional actions below.
				if (amount > 0)
				{
					AbilityEventData abilityEventData = new AbilityEventData();
					abilityEventData.TriggerController = this;
					abilityEventData.LifeGained = amount;
					CoreTask abilitiesTask = CoreTask.Wrap(this.GameController.DoTriggeredAbilities(abilityEventData, TriggerType.OnGainLife, false));
					if (abilitiesTask.Prime())
					{
						yield return this.StartCoroutine(abilitiesTask);
					}
				}

				// Additional actions now (depends on TriggerOnGainLife)
				AdditionalGainLifeActionTrigger[] additionalTriggers = this.GetComponents<AdditionalGainLifeActionTrigger>();
				// Each AdditionalGainLifeActionTrigger gets its own event, with this controller as
				// trigger and source and the gained amount set. Each of its actions is checked
				// against its conditions before it runs.
				for (int j = 0; j < additionalTriggers.Length; ++j)
				{
					AbilityEventData additionalAbilityEventData = new AbilityEventData();
					additionalAbilityEventData.TriggerController = this;
					additionalAbilityEventData.SourceController = this;
					additionalAbilityEventData.LifeGained = amount;
					List<ActionData> lAdditionalActions = additionalTriggers[j].AdditionalActions;
					foreach (ActionData additionalAction in lAdditionalActions)
					{
						if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
						{
							ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
							CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
							if (task.Prime())
							{
								yield return StartCoroutine(task);
							}
						}
					}
				}
			}

			yield break;
		}

		public IEnumerator DoGainMana(Card sourceCard, ManaColorFilterData colorFilter, int count, bool distributeToEach = false, PlaneswalkerAbilityData pSourceAbilityData = null)
		{
			// With a null filter or null ManaColors, nothing is added and the view is not
			// refreshed. Constants.kUseManaPool chooses between adding to the pool and adding
			// directly to the cards in hand; the second path also passes the source card,
			// distributeToEach and the ability data.
			if (colorFilter != null && colorFilter.ManaColors != null)
			{
				if (Constants.kUseManaPool)
				{
					CoreTask manaRefreshTask = CoreTask.Wrap(this.ManaController.DoAddManaToPoolFromAbility(colorFilter.ManaColors, count));
					if (manaRefreshTask.Prime())
					{
						yield return StartCoroutine(manaRefreshTask);
					}
				}
				else
				{
					CoreTask manaRefreshTask = CoreTask.Wrap(this.ManaController.DoAddManaToCardsFromAbility(this.Player.Hand.GetCards(), colorFilter.ManaColors, count, sourceCard, distributeToEach, pSourceAbilityData));
					if (manaRefreshTask.Prime())
					{
						yield return StartCoroutine(manaRefreshTask);
					}
				}

				this.UpdateView();
			}

			yield break;
		}

		public IEnumerator DoGainSwaps(int amount, bool bOnMatchPhase)
		{
			// Swaps are added and shown first. The popup plays only outside the match phase and
			// only while the model still has swap popups, and each play consumes one. It is given
			// SwapsRemaining - 1, so a gain that leaves 3 swaps passes 2.
			this.Player.GainSwaps(amount);
			this.UpdateView();

			if (!bOnMatchPhase)
			{
				if(this.Player.SwapPopupsRemaining > 0)
				{
					this.Player.ConsumeSwapPopup();
					CoreTask animateSwapsTask = CoreTask.Wrap(this.PlayerView.DoAnimateSwapsRemaining(this.Player.SwapsRemaining - 1));
					if (animateSwapsTask.Prime())
					{
						yield return this.StartCoroutine(animateSwapsTask);
					}
				}
			}

			yield break;
		}

		public IEnumerator DoTakeDamage(DamageInstance damage, bool executeOnTakeDamageAbilties = true, bool fromCombat = false, Creature attacker = null, PlayerController attackerController = null)
		{
			// Lifelink is read before any trigger runs, so changes to the attacker during this
			// call do not alter whether the attacker's controller gains life.
			bool attackerHadLifelink = (null != attacker && attacker.IsLifelinkActive);

			// Enrage scales InitialAmount in place and copies it to FinalAmount. With
			// executeOnTakeDamageAbilties false, no scaling happens.
			if (this.Enraged && executeOnTakeDamageAbilties)
			{
				damage.InitialAmount *= Constants.kEnragedMultiplier;
				damage.FinalAmount = damage.InitialAmount;
			}

			// PreventDamage takes precedence over ModifyDamage. Modify works from InitialAmount,
			// so it sees any enrage scaling: an initial 3 becomes 6 under a multiplier of 2, and
			// Modify receives 6.
			if (this.HasPreventDamage)
			{
				damage.FinalAmount = 0;
			}
			else
			{
				ModifyDamage modifyDamage = this.GetComponent<ModifyDamage>();
				if (null != modifyDamage)
				{
					damage.FinalAmount = modifyDamage.Modify(damage.InitialAmount);
				}
			}

			// OnPreventDamage fires when DidTakeDamage is false, and it reports the InitialAmount
			// that would have been dealt.
			if(!damage.DidTakeDamage)
			{
				AbilityEventData abilityPreventEventData = new AbilityEventData();
				abilityPreventEventData.TriggerController = this;
				abilityPreventEventData.DamageTaken = damage.InitialAmount;
				CoreTask preventDamageTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityPreventEventData, TriggerType.OnPreventDamage, false));
				if (preventDamageTask.Prime())
				{
					yield return StartCoroutine(preventDamageTask);
				}
			}

			// This event carries FinalAmount. Unless the combat branch below replaces it, it is
			// reused for OnPostDealCombatDamage at the end.
			AbilityEventData abilityEventData = new AbilityEventData();
			abilityEventData.TriggerController = this;
			abilityEventData.DamageTaken = damage.FinalAmount;
			CoreTask aboutToTakeDamageTask = CoreTask.Wrap(this.GameController.DoTriggeredAbilities(abilityEventData, TriggerType.OnIsAboutToTakeDamage, false));
			if (aboutToTakeDamageTask.Prime())
			{
				yield return this.StartCoroutine(aboutToTakeDamageTask);
			}

			CombatLog.Instance.LogTakeDamage(this.Player, damage);

			// The model takes FinalAmount even when it is zero. DoCheckAlive then runs, with a
			// callback that logs combat damage only when an attacker was given.
			this.Player.TakeDamage(damage.FinalAmount);
			this.UpdateView();

			CoreTask checkAliveTask = CoreTask.Wrap(this.GameController.DoCheckAlive(() =>
			{
				if(null != attacker)
				{
					CombatLog.Instance.LogCombatDamage(attacker, this.Player, damage.FinalAmount);
				}
			}));
			if (checkAliveTask.Prime())
			{
				yield return this.StartCoroutine(checkAliveTask);
			}

			// Everything below requires that damage landed: feedback, combat triggers, lifelink
			// and the post-damage triggers.
			if(damage.DidTakeDamage)
			{
				// Sound and damage text are skipped when not Animated; the Enraged flag picks the
				// text style.
				if (this.Animated)
				{
					GameSFXFactory.Instance.PlayDamage(damage.FinalAmount);

					UGUIDamageText damageText = null;

					damageText = UGUIViewFactory.Instance.CreateDamageText(this.Enraged);
					damageText.transform.position = this.PlaneswalkerView.TrailRootPosition - _damageTextOffset; 

					if (damage.DidTakeDamage)
					{
						damageText.SetText(String.Format("-{0}", damage.FinalAmount));
					}
					else
					{
						damageText.SetText(String.Format("{0}", damage.FinalAmount));
					}
				}


				// fromCombat requires both attacker and attackerController. In this event the
				// attacker's controller and card are the trigger, this controller is the context,
				// and DamageTaken is FinalAmount.
				if (fromCombat)
				{
					abilityEventData = new AbilityEventData();
					abilityEventData.TriggerController = attackerController;
					abilityEventData.TriggerCard = attacker.Card;
					abilityEventData.ContextController = this;
					abilityEventData.DamageTaken = damage.FinalAmount;

					//Prismatic Strands: Replace OnDealCombatDamage abilities
					WouldDealCombatDamageReplacementTrigger replacement = attacker.GetActiveReplacementTrigger<WouldDealCombatDamageReplacementTrigger>();
					// An active WouldDealCombatDamageReplacementTrigger on the attacker runs its
					// Instead actions with the attacker controller's Selector. These replace both
					// the OnDealCombatDamage triggers and the additional actions.
					if (null != replacement)
					{
						abilityEventData.SourceCard = attacker.Card;
						abilityEventData.SourceController = attackerController;
						List<ActionData> lInstead = replacement.Instead;

						foreach (ActionData instead in lInstead)
						{
							if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
							{
								ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
								CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(attackerController.Selector));
								if (task.Prime())
								{
									yield return StartCoroutine(task);
								}
							}
						}
					}
					else
					{
						//Check for  OnDealCombatDamageAbility
						CoreTask doCombatDamageTriggerAbilityTask;
						doCombatDamageTriggerAbilityTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityEventData, TriggerType.OnDealCombatDamage, true));
						if (doCombatDamageTriggerAbilityTask.Prime())
						{
							yield return this.StartCoroutine(doCombatDamageTriggerAbilityTask);
						}

						// A card in the Sideboard location whose DoubleSidedBase source is on the
						// battlefield hands over to that source's Creature. The additional
						// triggers and the lifelink below then use that creature.
						if (attacker.Card.Location == LocationType.Sideboard)
						{
							//Double Faced Creature => Assign DoubleFaced Ability to Battlefield Source Creature
							DoubleSidedBase doubleSidedBase = attacker.GetComponent<DoubleSidedBase>();
							if (null != doubleSidedBase && doubleSidedBase.SourceCard.Location == LocationType.Battlefield)
							{
								attacker = doubleSidedBase.SourceCard.GetComponent<Creature>();
							}
						}


						// Each additional trigger gets a fresh event built like the combat one,
						// with the attacker as source as well. With no Filter, all its actions are
						// considered. With a Filter, they are considered only if CardTypeFilter
						// exists and either lists Planeswalker or is empty, so a filter limited to
						// other card types does nothing when a player is hit.
						AdditionalDealCombatDamageActionTrigger[] additionalTriggers = attacker.GetComponents<AdditionalDealCombatDamageActionTrigger>();
						for (int i = 0; i < additionalTriggers.Length; ++i)
						{
							AdditionalDealCombatDamageActionTrigger triggerDealCombatDamage = additionalTriggers[i];
							AbilityEventData additionalAbilityEventData = new AbilityEventData();
							additionalAbilityEventData.TriggerController = attackerController;
							additionalAbilityEventData.TriggerCard = attacker.Card;
							additionalAbilityEventData.ContextController = this;
							additionalAbilityEventData.DamageTaken = damage.FinalAmount;
							additionalAbilityEventData.SourceCard = attacker.Card;
							additionalAbilityEventData.SourceController = attackerController;

							//Check For OnlyOnPlaneswalkers (Traitor Lich)
							if (triggerDealCombatDamage.Filter != null)
								{
									if (triggerDealCombatDamage.Filter.CardTypeFilter != null)
									{
										if (triggerDealCombatDamage.Filter.CardTypeFilter.CardTypes.Contains(CardType.Planeswalker) || triggerDealCombatDamage.Filter.CardTypeFilter.CardTypes.Count == 0)
										{
											List<ActionData> lAdditionalActions = additionalTriggers[i].AdditionalActions;
											foreach (ActionData additionalAction in lAdditionalActions)
											{
												if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
												{
													ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
													CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(attackerController.Selector));
													if (task.Prime())
													{
														yield return StartCoroutine(task);
													}
												}
											}
										}
									}
								}
								else
								{
									List<ActionData> lAdditionalActions = additionalTriggers[i].AdditionalActions;
									foreach (ActionData additionalAction in lAdditionalActions)
									{
										if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
										{
											ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
											CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(attackerController.Selector));
											if (task.Prime())
											{
												yield return StartCoroutine(task);
											}
										}
									}
								}
						}
					}

					// Lifelink spawns its VFX on the attacker's card, and the attacker's
					// controller gains life through DoGainLife, so gain replacements still apply.
					// The amount is the attacker's CurrentPower when deathtouch is active and
					// FinalAmount otherwise: with power 4, deathtouch, and FinalAmount 2, the
					// controller gains 4.
					if (attackerHadLifelink)
					{
						// Create VFX Lifelink Object Spawn Here
						VFXFactory vfxFactory = VFXFactory.Instance;
						vfxFactory.CreateLifelinkAction(attacker.Card);
						CoreTask gainLifeTask = CoreTask.Wrap(attackerController.DoGainLife(attacker.IsDeathtouchActive ? attacker.CurrentPower : damage.FinalAmount));
						if (gainLifeTask.Prime())
						{
							yield return this.StartCoroutine(gainLifeTask);
						}
					}
				}

				CoreTask abilitiesTask;
				AbilityEventData abilityDamageEventData = new AbilityEventData() { TriggerController = this, DamageTaken = damage.FinalAmount };
				// executeOnTakeDamageAbilties picks the trigger type: OnTakeDamage when true,
				// OnLoseLife when false. The event carries only this controller and FinalAmount.
				if(executeOnTakeDamageAbilties)
				{
					abilitiesTask = CoreTask.Wrap(this.GameController.DoTriggeredAbilities(abilityDamageEventData, TriggerType.OnTakeDamage, false));
				}
				else
				{
					abilitiesTask = CoreTask.Wrap(this.GameController.DoTriggeredAbilities(abilityDamageEventData, TriggerType.OnLoseLife, false));
				}
				
				if (abilitiesTask.Prime())
				{
					yield return this.StartCoroutine(abilitiesTask);
				}

				CoreTask doCombatDamageTriggerAbilityTaskPostDamage;
				// Uses whichever event abilityEventData holds at this point: the combat event when
				// fromCombat is true, otherwise the about-to-take-damage event built earlier.
				doCombatDamageTriggerAbilityTaskPostDamage = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityEventData, TriggerType.OnPostDealCombatDamage, true));
				if (doCombatDamageTriggerAbilityTaskPostDamage.Prime())
				{
					yield return this.StartCoroutine(doCombatDamageTriggerAbilityTaskPostDamage);
				}
			}

			yield break;
		}

		public IEnumerator DoReclaimCreature(ReturnObject<bool> returnObj, Card sourceCard, bool isToken, bool isCast, bool shouldEnterBattlefield)
		{
			// Restricts the reclaim to creatures on the battlefield that this player controls; the
			// outcome is written to returnObj by DoReclaim.
			FilterData filter = new FilterData();
			filter.CardTypeFilter = new CardTypeFilterData();
			filter.CardTypeFilter.CardTypes = new List<CardType> {CardType.Creature};
			filter.LocationType = LocationType.Battlefield;
			filter.ControlType = ControlType.Control;

			CoreTask task = CoreTask.Wrap(this.DoReclaim(returnObj, sourceCard, filter, isToken, isCast, shouldEnterBattlefield));
			if (task.Prime())
			{
				yield return StartCoroutine(task);
			}

			yield break;
		}
		
		/// <summary>
		/// True only while DoReclaim's selection request is active; IsReclaiming exposes it.
		/// </summary>
		private bool m_bIsReclaiming = false;
		public IEnumerator DoReclaim(ReturnObject<bool> returnObj, Card sourceCard, FilterData filter, bool isToken, bool isCast, bool shouldEnterBattlefield)
		{
			int iMinPickValue = 1;
			int iMaxPickValue = 1;
			int iNumCardsToPick = 3;

			m_bIsReclaiming = true;
			// Selection goes through this controller's Selector with two localized strings, the
			// second formatted with the source card's localized title. The request is then polled
			// once per frame until it is no longer active.
			SelectionRequest request = this.Selector.SelectOne(filter, this, sourceCard, null, false, 
				iMinPickValue, iMaxPickValue, iNumCardsToPick,true, 
				Localization.GetString("General_ReplaceCreature"), String.Format(Localization.GetString("General_SelectReplace"), DescriptionGenerator.GetTitleLocalized(sourceCard)) , String.Empty, false);
			while(request.IsActive)
			{
				yield return null;
			}
			m_bIsReclaiming = false;

			// A failed or empty selection reports false and moves nothing.
			if(request.Status != SelectionStatus.Success || request.Creatures.Count <= 0)
			{
				returnObj.Value = false;
			}
			else
			{
				// For each chosen creature: mark it reclaimed, play the sound and VFX when
				// Animated, move it to the graveyard, clear its card, refresh, then cast
				// sourceCard. returnObj becomes true only after the loop completes.
				for (int i = 0; i < request.Creatures.Count; ++i)
				{
					Card card = request.Creatures[i].Card;
					request.Creatures[i].IsReclaimed = true;

					if (this.Animated)
					{
						GameSFXFactory.Instance.PlayReclaim();
						VFXFactory _vfxfactory = VFXFactory.Instance;
						yield return StartCoroutine(_vfxfactory.DoReclaimVFX(card));
					}

					this.Player.MoveCardToGraveyard(card);
					CoreTask clearCardTask;
					clearCardTask = CoreTask.Wrap(this.CardController.DoClearCard(card, false, true));
					if (clearCardTask.Prime())
					{
						yield return this.StartCoroutine(clearCardTask);
					}

					this.UpdateView();
					// Token path: if a battlefield creature with the source card's title already
					// has toughness 0 or less, the token object is destroyed and the coroutine
					// ends with returnObj left unchanged. Otherwise the token's transform is reset
					// and its art loaded before it is cast.
					if (isToken)
					{
						Card reinforce = this.Player.Battlefield.Creatures.FindCardByName(sourceCard.Data.Title); 
						if (null != reinforce && null != reinforce.GetComponent<Creature>()
							&& reinforce.GetComponent<Creature>().CurrentToughness <= 0)
						{
							// To prevent adding a dead token. Happens when the token 
							// reinforces a creature but dies simultaneously.
							GameObject.Destroy(sourceCard.gameObject);
							yield break;
						}
						sourceCard.transform.localPosition = Vector3.zero;
						sourceCard.transform.localRotation = Quaternion.identity;
						this.CardController.LoadCardArt(sourceCard);

						CoreTask castTokenTask;
						castTokenTask = CoreTask.Wrap(this.CardController.DoCastCard(sourceCard, true, false, true));
						if (castTokenTask.Prime())
						{
							yield return this.StartCoroutine(castTokenTask);
						}
					}
					else
					{
						// Non-token cards are cast with the caller's isCast and
						// shouldEnterBattlefield flags; tokens always pass false and true for
						// these two.
						CoreTask castCardTask;
						castCardTask = CoreTask.Wrap(this.CardController.DoCastCard(sourceCard, true, isCast, shouldEnterBattlefield));
						if (castCardTask.Prime())
						{
							yield return this.StartCoroutine(castCardTask);
						}
					}
				}

				returnObj.Value = true;		
			}

			yield break;
		}

		public bool IsReclaiming()
		{
			return m_bIsReclaiming;
		}

		public IEnumerator DoTransformPlaneswalker()
		{
			this.Player.Planeswalker.TransformPlaneswalker();
			// Unlike the other refreshes in this class, this one passes forced: true after the
			// model changes form.
			this.UpdateView(forced: true);
			yield break;
		}
		
		public IEnumerator DoConsumeSwap()
		{
			this.Player.ConsumeSwap();
			this.UpdateView();
			yield break;
		}

		public IEnumerator DoProcessMatchResult(MatchResult matchResult)
		{
			// Lands from the match result go to the model first, then mana. In pool mode the mana
			// goes to the pool. Otherwise hand cards and planeswalker abilities receive it through
			// one task group that is waited on as a whole.
			this.Player.GainLandsFromMatchResult(matchResult);

			if (Constants.kUseManaPool)
			{
				CoreTask distributeManaTask;
				distributeManaTask = CoreTask.Wrap(this.ManaController.DoAddManaToPoolFromMatchResult(matchResult));
				if (distributeManaTask.Prime())
				{
					yield return this.StartCoroutine(distributeManaTask);
				}
			}
			else
			{
				CoreTaskGroup group = new CoreTaskGroup();
				group.AddTask(this.ManaController.DoAddManaToCardsFromMatchResult(this.Player.Hand.GetCards(), matchResult));
				group.AddTask(this.PlaneswalkerAbilityController.DoAddManaFromMatchResult(matchResult));
				if(group.ShouldWait())
				{
					yield return this.StartCoroutine(group.Wait());
				}
			}
			
			// Each match with at least Constants.kBonusMatchCount gems draws
			// Constants.kBonusDrawGain cards, unless the encounter's CannotDrawCard rule covers
			// this side as in DoDrawStep. Two qualifying matches give twice that many draws.
			for(int i=0; i<matchResult.Matches.Count; i++)
			{
				if(matchResult.Matches[i].Gems.Count >= Constants.kBonusMatchCount)
				{
					EncounterSpecialRuleData cannotDraw = ApplicationContextProxy.Encounter.GetSpecialRuleByType(EncounterSpecialRulesType.CannotDrawCard);
					if(null == cannotDraw || (!this.IsHumanPlayer() && !cannotDraw.Opponent) || (!cannotDraw.Player && this.IsHumanPlayer()))
					{
						for(int j=0; j<Constants.kBonusDrawGain; j++)
						{
							CoreTask drawTask = CoreTask.Wrap(this.CardController.DoDrawCard());
							if(drawTask.Prime())
							{
								yield return this.StartCoroutine(drawTask);	
							}
						}			
					}
				}
			}

			yield break;
		}

		public IEnumerator DoDistributeManaPool()
		{
			// Passes the current hand cards to ManaController, which distributes pooled mana onto
			// them.
			CoreTask distributeManaTask = CoreTask.Wrap(this.ManaController.DoDistributeManaFromPoolToCards(this.Player.Hand.GetCards()));
			if (distributeManaTask.Prime())
			{
				yield return this.StartCoroutine(distributeManaTask);
			}
		}

		public IEnumerator DoEndTurn()
		{
			// End of turn runs in order: the ending phase with its non-awaited deactivate
			// animation, OnBeginEndStep triggers, the untap step, and finally Idle, which is set
			// without a view refresh.
			CoreTask enterEndingPhaseTask = CoreTask.Wrap(this.DoEnterEndingPhase());
			if(enterEndingPhaseTask.Prime())
			{
				yield return this.StartCoroutine(enterEndingPhaseTask);
			}

			AbilityEventData abilityEventData = new AbilityEventData();
			abilityEventData.TriggerController = this;
			CoreTask abilityTrigger = CoreTask.Wrap(this.GameController.DoTriggeredAbilities(abilityEventData, TriggerType.OnBeginEndStep, false));
			if (abilityTrigger.Prime())
			{
				yield return this.StartCoroutine(abilityTrigger);
			}

			CoreTask stepTask = CoreTask.Wrap(this.DoUntapStep());
			if (stepTask.Prime())
			{
				yield return this.StartCoroutine(stepTask);
			}

			this.Player.SetPhase(Phase.Idle);
		}

		public IEnumerator DoPreventDamage()
		{
			List<PreventDamage> preventDamages = new List<PreventDamage>();
			if(null != this.GetComponent<PreventDamage>())
			{
				preventDamages.Add(this.GetComponent<PreventDamage>());	
			}
			
			List<Card> cards = this.Player.Battlefield.GetCards();
			
			yield break;
		}

		/// <summary>
		/// Gets the cards for abilities with qualities of cards values
		/// </summary>
		public void GetCardsForAbilities(List<Card> creatures, List<Card> supports, List<Card> handCards, List<Card> graveyardCards, List<Card> exiledCards)
		{
			// Refills the caller's lists in place from the current zones, clearing each one first
			// so that reused lists hold only the current snapshot. It does nothing when creatures,
			// supports, handCards or graveyardCards is null.
			if (creatures == null || supports == null || handCards == null || graveyardCards == null)
			{
				return;
			}

			creatures.Clear();
			creatures.AddRange(this.Player.Battlefield.Creatures.GetCards());
			supports.Clear();
			supports.AddRange(this.Player.Battlefield.Supports.GetCards());
			handCards.Clear();
			handCards.AddRange(this.Player.Hand.GetCards());
			graveyardCards.Clear();
			graveyardCards.AddRange(this.Player.Graveyard.GetCards());
			exiledCards.Clear();
			exiledCards.AddRange(this.Player.Exile.GetCards());
		}

		/// <summary>
		/// Do the triggered abilities from creature, support, hand, graveyard and exiled cards
		/// </summary>
		public IEnumerator DoTriggeredAbilities(AbilityEventData abilityEventData, TriggerType type,
												TriggerTiming timing, List<Card> creatures,
												List<Card> supports, List<Card> handCards,
		                                        List<Card> graveyardCards, List<Card> exiledCards)
		{
			// Walks the caller's lists, such as those GetCardsForAbilities fills, in this order:
			// creatures, supports, hand, graveyard, then exile for OnBeginEndStep only.
			// SourceController and SourceCard on the caller's abilityEventData are overwritten for
			// each card, so afterwards it holds the last card visited. All runners share the
			// game's LoopPreventionSystem.
			LoopPrevention.LoopPreventionSystem pLoopPreventionSystem = this.GameController.LoopPreventionSystem;
			// Add triggered abilities from creatures to the stack
			for (int i = 0; i < creatures.Count; ++i)
			{
				abilityEventData.SourceController = this;
				abilityEventData.SourceCard = creatures[i];

				// Cards with no matching Creature on this battlefield are skipped entirely and
				// fire nothing here.
				Creature creature = this.Player.Battlefield.FindCreature(creatures[i].Id);
				if (null != creature)
				{
					// The replacement checks form an else-if chain in which each replacement
					// applies only to its own trigger type and only with After timing. At most one
					// branch replaces the normal run.
					WouldMatchReplacementTrigger matchReplacement = creature.GetActiveReplacementTrigger<WouldMatchReplacementTrigger>();
					WouldCastCardReplacementTrigger castReplacement = creature.GetActiveReplacementTrigger<WouldCastCardReplacementTrigger>();
					WouldUpkeepReplacementTrigger upkeepReplacement = creature.GetActiveReplacementTrigger<WouldUpkeepReplacementTrigger>();
					WouldTakeDamageReplacementTrigger takeDamageReplacement = creature.GetActiveReplacementTrigger<WouldTakeDamageReplacementTrigger>();
					WouldEndStepReplacementTrigger endStepReplacement = creature.GetActiveReplacementTrigger<WouldEndStepReplacementTrigger>();
					WouldBeginCombatReplacementTrigger beginCombatReplacement = creature.GetActiveReplacementTrigger<WouldBeginCombatReplacementTrigger>();

					if (null != matchReplacement && type == TriggerType.OnMatch && timing == TriggerTiming.After)
					{
						List<ActionData> lInstead = matchReplacement.Instead;

						foreach (ActionData instead in lInstead)
						{
							if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
							{
								ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
								CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
								if (task.Prime())
								{
									yield return StartCoroutine(task);
								}
							}
						}
					}
					else if (null != castReplacement && type == TriggerType.OnCastCard && timing == TriggerTiming.After)
					{
						List<ActionData> lInstead = castReplacement.Instead;

						foreach (ActionData instead in lInstead)
						{
							if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
							{
								ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
								CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
								if (task.Prime())
								{
									yield return StartCoroutine(task);
								}
							}
						}
					}
					else if (null != upkeepReplacement && type == TriggerType.OnBeginUpkeep && timing == TriggerTiming.After)
					{
						List<ActionData> lInstead = upkeepReplacement.Instead;

						foreach (ActionData instead in lInstead)
						{
							if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
							{
								ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
								CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
								if (task.Prime())
								{
									yield return StartCoroutine(task);
								}
							}
						}
					}
					else if (null != takeDamageReplacement && type == TriggerType.OnTakeDamage && timing == TriggerTiming.After)
					{
						List<ActionData> lInstead = takeDamageReplacement.Instead;

						foreach (ActionData instead in lInstead)
						{
							if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
							{
								ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
								CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
								if (task.Prime())
								{
									yield return StartCoroutine(task);
								}
							}
						}
					}
					else if (null != endStepReplacement && type == TriggerType.OnBeginEndStep && timing == TriggerTiming.After)
					{
						List<ActionData> lInstead = endStepReplacement.Instead;

						foreach (ActionData instead in lInstead)
						{
							if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
							{
								ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
								CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
								if (task.Prime())
								{
									yield return StartCoroutine(task);
								}
							}
						}
					}
					else if (null != beginCombatReplacement && type == TriggerType.OnBeginCombat && timing == TriggerTiming.After)
					{
						List<ActionData> lInstead = beginCombatReplacement.Instead;

						foreach (ActionData instead in lInstead)
						{
							if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
							{
								ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
								CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
								if (task.Prime())
								{
									yield return StartCoroutine(task);
								}
							}
						}
					}
					else
					{
						CoreTask task;
						// Normal path: AbilityRunner runs this card's abilities for the given type
						// and timing. The additional triggers below run only for After timing.
						task = CoreTask.Wrap(new AbilityRunner(abilityEventData, type, timing, SourceType.Any).DoExecute(pLoopPreventionSystem, this.Selector));

						if (task.Prime())
						{
							yield return this.StartCoroutine(task);
						}

						if (timing == TriggerTiming.After)
						{
							// Additional actions use a fresh event with this controller and the
							// creature as trigger and source, while filters compare against the
							// incoming event's TriggerController. Example: if the incoming
							// TriggerController is the other player, a DontControl filter passes
							// and a Control filter fails.
							AbilityEventData additionalAbilityEventData = new AbilityEventData();
							additionalAbilityEventData.TriggerController = this;
							additionalAbilityEventData.TriggerCard = creature.Card;
							additionalAbilityEventData.SourceCard = creature.Card;
							additionalAbilityEventData.SourceController = this;
							if (type == TriggerType.OnMatch)
							{
								AdditionalMatchActionTrigger[] additionalMatchTriggers = creature.GetComponents<AdditionalMatchActionTrigger>();
								foreach (AdditionalMatchActionTrigger additionalMatchTrigger in additionalMatchTriggers)
								{
									// The filter passes when it is absent, when ControlType is
									// Any, when it is Control with this as trigger controller, or
									// when it is DontControl otherwise; any other ControlType
									// skips the trigger. The cast, upkeep, end-step and combat
									// kinds below use the same test.
									if (additionalMatchTrigger.Filter == null || additionalMatchTrigger.Filter.ControlType == ControlType.Any ||
										(additionalMatchTrigger.Filter.ControlType == ControlType.Control && this == abilityEventData.TriggerController) ||
										(additionalMatchTrigger.Filter.ControlType == ControlType.DontControl && this != abilityEventData.TriggerController))
									{
										List<ActionData> additionalActions = additionalMatchTrigger.AdditionalActions;
										foreach (ActionData additionalAction in additionalActions)
										{
											if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
											{
												ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
												task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
												if (task.Prime())
												{
													yield return StartCoroutine(task);
												}
											}
										}
									}
								}
							}
							if (type == TriggerType.OnCastCard || type == TriggerType.OnPreCastCard)
							{
								AdditionalTriggerBase[] additionalCastCardTriggers;
								// Picks the component type by trigger type. The incoming
								// TargetGroup is copied onto the additional event before each
								// condition check.
								if (type == TriggerType.OnCastCard) additionalCastCardTriggers = creature.GetComponents<AdditionalCastCardActionTrigger>();
								else if (type == TriggerType.OnPreCastCard) additionalCastCardTriggers = creature.GetComponents<AdditionalPreCastCardActionTrigger>();
								else additionalCastCardTriggers = new AdditionalTriggerBase[0];

								for (int j = 0; j < additionalCastCardTriggers.Length; ++j)
								{
									AdditionalTriggerBase additionalCastCardTrigger = additionalCastCardTriggers[j];
									if (additionalCastCardTrigger.Filter == null || additionalCastCardTrigger.Filter.ControlType == ControlType.Any ||
										(additionalCastCardTrigger.Filter.ControlType == ControlType.Control && this == abilityEventData.TriggerController) ||
										(additionalCastCardTrigger.Filter.ControlType == ControlType.DontControl && this != abilityEventData.TriggerController))
									{
										List<ActionData> additionalActions = additionalCastCardTrigger.AdditionalActions;
										foreach (ActionData additionalAction in additionalActions)
										{
											additionalAbilityEventData.TargetGroup = abilityEventData.TargetGroup;
											if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
											{
												ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
												task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
												if (task.Prime())
												{
													yield return StartCoroutine(task);
												}
											}
										}
									}
								}
							}
							if (type == TriggerType.OnBeginUpkeep)
							{
								AdditionalBeginUpkeepActionTrigger[] additionalBeginUpkeepTriggers = creature.GetComponents<AdditionalBeginUpkeepActionTrigger>();
								foreach (AdditionalBeginUpkeepActionTrigger additionalBeginUpkeepTrigger in additionalBeginUpkeepTriggers)
								{
									if (additionalBeginUpkeepTrigger.Filter == null || additionalBeginUpkeepTrigger.Filter.ControlType == ControlType.Any ||
										(additionalBeginUpkeepTrigger.Filter.ControlType == ControlType.Control && this == abilityEventData.TriggerController) ||
										(additionalBeginUpkeepTrigger.Filter.ControlType == ControlType.DontControl && this != abilityEventData.TriggerController))
									{
										List<ActionData> additionalActions = additionalBeginUpkeepTrigger.AdditionalActions;
										foreach (ActionData additionalAction in additionalActions)
										{
											if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
											{
												ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
												task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
												if (task.Prime())
												{
													yield return StartCoroutine(task);
												}
											}
										}
									}
								}
							}
							// Take-damage additional actions run only for the creature that is
							// itself the event's TriggerCard, and they have no control filter.
							if (type == TriggerType.OnTakeDamage && creature.Card == abilityEventData.TriggerCard)
							{
								AdditionalTakeDamageActionTrigger[] additionalTakeDamageTriggers = creature.GetComponents<AdditionalTakeDamageActionTrigger>();
								for (int j = 0; j < additionalTakeDamageTriggers.Length; ++j)
								{
									List<ActionData> additionalActions = additionalTakeDamageTriggers[j].AdditionalActions;
									foreach (ActionData additionalAction in additionalActions)
									{
										if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
										{
											ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
											task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
											if (task.Prime())
											{
												yield return StartCoroutine(task);
											}
										}
									}
								}
							}
							if (type == TriggerType.OnBeginEndStep)
							{
								AdditionalBeginEndStepActionTrigger[] additionalBeginEndStepTriggers = creature.GetComponents<AdditionalBeginEndStepActionTrigger>();
								foreach (AdditionalBeginEndStepActionTrigger additionalBeginEndStepTrigger in additionalBeginEndStepTriggers)
								{
									if (additionalBeginEndStepTrigger.Filter == null || additionalBeginEndStepTrigger.Filter.ControlType == ControlType.Any ||
										(additionalBeginEndStepTrigger.Filter.ControlType == ControlType.Control && this == abilityEventData.TriggerController) ||
										(additionalBeginEndStepTrigger.Filter.ControlType == ControlType.DontControl && this != abilityEventData.TriggerController))
									{
										List<ActionData> additionalActions = additionalBeginEndStepTrigger.AdditionalActions;
										foreach (ActionData additionalAction in additionalActions)
										{
											if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
											{
												ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
												task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
												if (task.Prime())
												{
													yield return StartCoroutine(task);
												}
											}
										}
									}
								}
							}
							if (type == TriggerType.OnBeginCombat)
							{
								AdditionalBeginCombatActionTrigger[] additionalBeginCombatTriggers = creature.GetComponents<AdditionalBeginCombatActionTrigger>();
								foreach (AdditionalBeginCombatActionTrigger additionalBeginCombatTrigger in additionalBeginCombatTriggers)
								{
									if (additionalBeginCombatTrigger.Filter == null || additionalBeginCombatTrigger.Filter.ControlType == ControlType.Any ||
										(additionalBeginCombatTrigger.Filter.ControlType == ControlType.Control && this == abilityEventData.TriggerController) ||
									    (additionalBeginCombatTrigger.Filter.ControlType == ControlType.DontControl && this != abilityEventData.TriggerController))
									{
										List<ActionData> additionalActions = additionalBeginCombatTrigger.AdditionalActions;
										foreach (ActionData additionalAction in additionalActions)
										{
											if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
											{
												ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
												task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
												if (task.Prime())
												{
													yield return StartCoroutine(task);
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Add triggered abilities from supports to the stack
			for (int i = 0; i < supports.Count; ++i)
			{
				// Supports follow the creature path without a battlefield lookup, so every entry
				// in the list is processed.
				abilityEventData.SourceController = this;
				abilityEventData.SourceCard = supports[i];
				WouldMatchReplacementTrigger matchReplacement = supports[i].GetActiveReplacementTrigger<WouldMatchReplacementTrigger>();
				WouldCastCardReplacementTrigger castReplacement = supports[i].GetActiveReplacementTrigger<WouldCastCardReplacementTrigger>();
				WouldUpkeepReplacementTrigger upkeepReplacement = supports[i].GetActiveReplacementTrigger<WouldUpkeepReplacementTrigger>();
				WouldTakeDamageReplacementTrigger takeDamageReplacement = supports[i].GetActiveReplacementTrigger<WouldTakeDamageReplacementTrigger>();
				WouldEndStepReplacementTrigger endStepReplacement = supports[i].GetActiveReplacementTrigger<WouldEndStepReplacementTrigger>();
				WouldBeginCombatReplacementTrigger beginCombatReplacement = supports[i].GetActiveReplacementTrigger<WouldBeginCombatReplacementTrigger>();

				if (null != matchReplacement && type == TriggerType.OnMatch && timing == TriggerTiming.After)
				{
					List<ActionData> lInstead = matchReplacement.Instead;

					foreach (ActionData instead in lInstead)
					{
						if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
						{
							ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
							CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
							if (task.Prime())
							{
								yield return StartCoroutine(task);
							}
						}
					}
				}
				else if (null != castReplacement && type == TriggerType.OnCastCard && timing == TriggerTiming.After)
				{
					List<ActionData> lInstead = castReplacement.Instead;

					foreach (ActionData instead in lInstead)
					{
						if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
						{
							ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
							CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
							if (task.Prime())
							{
								yield return StartCoroutine(task);
							}
						}
					}
				}
				else if (null != upkeepReplacement && type == TriggerType.OnBeginUpkeep && timing == TriggerTiming.After)
				{
					List<ActionData> lInstead = upkeepReplacement.Instead;

					foreach (ActionData instead in lInstead)
					{
						if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
						{
							ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
							CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
							if (task.Prime())
							{
								yield return StartCoroutine(task);
							}
						}
					}
				}
				else if (null != takeDamageReplacement && type == TriggerType.OnTakeDamage && timing == TriggerTiming.After)
				{
					List<ActionData> lInstead = takeDamageReplacement.Instead;

					foreach (ActionData instead in lInstead)
					{
						if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
						{
							ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
							CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
							if (task.Prime())
							{
								yield return StartCoroutine(task);
							}
						}
					}
				}
				else if (null != endStepReplacement && type == TriggerType.OnBeginEndStep && timing == TriggerTiming.After)
				{
					List<ActionData> lInstead = endStepReplacement.Instead;

					foreach (ActionData instead in lInstead)
					{
						if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
						{
							ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
							CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
							if (task.Prime())
							{
								yield return StartCoroutine(task);
							}
						}
					}
				}
				else if (null != beginCombatReplacement && type == TriggerType.OnBeginCombat && timing == TriggerTiming.After)
				{
					List<ActionData> lInstead = beginCombatReplacement.Instead;

					foreach (ActionData instead in lInstead)
					{
						if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
						{
							ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
							CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
							if (task.Prime())
							{
								yield return StartCoroutine(task);
							}
						}
					}
				}
				else
				{
					CoreTask task;
					task = CoreTask.Wrap(new AbilityRunner(abilityEventData, type, timing, SourceType.Any).DoExecute(pLoopPreventionSystem, this.Selector));

					if (task.Prime())
					{
						yield return this.StartCoroutine(task);
					}
					
					if (timing == TriggerTiming.After)
					{
						AbilityEventData additionalAbilityEventData = new AbilityEventData();
						additionalAbilityEventData.TriggerController = this;
						additionalAbilityEventData.TriggerCard = supports[i];
						additionalAbilityEventData.SourceCard = supports[i];
						additionalAbilityEventData.SourceController = this;
						if (type == TriggerType.OnMatch)
						{
							AdditionalMatchActionTrigger[] additionalMatchTriggers = supports[i].GetComponents<AdditionalMatchActionTrigger>();
							foreach (AdditionalMatchActionTrigger additionalMatchTrigger in additionalMatchTriggers)
							{

								if (additionalMatchTrigger.Filter == null || additionalMatchTrigger.Filter.ControlType == ControlType.Any ||
									(additionalMatchTrigger.Filter.ControlType == ControlType.Control && this == abilityEventData.TriggerController) ||
									(additionalMatchTrigger.Filter.ControlType == ControlType.DontControl && this != abilityEventData.TriggerController))
								{
									List<ActionData> lAdditionalActions = additionalMatchTrigger.AdditionalActions;
									foreach (ActionData additionalAction in lAdditionalActions)
									{
										if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
										{
											ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
											task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
											if (task.Prime())
											{
												yield return StartCoroutine(task);
											}
										}
									}
								}
							}
						}
						if (type == TriggerType.OnPreCastCard)
						{
							// Supports hand cast and pre-cast additional triggers to
							// DoAdditionalCastTrigger. That coroutine is started directly rather
							// than through CoreTask and Prime.
							yield return this.StartCoroutine(this.DoAdditionalCastTrigger<AdditionalPreCastCardActionTrigger>(supports[i], abilityEventData, additionalAbilityEventData));
						}
						if (type == TriggerType.OnCastCard)
						{
							yield return this.StartCoroutine(this.DoAdditionalCastTrigger<AdditionalCastCardActionTrigger>(supports[i], abilityEventData, additionalAbilityEventData));
						}
						if (type == TriggerType.OnBeginUpkeep)
						{
							AdditionalBeginUpkeepActionTrigger[] additionalBeginUpkeepTriggers = supports[i].GetComponents<AdditionalBeginUpkeepActionTrigger>();
							foreach (AdditionalBeginUpkeepActionTrigger additionalBeginUpkeepTrigger in additionalBeginUpkeepTriggers)
							{
								if (additionalBeginUpkeepTrigger.Filter == null || additionalBeginUpkeepTrigger.Filter.ControlType == ControlType.Any ||
									(additionalBeginUpkeepTrigger.Filter.ControlType == ControlType.Control && this == abilityEventData.TriggerController) ||
									(additionalBeginUpkeepTrigger.Filter.ControlType == ControlType.DontControl && this != abilityEventData.TriggerController))
								{
									List<ActionData> lAdditionalActions = additionalBeginUpkeepTrigger.AdditionalActions;
									foreach (ActionData additionalAction in lAdditionalActions)
									{
										if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
										{
											ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
											task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
											if (task.Prime())
											{
												yield return StartCoroutine(task);
											}
										}
									}
								}
							}
						}
						// Support take-damage actions run whenever OnTakeDamage fires with After
						// timing, with no TriggerCard match and no control filter.
						if (type == TriggerType.OnTakeDamage)
						{
							AdditionalTakeDamageActionTrigger[] additionalTakeDamageTriggers = supports[i].GetComponents<AdditionalTakeDamageActionTrigger>();
							for (int j = 0; j < additionalTakeDamageTriggers.Length; ++j)
							{
								List<ActionData> lAdditionalActions = additionalTakeDamageTriggers[j].AdditionalActions;
								foreach (ActionData additionalAction in lAdditionalActions)
								{
									if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
									{
										ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
										task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
										if (task.Prime())
										{
											yield return StartCoroutine(task);
										}
									}
								}
							}
						}
						if (type == TriggerType.OnBeginEndStep)
						{
							AdditionalBeginEndStepActionTrigger[] additionalBeginEndStepTriggers = supports[i].GetComponents<AdditionalBeginEndStepActionTrigger>();
							foreach (AdditionalBeginEndStepActionTrigger additionalBeginEndStepTrigger in additionalBeginEndStepTriggers)
							{
								if (additionalBeginEndStepTrigger.Filter == null || additionalBeginEndStepTrigger.Filter.ControlType == ControlType.Any ||
									(additionalBeginEndStepTrigger.Filter.ControlType == ControlType.Control && this == abilityEventData.TriggerController) ||
									(additionalBeginEndStepTrigger.Filter.ControlType == ControlType.DontControl && this != abilityEventData.TriggerController))
								{
									List<ActionData> lAdditionalActions = additionalBeginEndStepTrigger.AdditionalActions;
									foreach (ActionData additionalAction in lAdditionalActions)
									{
										if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
										{
											ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
											task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
											if (task.Prime())
											{
												yield return StartCoroutine(task);
											}
										}
									}
								}
							}
						}
						if (type == TriggerType.OnBeginCombat)
						{
							AdditionalBeginCombatActionTrigger[] additionalBeginCombatTriggers = supports[i].GetComponents<AdditionalBeginCombatActionTrigger>();
							foreach (AdditionalBeginCombatActionTrigger additionalBeginCombatTrigger in additionalBeginCombatTriggers)
							{
								if (additionalBeginCombatTrigger.Filter == null || additionalBeginCombatTrigger.Filter.ControlType == ControlType.Any ||
									(additionalBeginCombatTrigger.Filter.ControlType == ControlType.Control && this == abilityEventData.TriggerController) ||
								    (additionalBeginCombatTrigger.Filter.ControlType == ControlType.DontControl && this != abilityEventData.TriggerController))
								{
									List<ActionData> lAdditionalActions = additionalBeginCombatTrigger.AdditionalActions;
									foreach (ActionData additionalAction in lAdditionalActions)
									{
										if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
										{
											ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
											task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
											if (task.Prime())
											{
												yield return StartCoroutine(task);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Add triggered abilities from hand cards to the stack
			for (int i = 0; i < handCards.Count; ++i)
			{
				abilityEventData.SourceController = this;
				abilityEventData.SourceCard = handCards[i];
				// Hand cards get only the AbilityRunner pass, with LocationType.Hand as the zone
				// argument; no replacement or additional triggers are checked. Graveyard cards
				// below work the same way with LocationType.Graveyard.
				CoreTask task = CoreTask.Wrap(new AbilityRunner(abilityEventData, type, timing, SourceType.Any).DoExecute(pLoopPreventionSystem, this.Selector, null, LocationType.Hand));
				if (task.Prime())
				{
					yield return this.StartCoroutine(task);
				}
			}
			// Add triggered abilities from graveyard cards to the stack
			for (int i = 0; i < graveyardCards.Count; ++i)
			{
				abilityEventData.SourceController = this;
				abilityEventData.SourceCard = graveyardCards[i];
				CoreTask task = CoreTask.Wrap(new AbilityRunner(abilityEventData, type, timing, SourceType.Any).DoExecute(pLoopPreventionSystem, this.Selector, null, LocationType.Graveyard));
				if (task.Prime())
				{
					yield return this.StartCoroutine(task);
				}
			}
			// Exiled cards are considered only for OnBeginEndStep, and only their
			// AdditionalBeginEndStepActionTrigger components run, using the same control filter
			// written as accumulated flags.
			if (type == TriggerType.OnBeginEndStep)
			{
				// Add triggered abilities from exile cards to the stack
				for (int i = 0; i < exiledCards.Count; ++i)
				{
					AbilityEventData additionalAbilityEventData = new AbilityEventData();
					additionalAbilityEventData.TriggerController = this;
					additionalAbilityEventData.TriggerCard = exiledCards[i];
					additionalAbilityEventData.SourceCard = exiledCards[i];
					additionalAbilityEventData.SourceController = this;
					AdditionalBeginEndStepActionTrigger[] additionalBeginEndStepTriggers = exiledCards[i].GetComponents<AdditionalBeginEndStepActionTrigger>();
					if (null != additionalBeginEndStepTriggers)
					{
						foreach (AdditionalBeginEndStepActionTrigger additionalBeginEndStepTrigger in additionalBeginEndStepTriggers)
						{
							bool isValid = null == additionalBeginEndStepTrigger.Filter;
							if (!isValid)
							{
								isValid |= additionalBeginEndStepTrigger.Filter.ControlType == ControlType.Any;
								isValid |= additionalBeginEndStepTrigger.Filter.ControlType == ControlType.Control && this == abilityEventData.TriggerController;
								isValid |= additionalBeginEndStepTrigger.Filter.ControlType == ControlType.DontControl && this != abilityEventData.TriggerController;
							}
							if (isValid)
							{
								List<ActionData> lAdditionalActions = additionalBeginEndStepTrigger.AdditionalActions;
								foreach (ActionData additionalAction in lAdditionalActions)
								{
									if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
									{
										ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
										CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector)); 
										if (task.Prime())
										{
											yield return StartCoroutine(task);
										}
									}
								}
							}
						}
					}
				}
			}

			yield break;
		}

		public IEnumerator DoStaticAbilities()
		{
			// Applies static abilities from this player's creatures, supports and hand, reading
			// the zones directly instead of taking lists. A card with an active
			// WouldStaticReplacementTrigger runs its Instead actions in place of its statics.
			LoopPrevention.LoopPreventionSystem pLoopPreventionSystem = this.GameController.LoopPreventionSystem;

			List<Card> creatures = this.Player.Battlefield.Creatures.GetCards();

			// Add static abilities from creatures to the stack
			for (int i = 0; i < creatures.Count; ++i)
			{
				// Each creature gets a fresh event with itself as both source and trigger.
				AbilityEventData abilityEventData = new AbilityEventData();
				abilityEventData.SourceController = this;
				abilityEventData.SourceCard = creatures[i];
				abilityEventData.TriggerController = this;
				abilityEventData.TriggerCard = creatures[i];

				Creature creature = this.Player.Battlefield.FindCreature(creatures[i].Id);
				if (null != creature)
				{
					WouldStaticReplacementTrigger replacement = creature.GetActiveReplacementTrigger<WouldStaticReplacementTrigger>();
					if (null != replacement)
					{
						List<ActionData> lInstead = replacement.Instead;

						foreach (ActionData instead in lInstead)
						{
							if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
							{
								ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
								CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
								if (task.Prime())
								{
									yield return StartCoroutine(task);
								}
							}
						}
					}
					else
					{
						// StaticTriggger marks the event before the runner sees it. A disabled
						// creature has its static abilities removed through
						// DoRemoveStaticAbilities instead of applied, and its additional static
						// actions are skipped.
						abilityEventData.StaticTriggger = true;
						if (!creature.IsDisabled)
						{
							CoreTask task;
							task = CoreTask.Wrap(new AbilityRunner(abilityEventData, TriggerType.Static, TriggerTiming.After, SourceType.This).DoExecute(pLoopPreventionSystem, this.Selector));

							if (task.Prime())
							{
								yield return this.StartCoroutine(task);
							}


							AdditionalStaticActionTrigger[] additionalStaticCardTriggers = creature.GetComponents<AdditionalStaticActionTrigger>();
							foreach (AdditionalStaticActionTrigger additionalStaticCardTrigger in additionalStaticCardTriggers)
							{
								List<ActionData> additionalActions = additionalStaticCardTrigger.AdditionalActions;
								foreach (ActionData additionalAction in additionalActions)
								{
									abilityEventData.TargetGroup = abilityEventData.TargetGroup;
									if (ConditionRunner.Check(abilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
									{
										ActionRunner actionRunner = new ActionRunner(abilityEventData, additionalAction);
										task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
										if (task.Prime())
										{
											yield return StartCoroutine(task);
										}
									}
								}
							}
						}
						else
						{
							CoreTask task;
							task = CoreTask.Wrap(new AbilityRunner(abilityEventData, TriggerType.Static, TriggerTiming.After, SourceType.This).DoRemoveStaticAbilities(abilityEventData.SourceCard));
							if (task.Prime())
							{
								yield return this.StartCoroutine(task);
							}
						}
					}
				}
			}

			List<Card> supports = this.Player.Battlefield.Supports.GetCards();
			// Add static abilities from supports to the stack
			for (int i = 0; i < supports.Count; ++i)
			{
				AbilityEventData abilityEventData = new AbilityEventData();
				abilityEventData.SourceController = this;
				abilityEventData.SourceCard = supports[i];
				abilityEventData.TriggerController = this;
				abilityEventData.TriggerCard = supports[i];

				// Supports have no disabled check, so their statics run whenever no replacement is
				// active.
				if (supports[i] != null)
				{
					WouldStaticReplacementTrigger replacement = supports[i].GetActiveReplacementTrigger<WouldStaticReplacementTrigger>();
					if (null != replacement)
					{
						List<ActionData> lInstead = replacement.Instead;

						foreach (ActionData instead in lInstead)
						{
							if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
							{
								ActionRunner actionRunner = new ActionRunner(abilityEventData, instead);
								CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
								if (task.Prime())
								{
									yield return StartCoroutine(task);
								}
							}
						}
					}
					else
					{
						abilityEventData.StaticTriggger = true;

						CoreTask task;
						task = CoreTask.Wrap(new AbilityRunner(abilityEventData, TriggerType.Static, TriggerTiming.After, SourceType.This).DoExecute(pLoopPreventionSystem, this.Selector));

						if (task.Prime())
						{
							yield return this.StartCoroutine(task);
						}


						AdditionalStaticActionTrigger[] additionalStaticCardTriggers = supports[i].GetComponents<AdditionalStaticActionTrigger>();
						foreach (AdditionalStaticActionTrigger additionalStaticCardTrigger in additionalStaticCardTriggers)
						{
							List<ActionData> additionalActions = additionalStaticCardTrigger.AdditionalActions;
							foreach (ActionData additionalAction in additionalActions)
							{
								abilityEventData.TargetGroup = abilityEventData.TargetGroup;
								if (ConditionRunner.Check(abilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
								{
									ActionRunner actionRunner = new ActionRunner(abilityEventData, additionalAction);
									task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
									if (task.Prime())
									{
										yield return StartCoroutine(task);
									}
								}
							}
						}
					}
				}
			}

			List<Card> handCards = this.Player.Hand.GetCards();
			
			// Unlike the creature and support loops, one event object is reused across all hand
			// cards. Its fields are overwritten per card, and StaticTriggger stays true once any
			// card sets it.
			AbilityEventData tempAbilityEventData = new AbilityEventData();

			// Add static abilities from hand cards to the stack
			for (int i = 0; i < handCards.Count; ++i)
			{
				tempAbilityEventData.SourceController = this;
				tempAbilityEventData.SourceCard = handCards[i];
				tempAbilityEventData.TriggerController = this;
				tempAbilityEventData.TriggerCard = handCards[i];

				if (handCards[i] != null)
				{
					WouldStaticReplacementTrigger replacement = handCards[i].GetActiveReplacementTrigger<WouldStaticReplacementTrigger>();
					if (null != replacement)
					{
						List<ActionData> lInstead = replacement.Instead;

						foreach (ActionData instead in lInstead)
						{
							if (ConditionRunner.Check(tempAbilityEventData, instead.Conditions, instead.HasOptionalConditions))
							{
								ActionRunner actionRunner = new ActionRunner(tempAbilityEventData, instead);
								CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
								if (task.Prime())
								{
									yield return StartCoroutine(task);
								}
							}
						}
					}
					else
					{
						tempAbilityEventData.StaticTriggger = true;

						CoreTask task;
						// Hand statics pass LocationType.Hand to the runner as the card's zone.
						task = CoreTask.Wrap(new AbilityRunner(tempAbilityEventData, TriggerType.Static, TriggerTiming.After, SourceType.This).DoExecute(pLoopPreventionSystem, this.Selector, null, LocationType.Hand));

						if (task.Prime())
						{
							yield return this.StartCoroutine(task);
						}


						AdditionalStaticActionTrigger[] additionalStaticCardTriggers = handCards[i].GetComponents<AdditionalStaticActionTrigger>();
						foreach (AdditionalStaticActionTrigger additionalStaticCardTrigger in additionalStaticCardTriggers)
						{
							List<ActionData> additionalActions = additionalStaticCardTrigger.AdditionalActions;
							foreach (ActionData additionalAction in additionalActions)
							{
								tempAbilityEventData.TargetGroup = tempAbilityEventData.TargetGroup;
								if (ConditionRunner.Check(tempAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
								{
									ActionRunner actionRunner = new ActionRunner(tempAbilityEventData, additionalAction);
									task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector));
									if (task.Prime())
									{
										yield return StartCoroutine(task);
									}
								}
							}
						}
					}
				}
			}

			yield break;
		}

		/// <summary>
		/// Runs every T component on pCard under the shared control filter. The filter is tested
		/// against abilityEventData's TriggerController, and action conditions are checked against
		/// additionalAbilityEventData. It serves the supports' OnCastCard and OnPreCastCard
		/// additional triggers.
		/// </summary>
		public IEnumerator DoAdditionalCastTrigger<T>(Card pCard, AbilityEventData abilityEventData, AbilityEventData additionalAbilityEventData) where T : AdditionalTriggerBase
		{
			T[] additionalCastCardTriggers = pCard.GetComponents<T>();
			foreach (T additionalCastCardTrigger in additionalCastCardTriggers)
			{
				if (additionalCastCardTrigger.Filter == null || additionalCastCardTrigger.Filter.ControlType == ControlType.Any ||
					(additionalCastCardTrigger.Filter.ControlType == ControlType.Control && this == abilityEventData.TriggerController) ||
					(additionalCastCardTrigger.Filter.ControlType == ControlType.DontControl && this != abilityEventData.TriggerController))
				{
					List<ActionData> lAdditionalActions = additionalCastCardTrigger.AdditionalActions;
					foreach (ActionData additionalAction in lAdditionalActions)
					{
						if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
						{
							ActionRunner actionRunner = new ActionRunner(additionalAbilityEventData, additionalAction);
							CoreTask task = CoreTask.Wrap(actionRunner.DoExecute(this.Selector)); 
							if (task.Prime())
							{
								yield return StartCoroutine(task);
							}
						}
					}
				}
			}
		}
	}
}
