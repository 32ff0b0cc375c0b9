/*
 * Tracks one planeswalker's ability mana pool and decides when its abilities may be used, feeding
 * both a compact button view and a fullscreen view. Mana arrives through DoAddManaFromMatchResult;
 * fullscreen clicks are checked against cost and the disabled sets before they are passed to the
 * Dispatcher, and DoCastAbility runs an ability group's entries and spends the mana. Disabled
 * state lives in two sets: a per-turn set emptied by ClearAbilityDisabledList and an effect set
 * emptied by EnableAbilitiesEffect, and IsAbilityDisabledForTurn checks both. Ability components
 * are created lazily for each ability data and cached, so CheckCondition and DoCastAbility share
 * the same component for the same data.
 */
using UnityEngine;
using Lorrorio.Core;
using PRIDEREN.View;
using PRIDEREN.Model;
using System.Collections.Generic;
using System.Collections;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;

namespace PRIDEREN.Controller {

	public class PlaneswalkerAbilityController : ControllerBase {
	
		public Planeswalker Planeswalker {
			get; set;
		}

		public PlaneswalkerAbilityPool PlaneswalkerAbilityPool {
			get; set;
		}

		public PlaneswalkerAbilityView PlaneswalkerAbilityView {
			get; set;
		}

		public UGUIPlaneswalkerFullscreenView PlaneswalkerFullscreenView {
			get; set;
		}

        /// <summary>
        /// Looked up with GetComponent on first use, so the PlayerController must sit on the same
        /// GameObject; while the lookup finds nothing it is retried on every access.
        /// </summary>
        PlayerController _playerController;
        public PlayerController PlayerController
        {
            get
            {
                if (null == _playerController)
                {
                    _playerController = GetComponent<PlayerController>();
                }
                return _playerController;
            }
        }

        /// <summary>
        /// Caches the GameController singleton on first access.
        /// </summary>
        GameController _gameController;
        public GameController GameController
        {
            get
            {
                if (null == _gameController)
                {
                    _gameController = GameController.Instance;
                }
                return _gameController;
            }
        }

		/// <summary>
		/// Abilities blocked until ClearAbilityDisabledList runs; filled after a successful cast
		/// and, for non-human players, after a failed one.
		/// </summary>
		HashSet<PlaneswalkerAbilityData> _abilityDisabledForTurn = new HashSet<PlaneswalkerAbilityData>();
        /// <summary>
        /// Abilities blocked by an effect; only EnableAbilitiesEffect empties this set, so it
        /// outlives ClearAbilityDisabledList.
        /// </summary>
        HashSet<PlaneswalkerAbilityData> _abilityDisabledByEffect = new HashSet<PlaneswalkerAbilityData>();

		/// <summary>
		/// Last ability data that DoCastAbility passed its cost check for, read by
		/// GetCurrentTurnUsedAbilityId and reset to null by ClearAbilityDisabledList.
		/// </summary>
		PlaneswalkerAbilityData m_pLatestAbilityUsedForTurn = null;

		public IPlaneswalkerAbilityEventDispatcher Dispatcher
		{
			get; set;
		}

        /// <summary>
        /// One Ability component per ability data, added to this GameObject on first need and
        /// reused afterwards, so repeated casts don't stack components.
        /// </summary>
        Dictionary<PlaneswalkerAbilityData, Ability> _abilities = new Dictionary<PlaneswalkerAbilityData, Ability>();
		
		/// <summary>
		/// Hiding the alternate form reuses OnShowFullscreen, so returning from it recomputes the
		/// real ready states that OnShowAlternateForm had cleared.
		/// </summary>
		void Start() {
			if(null != PlaneswalkerFullscreenView) {
				PlaneswalkerFullscreenView.OnClickAbilityEvent.AddListener(OnClickAbility);
				PlaneswalkerFullscreenView.OnShowFullscreenEvent.AddListener(OnShowFullscreen);
				PlaneswalkerFullscreenView.OnShowAlternateFormEvent.AddListener(OnShowAlternateForm);
				PlaneswalkerFullscreenView.OnHideAlternateFormEvent.AddListener(OnShowFullscreen);
			}
			
			UpdateView(false);
		}
		
		/// <summary>
		/// The view event carries a planeswalker, and only this controller's own one is handled.
		/// Each of the kPlaneswalkerMaxAbilities slots is ready when a group exists and its first
		/// entry costs no more than the pool; unlocked comes from AbilityAmount rather than the
		/// group count. For example, with 3 mana and group costs 2 and 5, slot 0 is ready, slot 1
		/// is not, and any higher slot is not ready. Slots are interactable only while this player
		/// is the current player.
		/// </summary>
		void OnShowFullscreen(Planeswalker planeswalker) {
			if(planeswalker == Planeswalker) {
				var abilities = Planeswalker.GetCurrentAbilites();
				int abilityAmount = Planeswalker.AbilityAmount();
				
				for(int i = 0; i < Constants.kPlaneswalkerMaxAbilities; i++) {
					int localI = i;
					bool ready = i < abilities.Count && abilities[i][0].Cost <= PlaneswalkerAbilityPool.Accumulated;
					bool unlocked = i < abilityAmount;
					bool interactable = GameController.GetCurrentPlayerController() == PlayerController;
					PlaneswalkerFullscreenView.SetAbilityUnlocked(localI, ready, unlocked, interactable);
				}
				
				PlaneswalkerFullscreenView.SetMana(PlaneswalkerAbilityPool.Accumulated, PlaneswalkerAbilityPool.Max);
			}
		}
		
		/// <summary>
		/// Every slot is shown as not ready here, so nothing can be marked usable from the
		/// alternate form; unlocked and interactable follow the same rules as the fullscreen view.
		/// </summary>
		void OnShowAlternateForm(Planeswalker planeswalker) {
			if(planeswalker == Planeswalker) {
				int abilityAmount = Planeswalker.AbilityAmount();
				
				for(int i = 0; i < Constants.kPlaneswalkerMaxAbilities;  i++) {
					PlaneswalkerFullscreenView.SetAbilityUnlocked(i, false, i< abilityAmount, GameController.GetCurrentPlayerController() == PlayerController);
				}
				
				PlaneswalkerFullscreenView.SetMana(PlaneswalkerAbilityPool.Accumulated, PlaneswalkerAbilityPool.Max);
			}
		}

		/// <summary>
		/// Only the owning planeswalker, on its owner's turn, is handled, and an index at or beyond
		/// AbilityAmount is ignored. Cost is checked against the first entry of the group only, and
		/// an entry in either disabled set blocks the click. No mana is spent here; the sound plays
		/// and the Dispatcher, when set, receives the player id and slot index.
		/// </summary>
		void OnClickAbility(int index, Planeswalker planeswalker) {
			if(planeswalker == Planeswalker && GameController.GetCurrentPlayerController() == PlayerController) {
				if(Planeswalker.AbilityAmount() <= index) {
					return;
				}
				
				PlaneswalkerAbilityData d = Planeswalker.GetCurrentAbilites()[index][0];

				if(d.Cost > PlaneswalkerAbilityPool.Accumulated || IsAbilityDisabledForTurn(d)) {
					return;
				}
				
				GameSFXFactory.Instance.PlayPlaneswalkerAbility(index);
				
				if(null != Dispatcher) {
					Dispatcher.OnCastPlaneswalkerAbility.Invoke(PlayerController.Player.Id, index);
				}
			}
		}
		
		/// <summary>
		/// Buttons with a matching group get SetAbilityLock true and a ready state from the first
		/// entry's cost; extra buttons get false. Disabled sets are not consulted, so a disabled
		/// but affordable ability still shows as ready.
		/// </summary>
		protected override void OnUpdateView() {
			if(null == PlaneswalkerAbilityView) {
				return;
			}

			if(null != Planeswalker && null != Planeswalker.Abilities) {
				var abilities = Planeswalker.GetCurrentAbilites();

				for(int i = 0; i < PlaneswalkerAbilityView.Buttons.Length; i++) {
					if(i < abilities.Count) {
						PlaneswalkerAbilityView.SetAbilityLock(i, true);
						bool unlocked = PlaneswalkerAbilityPool.Accumulated >= abilities[i][0].Cost;

						PlaneswalkerAbilityView.SetAbilityReady(i, unlocked);
					} else {
						PlaneswalkerAbilityView.SetAbilityLock(i, false);
					}
				}
			}
		}
		
		public List<List<PlaneswalkerAbilityData>> GetAbilities() {
			return Planeswalker.GetCurrentAbilites();
		}

		/// <summary>
		/// True as soon as any group's first entry is affordable; a missing planeswalker or ability
		/// list gives false, and disabled sets are ignored.
		/// </summary>
		public bool HasUnlockedAbilities() {
			if(null != Planeswalker && null != Planeswalker.Abilities) {
				var abilities = Planeswalker.GetCurrentAbilites();
				for(int i = 0; i < abilities.Count; i++) {
					bool unlocked = PlaneswalkerAbilityPool.Accumulated >= abilities[i][0].Cost;

					if(unlocked) {
						return true;
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// An index past the last group gives false rather than throwing.
		/// </summary>
		public bool AbilityIsUnlocked(int index) {
			if(null != Planeswalker && null != Planeswalker.Abilities) {
				var abilities = Planeswalker.GetCurrentAbilites();
				if(index < abilities.Count) {
					return PlaneswalkerAbilityPool.Accumulated >= abilities[index][0].Cost;
				}
			}
			
			return false;
		}

		public bool IsAbilityDisabledForTurn(PlaneswalkerAbilityData ability) {
            return _abilityDisabledForTurn.Contains(ability) || _abilityDisabledByEffect.Contains(ability);
        }

        /// <summary>
        /// Removes every effect-based block at once; per-turn blocks stay.
        /// </summary>
        public void EnableAbilitiesEffect()
        {
            _abilityDisabledByEffect.Clear();
        }

        /// <summary>
        /// Per-turn reset: empties the per-turn set and forgets the last used ability, so
        /// GetCurrentTurnUsedAbilityId returns 0 until the next cast.
        /// </summary>
        public void ClearAbilityDisabledList()
		{
			_abilityDisabledForTurn.Clear();

			m_pLatestAbilityUsedForTurn = null;
        }

        /// <summary>
        /// Only the first entry of each group is added, which is enough because every cost and
        /// disabled check reads that first entry.
        /// </summary>
        public void DisableAllAbilitiesEffect()
        {
			var abilities = Planeswalker.GetCurrentAbilites();
			for (int i = 0; i < abilities.Count; i++)
            {
                if(!_abilityDisabledByEffect.Contains(abilities[i][0]))
                {
                    _abilityDisabledByEffect.Add(abilities[i][0]);
                }
			}
        }

        /// <summary>
        /// Called after a successful cast so that only one group can be used until
        /// ClearAbilityDisabledList runs; like the effect variant it blocks the first entry of each
        /// group.
        /// </summary>
        public void DisableAllAbilitiesForTurn()
        {
			var abilities = Planeswalker.GetCurrentAbilites();
			for (int i = 0; i < abilities.Count; i++)
			{
                if (!_abilityDisabledForTurn.Contains(abilities[i][0]))
                {
					_abilityDisabledForTurn.Add(abilities[i][0]);
                }
			}
        }

		/// <summary>
		/// Each Planeswalker-type match adds gem count times
		/// kPlaneswalkerManaGainedPerPlaneswalkerGem plus the match bonus; if the per-gem constant
		/// were 2 and the bonus 1, four gems would add 9. Every other match type except None and
		/// Void adds the flat per-match constant once. The continue skips to the next match without
		/// logging or animating. Mana is added even when no animation is queued.
		/// </summary>
		public IEnumerator DoAddManaFromMatchResult(MatchResult matchResult) {
			var matches = matchResult.Matches;
			
			CoreTaskGroup taskGroup = new CoreTaskGroup();
			for(int i = 0; i < matches.Count; i++) {
				GemType type = matches[i].Type;
				
				switch(type) {
				case GemType.Planeswalker:
					int amount = PlayerController.Player.Planeswalker.MatchBonusPool.GetMatchBonus(type);

					int numGems = matches[i].Gems.Count;
					int manaAmount = numGems * Constants.kPlaneswalkerManaGainedPerPlaneswalkerGem + amount;
					PlaneswalkerAbilityPool.AddMana(manaAmount);
					CombatLog.Instance.LogManaPlaneswalkerManaGain(PlayerController.Player, manaAmount);
					
					if(Animated && null != PlaneswalkerAbilityView) {
						// Player index 0 sends the mana animation one way and any other index the
						// other, matching which side of the board the player is on.
						int dir = PlayerController.GameController.GetIndexForPlayer(PlayerController.Player) == 0 ?
													-1 : 1;
						taskGroup.AddTask(PlaneswalkerAbilityView.DoDistributeMana(numGems, matches[i], dir));
					}
					break;
				case GemType.None:
				case GemType.Void:
					continue;
				default:
					int baseAmount = Constants.kPlaneswalkerManaGainedPerNonPlaneswalkerMatch;
					PlaneswalkerAbilityPool.AddMana(baseAmount);
					
					CombatLog.Instance.LogManaPlaneswalkerManaGain(PlayerController.Player, baseAmount);
					
					if(Animated && null != PlaneswalkerAbilityView) {
						int dir = PlayerController.GameController.GetIndexForPlayer(PlayerController.Player) == 0 ?
													-1 : 1;
						taskGroup.AddTask(PlaneswalkerAbilityView.DoDistributeMana(1, matches[i], dir));
					}
					break;
				}
			}
			
			// Ready states are updated before the animations are awaited, so buttons light up
			// while the gems are still flying. PlaneswalkerAbilityView is null-checked here,
			// as in OnUpdateView.
			if(null != Planeswalker && null != Planeswalker.Abilities && null != PlaneswalkerAbilityView) {
				var abilities = Planeswalker.GetCurrentAbilites();
				for(int i = 0; i < abilities.Count; i++) {
					bool unlocked = PlaneswalkerAbilityPool.Accumulated >= abilities[i][0].Cost;
					
					PlaneswalkerAbilityView.SetAbilityReady(i, unlocked);
				}
			}
			
			// Animations are collected into one group and awaited together only after all mana is
			// added, then the full view refresh runs.
			if(taskGroup.ShouldWait()) {
				yield return StartCoroutine(taskGroup.Wait());
			}
			
			UpdateView(false);
		}
		
		/// <summary>
		/// Current pool amount, the same value every affordability check compares costs against.
		/// </summary>
		public int GetManaAmount() {
			return PlaneswalkerAbilityPool.Accumulated;
		}

		/// <summary>
		/// Only OnCastCard abilities have conditions checked here; any other trigger type, or null
		/// conditions, gives true. The event data has no cards and uses this player as both source
		/// and trigger, the same as in DoCastAbility, so the result matches the check run there.
		/// </summary>
		public bool CheckCondition(PlaneswalkerAbilityData pPlaneswalkerAbilityData)
		{
            Ability pAbility;
            if (!_abilities.TryGetValue(pPlaneswalkerAbilityData, out pAbility))
            {
                pAbility = gameObject.AddComponent<Ability>();
                pAbility.SetData(pPlaneswalkerAbilityData.Data);

                _abilities.Add(pPlaneswalkerAbilityData, pAbility);
            }

            if (pAbility.Data.TriggerType == TriggerType.OnCastCard)
			{
                AbilityEventData castAbilityEventData = new AbilityEventData();
                castAbilityEventData.SourceController = PlayerController;
                castAbilityEventData.SourceCard = null;
                castAbilityEventData.SourcePlaneswalkerAbilityData = pPlaneswalkerAbilityData;
                castAbilityEventData.TriggerController = PlayerController;
                castAbilityEventData.TriggerCard = null;
                castAbilityEventData.CastCardTrigger = true;

                if (pAbility.Data.Conditions != null && !ConditionRunner.Check(castAbilityEventData, pAbility.Data.Conditions, pAbility.Data.HasOptionalConditions, true))
                {
                    return false;
                }
            }

            return true;
		}

		/// <summary>
		/// Runs every entry of the group at the given index. Only the first entry is checked
		/// against cost and the disabled sets; later entries run without that check. Entries of
		/// types other than OnCastCard and Activated do nothing in this loop; OnPostCastCard
		/// entries are handled in the pass after it.
		/// </summary>
		public IEnumerator DoCastAbility(int index) {
			List<PlaneswalkerAbilityData> abilities = Planeswalker.GetCurrentAbilites()[index];

            bool alreadyCast = false;
            bool loyaltySpent = false;
            for (int i = 0; i < abilities.Count; i++) {
				PlaneswalkerAbilityData d = abilities[i];

                if (!alreadyCast)
                {
                    if (d.Cost > PlaneswalkerAbilityPool.Accumulated || IsAbilityDisabledForTurn(d))
                    {
                        yield break;
                    }
                    alreadyCast = true;
                }

				m_pLatestAbilityUsedForTurn = d;

                Ability ability;
                if (!_abilities.TryGetValue(d, out ability))
                {
                    ability = gameObject.AddComponent<Ability>();
                    ability.SetData(d.Data);

                    _abilities.Add(d, ability);
                }

				if (ability.Data.TriggerType == TriggerType.OnCastCard)
				{
	                AbilityEventData castAbilityEventData = new AbilityEventData();
	                castAbilityEventData.SourceController = PlayerController;
	                castAbilityEventData.SourceCard = null;
	                castAbilityEventData.SourcePlaneswalkerAbilityData = d;
	                castAbilityEventData.TriggerController = PlayerController;
	                castAbilityEventData.TriggerCard = null;
	                castAbilityEventData.CastCardTrigger = true;

	                AbilityRunner castAbility = new AbilityRunner(castAbilityEventData, TriggerType.OnCastCard, TriggerTiming.After, SourceType.This);

	                // A failed condition, a cancel or an error puts a non-human player's entry
	                // into the per-turn set, so it is not picked again this turn; a human player
	                // can retry.
	                if (ability.Data.Conditions != null && !ConditionRunner.Check(castAbilityEventData, ability.Data.Conditions, ability.Data.HasOptionalConditions, true))
	                {
						if(!PlayerController.IsHumanPlayer()) {
							_abilityDisabledForTurn.Add(d);
						}

	                    yield break;
	                }

                    // DoBegin uses the player's Selector, and its chosen targets are copied into
                    // the event data before resolving.
                    CoreTask pTask = CoreTask.Wrap(castAbility.DoBegin(PlayerController.Selector, new List<Ability>(){ ability }, LocationType.None, null));
                    if (pTask.Prime())
                    {
                        yield return StartCoroutine(pTask);
                    }

                    if (castAbility.Canceled || castAbility.Error)
	                {
						if(!PlayerController.IsHumanPlayer()) {
							_abilityDisabledForTurn.Add(d);
						}

                        yield break;
	                }

					castAbilityEventData.TargetGroup = castAbility.TargetGroup;

                    if (Animated)
                    {
                        pTask = CoreTask.Wrap(PlaneswalkerAbilityView.DoAnimateAbilityActivation(index));
                        if (pTask.Prime())
                        {
                            yield return StartCoroutine(pTask);
                        }
                    }

                    CombatLog.Instance.LogCastAbility(PlayerController.Player, index);

					pTask = CoreTask.Wrap(castAbility.DoResolve(null));
                    if (pTask.Prime())
                    {
                        yield return StartCoroutine(pTask);
                    }

                    // Mana is taken only after a successful resolve, and every group is then
                    // blocked for the turn. A human player whose resolve fails keeps going:
                    // destroyed creatures are discarded and later entries still run, with no mana
                    // spent.
                    if (!castAbility.Canceled && !castAbility.Error)
                    {
                        PlaneswalkerAbilityPool.RemoveMana(d.Cost);
                        loyaltySpent = true;
                        DisableAllAbilitiesForTurn();
                    }
					else if (!PlayerController.IsHumanPlayer())
                    {
                        _abilityDisabledForTurn.Add(d);
                        yield break;
                    }

                    pTask = CoreTask.Wrap(GameController.DoDiscardDestoyedCreatures());
                    if (pTask.Prime())
                    {
                        yield return StartCoroutine(pTask);
                    }
                }
				else if (ability.Data.TriggerType == TriggerType.Activated)
				{
                    PlaneswalkerAbilityPool.RemoveMana(d.Cost);
                    loyaltySpent = true;

                    if (Animated)
                    {
                        CoreTask pTask = CoreTask.Wrap(PlaneswalkerAbilityView.DoAnimateAbilityActivation(index));
                        if (pTask.Prime())
                        {
                            yield return StartCoroutine(pTask);
                        }
                    }

                    ability.Controller = PlayerController;
                    List<ActivatedAbility> activatedAbilities = PlayerController.BattlefieldController.Battlefield.OnAbilityCast(ability);
                    {
                        CoreTask pTask = CoreTask.Wrap(PlayerController.BoardController.DoSpawnActivatedAbilities(activatedAbilities, null));
                        if (pTask.Prime())
                        {
                            yield return StartCoroutine(pTask);
                        }
                    }

                    DisableAllAbilitiesForTurn();
                }
			}

            // The post-cast pass runs only if some entry spent mana. Its event data carries no
            // SourcePlaneswalkerAbilityData, and a cancelled or failed post-cast entry is skipped
            // without stopping the rest.
            if (loyaltySpent)
            {
                for (int i = 0; i < abilities.Count; i++)
                {
                    PlaneswalkerAbilityData d = abilities[i];

                    Ability pAbility;
                    if (!_abilities.TryGetValue(d, out pAbility))
                    {
                        pAbility = gameObject.AddComponent<Ability>();
                        pAbility.SetData(d.Data);

                        _abilities.Add(d, pAbility);
                    }

                    if (pAbility.Data.TriggerType == TriggerType.OnPostCastCard)
                    {
                        AbilityEventData postCastAbilityEventData = new AbilityEventData();
                        postCastAbilityEventData.SourceController = PlayerController;
                        postCastAbilityEventData.SourceCard = null;
                        postCastAbilityEventData.TriggerController = PlayerController;
                        postCastAbilityEventData.TriggerCard = null;
                        postCastAbilityEventData.CastCardTrigger = false;

                        AbilityRunner postCastAbility = new AbilityRunner(postCastAbilityEventData, TriggerType.OnPostCastCard, TriggerTiming.After, SourceType.This);

                        CoreTask pTask = CoreTask.Wrap(postCastAbility.DoBegin(PlayerController.Selector, new List<Ability>() { pAbility }, LocationType.None, null));
                        if (pTask.Prime())
                        {
                            yield return StartCoroutine(pTask);
                        }

                        if (postCastAbility.Canceled || postCastAbility.Error)
                        {
                            continue;
                        }

                        pTask = CoreTask.Wrap(postCastAbility.DoResolve(null));
                        if (pTask.Prime())
                        {
                            yield return StartCoroutine(pTask);
                        }
                    }
                }
            }

			// After a paid cast, OnPlaneswalkerUseAbility triggers are raised with this player as
			// trigger, context and source.
			if (loyaltySpent)
			{
				AbilityEventData triggerAbility = new AbilityEventData();
				triggerAbility.TriggerController = PlayerController;
				triggerAbility.TriggerCard = null;
				triggerAbility.ContextController = PlayerController;
				triggerAbility.ContextCard = null;
				triggerAbility.SourceCard = null;
				triggerAbility.SourceController = PlayerController;

				CoreTask pTask = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(triggerAbility, TriggerType.OnPlaneswalkerUseAbility, true));
				if (pTask.Prime())
				{
					yield return StartCoroutine(pTask);
				}
            }

			UpdateView(false);
		}

		/// <summary>
		/// Returns 0 when no ability has passed DoCastAbility's cost check since the last
		/// ClearAbilityDisabledList.
		/// </summary>
		public int GetCurrentTurnUsedAbilityId()
		{
			int iAbilityId = 0;

			if (m_pLatestAbilityUsedForTurn != null)
			{
				iAbilityId = m_pLatestAbilityUsedForTurn.AbilityID;
			}

			return iAbilityId;
		}
	}
}
