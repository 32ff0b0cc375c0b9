/*
 * Models a battlefield creature as a Unity component on the same object as its Card and Stats,
 * which Awake caches for every other member. Health is tracked as accumulated damage subtracted
 * from the toughness in Stats, so healing and regeneration only change the damage counter. Keyword
 * checks look up effect components at call time, and a matching Lose component cancels the
 * keyword. DoTakeDamage is a coroutine that applies prevention and modifiers, records the damage,
 * runs combat, prevention, lifelink and damage triggers in order, then handles indestructible
 * saves, death logging and on-screen feedback. The combat legality checks read the same keyword
 * properties.
 */
namespace PRIDEREN.Model
{
	using System.Collections;
	using System.Collections.Generic;

	using Lorrorio.Core;

	using PRIDEREN.Controller;
	using PRIDEREN.Data;
	using PRIDEREN.Effects;
	using PRIDEREN.Selectors;
	using PRIDEREN.Utilities;
	using PRIDEREN.View;

	using UnityEngine;
	using Actions;
	using Abilities;
	using Conditions;

	[RequireComponent(typeof(Card))]
	[RequireComponent(typeof(Stats))]
	public class Creature : CoreMonoBehaviour, ISortableTarget
	{
		private Card _card;
		private Stats _stats;

		private bool _tapped;
		private bool _summonedThisTurn;
		private bool m_bDestroyedThisTurn;
		private bool _isReclaimed;
		private bool _lostReinforce;
		/// <summary>
		/// Damage accumulated against this creature. It only grows in DoTakeDamage and is only
		/// lowered by the Heal overloads, HealKeepAlive and Regenerate.
		/// </summary>
		private int _damageTaken;
		private int _age;

		private bool _canShowOverlayVFX;

		/// <summary>
		/// One flag per CombatRound value, indexed by the enum's integer value. Indices therefore
		/// stay in range only while those values run from zero with no gaps.
		/// </summary>
		private bool[] _attacked = new bool[System.Enum.GetValues(typeof(CombatRound)).Length];

		public Card Card
		{
			get
			{
				return _card;
			}
		}

		public Stats Stats
		{
			get
			{
				return _stats;
			}
		}

		public int CurrentPower
		{
			get
			{
				return _stats.CurrentPower;
			}
		}

		public int DamageTaken
		{
			get
			{
				return _damageTaken;
			}
		}

		public int MaxToughness
		{
			get
			{
				return _stats.MaxToughness;
			}
		}

		public int CurrentToughness
		{
			get
			{
				// Remaining toughness is the Stats value minus damage taken, floored at zero. For
				// example, toughness 3 with 5 damage gives 0 rather than -2.
				int result = _stats.CurrentToughness - DamageTaken;
				return Mathf.Max(result, 0);
			}
		}

		public string Id
		{
			get
			{
				return _card.Id;
			}
		}

		public bool Tapped
		{
			get
			{
				return _tapped;
			}
			set
			{
				_tapped = value;
			}
		}

		public bool SummonedThisTurn
		{
			get
			{
				return _summonedThisTurn;
			}
			set
			{
				_summonedThisTurn = value;
			}
		}

		public bool LostReinforcement
		{
			get
			{
				return _lostReinforce;
			}
			set
			{
				_lostReinforce = value;
			}
		}

		public bool DestroyedThisTurn
		{
			get
			{
				return m_bDestroyedThisTurn;
			}
			set
			{
				m_bDestroyedThisTurn = value;
			}
		}

		public bool SummoningSickness
		{
			get
			{
				// Haste cancels sickness, so a creature summoned this turn with active Haste is
				// not treated as sick.
				return SummonedThisTurn && !IsHasteActive;
			}
		}

		public int Age
		{
			get
			{
				return _age;
			}
			set
			{
				_age = value;
			}
		}

		public bool IsDestroyed
		{
			get
			{
				// Destruction is derived from remaining toughness rather than stored. Any path
				// that raises damage or lowers toughness can flip this without a separate call.
				return CurrentToughness <= 0;
			}
		}

		public bool IsReclaimed
		{
			get { return _isReclaimed; }
			set { _isReclaimed = value; }
		}

		public bool CanShowOverlayVFX
		{
			get { return _canShowOverlayVFX; }
			set { _canShowOverlayVFX = value; }
		}

		//---------------------------------
		// Type
		//---------------------------------
		public bool HasBanding()
		{
			bool res = false;
			if ( Card != null )
			{
				// Banding counts if the card data lists any banding targets, or if a BandingEffect
				// component is attached.
				if ( !res && Card.Data.BandingTargets != null && Card.Data.BandingTargets.Count > 0 )
				{
					res = true;
				}

				if ( !res && Card.GetComponent<BandingEffect>() != null )
				{
					res = true;
				}
			}
			return res;
		}

		public List<CardSubType> GetBandingTargets()
		{
			// The data list is copied in as-is, so any duplicates it contains are kept. Subtypes
			// from effects are appended only when not already present.
			List<CardSubType> res = new List<CardSubType>();
			
			if ( Card.Data.BandingTargets != null )
			{
				res.AddRange( Card.Data.BandingTargets );
			}

			BandingEffect[] bandingEffects = Card.GetComponents<BandingEffect>();
			
			if ( bandingEffects != null )
			{
				foreach ( BandingEffect bandingEffect in bandingEffects )
				{
					List<CardSubType> bandingSubTypes = bandingEffect.GetBandingTargets();
					foreach( CardSubType bandingSubType in bandingSubTypes )
					{
						if ( !res.Contains(bandingSubType) )
						{
							res.Add(bandingSubType);
						}
					}
				}
			}
			return res;
		}

		//---------------------------------
		// KeywordAbilities
		//---------------------------------
		private bool IsEvergreenActive<T>(bool canBeDisabled = true) where T : EffectBase
		{
			// A keyword is active only if its component exists, is not mid-removal and, when
			// canBeDisabled is true, the card is not disabled.
			T evergreenComponent = GetComponent<T>();
			
			if (null == evergreenComponent)
			{
				// It does not even exist be active
				return false;
			}

			if (evergreenComponent.IsBeingRemoved)
			{
				// It is being removed so let's pretend it's not
				// there to pretend it does not exist anymore
				return false;
			}

			if (IsDisabled && canBeDisabled)
			{
				return false;
			}

			return true;
		}

		public bool IsDisabled
		{
			get 
			{
				return Card.IsDisabled;
			}
		}

		public bool IsDefenderActive
		{
			get { return IsEvergreenActive<Defender>() && null == GetComponent<LoseDefender>(); }
		}

		public bool IsVigilanceActive
		{
			get { return IsEvergreenActive<Vigilance>() && null == GetComponent<LoseVigilance>(); }
		}

		public bool IsBerserkerActive
		{
			get { return IsEvergreenActive<Berserker>(); }
		}

		public bool IsAttackerActive
		{
			get { return IsEvergreenActive<Attacker>(); }
		}

		public bool IsDeathtouchActive
		{
			get { return IsEvergreenActive<Deathtouch>(); }
		}

		public bool IsDoubleStrikeActive
		{
			get { return IsEvergreenActive<DoubleStrike>() && null == GetComponent<LoseDoubleStrike>(); }
		}

		public bool IsFirstStrikeActive
		{
			get { return IsEvergreenActive<FirstStrike>() && null == GetComponent<LoseFirstStrike>(); }
		}

		public bool IsFlyingActive
		{
			get { return IsEvergreenActive<Flying>() && null == GetComponent<LoseFlying>(); }
		}

		public bool IsHasteActive
		{
			get { return IsEvergreenActive<Haste>() && null == GetComponent<LoseHaste>(); }
		}

		public bool IsIndestructibleActive
		{
			get { return IsEvergreenActive<Indestructible>() && null == GetComponent<LoseIndestructible>(); }
		}

		public bool IsLifelinkActive
		{
			get { return IsEvergreenActive<Lifelink>() && null == GetComponent<LoseLifelink>(); }
		}

		public bool IsReachActive
		{
			get { return IsEvergreenActive<Reach>() && null == GetComponent<LoseReach>(); }
		}

		public bool IsRegenerationActive
		{
			get { return IsEvergreenActive<Regeneration>() && null == GetComponent<LoseRegeneration>(); }
		}

		public bool IsTrampleActive
		{
			get { return IsEvergreenActive<Trample>() && null == GetComponent<LoseTrample>(); }
		}

		//---------------------------------
		// NonKeywordAbilities
		//---------------------------------
		public bool IsAssignDamageFromToughnessActive
		{
			get { return IsEvergreenActive<AssignDamageFromToughness>(); }
		}

		public bool IsIgnoreDefenderActive
		{
			get { return IsEvergreenActive<IgnoreDefender>(); }
		}

		public bool IsProtectionActive
		{
			get { return IsEvergreenActive<Protection>() && null == GetComponent<LoseProtection>(); }
		}

		public bool IsUnblockableActive
		{
			get { return IsEvergreenActive<Unblockable>(); }
		}

		public bool IsPreventDamageActive
		{
			get { return IsEvergreenActive<PreventDamage>() && null == GetComponent<LosePreventDamage>(); }
		}

		public bool IsHexproofActive
		{
			get { return IsEvergreenActive<Hexproof>() && null == GetComponent<LoseHexproof>(); }
		}

		public bool IsMenaceActive
		{
			get { return IsEvergreenActive<Menace>(); }
		}

		public bool HasCantBlock
		{
			// Passing false keeps this restriction in force even while the card is disabled. The
			// same applies to CantAttack, Charmed, Renowned and Token below.
			get { return IsEvergreenActive<CantBlock>(false) && GetComponent<LoseCantBlock>() == null; }
		}

		public bool HasCantAttack
		{
			get { return IsEvergreenActive<CantAttack>(false) && GetComponent<LoseCantAttack>() == null; }
		}

		public bool HasCharmed
		{
			get { return IsEvergreenActive<Charmed>(false); }
		}

		public bool IsRenowned
		{
			get { return IsEvergreenActive<Renowned>(false) && null == GetComponent<LoseRenowned>(); }
		}

		public bool IsToken
		{
			get { return IsEvergreenActive<Token>(false); }
		}

		private void Awake()
		{
			// These cached references are read by nearly every member, so no other member may be
			// called before Awake has run.
			_card = GetComponent<Card>();
			_stats = GetComponent<Stats>();
		}

		public void Tap()
		{
			_tapped = true;
		}

		public void Untap()
		{
			_tapped = false;
		}

		public void UpdateView( bool force = false )
		{
			// The view refresh is skipped silently when there is no card, no controller, or no
			// view registered for this creature.
			if (Card != null)
            {
                if (Card.Controller != null)
                {
                    UGUICreatureView creatureView = Card.Controller.BattlefieldController.BattlefieldView.GetCreatureView(this);

                    if (creatureView != null)
                    {
                        creatureView.SetPowerToughness(CurrentPower, CurrentToughness);
                        // The overlay VFX is always switched off here, whatever CanShowOverlayVFX
                        // holds.
                        creatureView.SetOverlayVFX(false);
                        creatureView.SetEffectIconsColors(force);

                        int iNumberReinforcerment = GameUtility.GetNumberOfReinforcements(this);

                        creatureView.SetNumberOfReinforcements(iNumberReinforcerment);
                    }
                }
            }
		}

		public IEnumerator DoTakeDamage(DamageInstance damage, PlayerController contextController, Card contextCard, bool forced = false, bool ignoreTrigger = false, bool fromCombat = false)
		{
			// Validate for Lifelink
			Creature pContextCreature = null;

			// The source creature and its lifelink state are captured up front, before any nested
			// coroutine runs. Later lifelink payout therefore uses the state at the moment damage
			// began.
			if (contextCard != null && contextCard.IsCreature)
			{
				pContextCreature = contextCard.GetComponent<Creature>();
			}
			bool attackerHadLifelink = (pContextCreature != null && pContextCreature.IsLifelinkActive);

            int iDamageInitialAmount = damage.InitialAmount;

            // At first we use the InitialDamage
            if (!forced)
            {
                // Unless forced, prevention zeroes the final amount, otherwise ModifyDamage
                // recomputes it from InitialAmount. With neither present, or when forced,
                // FinalAmount stays as the caller set it.
                if (IsPreventDamageActive)
                {
                    damage.FinalAmount = 0;
                }
                else
                {
                    ModifyDamage modifyDamage = GetComponent<ModifyDamage>();

                    if (modifyDamage != null)
                    {
                        damage.FinalAmount = modifyDamage.Modify(damage.InitialAmount);
                    }
                }
            }

            int iDamageFinalAmount = damage.FinalAmount;
			// This is the full current toughness from Stats, not the toughness left after earlier
			// damage. The check below compares the incoming hit against it.
			int maxToughness = _stats.CurrentToughness;

            if (!IsPreventDamageActive && iDamageFinalAmount >= maxToughness )
            {
				this.Stats.OnDestroyed();
            }

            // Shields are consumed in this order before damage is recorded. _damageTaken reads
            // FinalAmount after them, while iDamageFinalAmount was read earlier and feeds the
            // later triggers and damage text.
            _stats.ConsumeTemporaryModifierShield(ShieldType.UntilEndOfTurn, damage);
            _stats.ConsumeTemporaryModifierShield(ShieldType.UntilBeginningOfNextTurn, damage);
            _stats.ConsumeTemporaryModifierShield(ShieldType.StaticPermanent, damage);

            _damageTaken += damage.FinalAmount;

			PlayerController cardController = _card.Controller;

			if (!ignoreTrigger)
			{
				// Combat damage requires a non-null contextCard, since the branches below
				// dereference it. A replacement trigger on the source takes priority over
				// prevention, which takes priority over the ordinary combat triggers.
				if (fromCombat)
				{
					AbilityEventData abilityEventData = new AbilityEventData();
					abilityEventData.TriggerController = contextController;
					abilityEventData.TriggerCard = contextCard;
					abilityEventData.ContextController = cardController;
					abilityEventData.ContextCard = this.Card;
					abilityEventData.DamageDealt = damage.FinalAmount;

					WouldDealCombatDamageReplacementTrigger replacement = contextCard.GetActiveReplacementTrigger<WouldDealCombatDamageReplacementTrigger>();
					if (replacement != null)
					{
						// The replacement actions only run when the initial damage was positive.
						// Each Instead action whose conditions pass runs in list order under the
						// source controller's selector.
						if (iDamageInitialAmount > 0)
						{
							abilityEventData.SourceCard = contextCard;
							abilityEventData.SourceController = contextController;
							List<ActionData> lInstead = replacement.Instead;
							foreach (ActionData instead in lInstead)
							{
								if (ConditionRunner.Check(abilityEventData, instead.Conditions, instead.HasOptionalConditions))
								{
									CoreTask task = CoreTask.Wrap(new ActionRunner(abilityEventData, instead).DoExecute(contextController.Selector));
									if (task.Prime())
									{
										yield return StartCoroutine(task);
									}
								}
							}
						}
					}
					else if (IsPreventDamageActive)
					{
						if (iDamageInitialAmount > 0)
						{
							// For prevention events the damaged card is the trigger and the damage
							// source becomes the context, the reverse of the combat damage event
							// above.
							AbilityEventData abilityPreventEventData = new AbilityEventData();
							abilityPreventEventData.TriggerController = cardController;
							abilityPreventEventData.TriggerCard = _card;
							abilityPreventEventData.ContextController = contextController;
							abilityPreventEventData.ContextCard = contextCard;
							abilityPreventEventData.DamageDealt = damage.FinalAmount;
							abilityPreventEventData.SourceCard = _card;
							abilityPreventEventData.SourceController = cardController;

							CoreTask task = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityPreventEventData, TriggerType.OnPreventDamage));
							if (task.Prime())
							{
								yield return StartCoroutine(task);
							}
						}
					}
					else
					{
						// Trigger on Combat Damage
						if (pContextCreature != null)
						{
							// A creature source fires OnDealCombatDamage only for positive final
							// damage. Zero damage is reported as prevention instead.
							if (iDamageFinalAmount > 0)
							{
								CoreTask task = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityEventData, TriggerType.OnDealCombatDamage));
								if (task.Prime())
								{
									yield return StartCoroutine(task);
								}
							}
							else
							{
								AbilityEventData abilityPreventEventData = new AbilityEventData();
								abilityPreventEventData.TriggerController = cardController;
								abilityPreventEventData.TriggerCard = _card;
								abilityPreventEventData.ContextController = contextController;
								abilityPreventEventData.ContextCard = contextCard;
								abilityPreventEventData.DamageDealt = damage.FinalAmount;
								abilityPreventEventData.SourceCard = _card;
								abilityPreventEventData.SourceController = cardController;

								CoreTask task = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityPreventEventData, TriggerType.OnPreventDamage));
								if (task.Prime())
								{
									yield return StartCoroutine(task);
								}
							}
						}

						// When the source sits in the sideboard, its double-sided front card on
						// the battlefield is used as the source for the additional triggers and
						// the lifelink that follow.
						if (contextCard.Location == LocationType.Sideboard)
						{
							DoubleSidedBase dsb = contextCard.GetComponent<DoubleSidedBase>();
							if (dsb != null && dsb.SourceCard.Location == LocationType.Battlefield)
							{
								contextCard = dsb.SourceCard;
							}
						}

						AdditionalDealCombatDamageActionTrigger[] additionalTriggers = contextCard.GetComponents<AdditionalDealCombatDamageActionTrigger>();
						for (int i = 0; i < additionalTriggers.Length; ++i)
						{
							AdditionalDealCombatDamageActionTrigger triggerDealCombatDamage = additionalTriggers[i];
							AbilityEventData additionalAbilityEventData = new AbilityEventData();
							additionalAbilityEventData.TriggerController = contextController;
							additionalAbilityEventData.TriggerCard = contextCard;
							additionalAbilityEventData.ContextController = cardController;
							additionalAbilityEventData.ContextCard = _card;
							additionalAbilityEventData.DamageDealt = damage.FinalAmount;
							additionalAbilityEventData.SourceCard = contextCard;
							additionalAbilityEventData.SourceController = contextController;

							// A trigger with no filter always runs. With a card-type filter it
							// runs only if that filter is empty or includes Creature. A filter
							// without a card-type filter runs nothing.
							if (triggerDealCombatDamage.Filter != null)
							{
								if (triggerDealCombatDamage.Filter.CardTypeFilter != null)
								{
									if (triggerDealCombatDamage.Filter.CardTypeFilter.CardTypes.Contains(CardType.Creature) || triggerDealCombatDamage.Filter.CardTypeFilter.CardTypes.Count == 0)
									{
										List<ActionData> lAdditionalActions = additionalTriggers[i].AdditionalActions;
										foreach (ActionData additionalAction in lAdditionalActions)
										{
											if (ConditionRunner.Check(additionalAbilityEventData, additionalAction.Conditions, additionalAction.HasOptionalConditions))
											{
												CoreTask task = CoreTask.Wrap(new ActionRunner(additionalAbilityEventData, additionalAction).DoExecute(contextController.Selector));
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
										CoreTask task = CoreTask.Wrap(new ActionRunner(additionalAbilityEventData, additionalAction).DoExecute(contextController.Selector));
										if (task.Prime())
										{
											yield return StartCoroutine(task);
										}
									}
								}
							}
						}

						if (contextCard.IsCreature)
						{
							Creature attackingCreature = contextCard.GetComponent<Creature>();
							if (attackerHadLifelink)
							{
								VFXFactory vfxFactory = VFXFactory.Instance;
								vfxFactory.CreateLifelinkAction(contextCard);
								// Lifelink gains life equal to the source's current power when it
								// also has Deathtouch, otherwise the final damage dealt. For
								// example, with power 4 and a hit reduced to 1, a deathtouch
								// source gains 4.
								CoreTask task = CoreTask.Wrap(contextController.DoGainLife(attackingCreature.IsDeathtouchActive ? attackingCreature.CurrentPower : damage.FinalAmount));
								if (task.Prime())
								{
									yield return StartCoroutine(task);
								}
							}
						}

						if (pContextCreature != null && iDamageFinalAmount > 0)
						{
							CoreTask task = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityEventData, TriggerType.OnPostDealCombatDamage));
							if (task.Prime())
							{
								yield return StartCoroutine(task);
							}
						}
					}
				}
				else
				{
					// Outside combat, OnPreventDamage fires when the evergreen prevented positive
					// damage, or when effects left the final amount at zero or below.
					bool bPreventedDamageWithEvergreen = (IsPreventDamageActive && iDamageInitialAmount > 0);
					bool bPreventedDamageWithEffects = (iDamageFinalAmount <= 0);

					if (bPreventedDamageWithEvergreen || bPreventedDamageWithEffects)
					{
						AbilityEventData abilityPreventEventData = new AbilityEventData();
						abilityPreventEventData.TriggerController = cardController;
						abilityPreventEventData.TriggerCard = _card;
						abilityPreventEventData.ContextController = contextController;
						abilityPreventEventData.ContextCard = contextCard;
						abilityPreventEventData.DamageDealt = damage.FinalAmount;
						abilityPreventEventData.SourceCard = _card;
						abilityPreventEventData.SourceController = cardController;

						CoreTask task = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityPreventEventData, TriggerType.OnPreventDamage));
						if (task.Prime())
						{
							yield return StartCoroutine(task);
						}
					}
				}
			}

			// Each save uses one Indestructible charge and fully heals only while charges remain.
			// For example, Amount 2 drops to 1 and heals, while Amount 1 drops to 0 and the
			// creature stays destroyed.
			if (IsDestroyed && IsIndestructibleActive)
			{
				Indestructible indestructible = GetComponent<Indestructible>();
				indestructible.Amount--;
				if (indestructible.Amount > 0)
				{
					VFXFactory vfxFactory = VFXFactory.Instance;
					if (vfxFactory != null)
					{
						vfxFactory.StartCoroutine(vfxFactory.CreateIndestructableAction(this.Card));
					}
					Heal();
				}
			}

			if (IsDestroyed)
			{
				// With no context card, the death is credited to the current player.
				if (contextCard == null)
				{
					CombatLog.Instance.LogCreatureDied(_card.Controller.Player, this, GameController.Instance.GetCurrentPlayerController().Player, contextCard);
				}
				else
				{
					CombatLog.Instance.LogCreatureDied(_card.Controller.Player, this, contextCard.Controller.Player, contextCard);
				}
			}

			// Damage feedback and the remaining triggers only happen when the final amount read
			// before the shields is positive.
			if ( iDamageFinalAmount > 0 )
			{
                // SOUND: Creature was dealt damage
                GameSFXFactory.Instance.PlayDamage(iDamageFinalAmount);

                UGUIDamageText damageText = null;
                
                // Instanciate effect text
                damageText = UGUIViewFactory.Instance.CreateDamageText(false);
				damageText.transform.position = VFXFactory.GetCardPosition(Card);
				damageText.SetText(string.Format("-{0}", iDamageFinalAmount));

                UpdateView(false);

				if (IsDestroyed)
				{
					AbilityEventData preCreatureDieAbilityEventData = new AbilityEventData();
					preCreatureDieAbilityEventData.TriggerController = cardController;
					preCreatureDieAbilityEventData.TriggerCard = _card;
					preCreatureDieAbilityEventData.SourceCard = _card;
					preCreatureDieAbilityEventData.SourceController = cardController;
					preCreatureDieAbilityEventData.ContextCard = contextCard;                    
                    preCreatureDieAbilityEventData.ContextController = contextController;
					// OnPreCreatureDie fires before the short delay and the OnTakeDamage event, so
					// those handlers see the creature still in the destroyed state.
					CoreTask task = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(preCreatureDieAbilityEventData, TriggerType.OnPreCreatureDie));
					if (task.Prime())
					{
						yield return StartCoroutine(task);
					}
				}

				yield return new WaitForSeconds(0.25f);
				AbilityEventData abilityEventData = new AbilityEventData();
				abilityEventData.TriggerController = cardController;
				abilityEventData.TriggerCard = _card;
				abilityEventData.SourceCard = _card;
				abilityEventData.SourceController = cardController;
				abilityEventData.ContextCard = contextCard;
                abilityEventData.ContextController = contextController;
				abilityEventData.DamageDealt = iDamageFinalAmount;
                abilityEventData.MaxToughness = maxToughness;

				CoreTask task2;
				// With ignoreTrigger set, a damage event still fires, but as OnLoseLife instead of
				// OnTakeDamage.
				if (!ignoreTrigger)
				{
					task2 = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityEventData, TriggerType.OnTakeDamage));
				}
				else
				{
					task2 = CoreTask.Wrap(GameController.Instance.DoTriggeredAbilities(abilityEventData, TriggerType.OnLoseLife));
				}
				if (task2.Prime())
				{
					yield return StartCoroutine(task2);
				}
			}
		}

		/// <summary>
		/// Clears all damage, with no text or sound, unlike Heal(int).
		/// </summary>
		public void Heal()
		{
			_damageTaken = 0;
		}

		public void HealKeepAlive()
        {
			// Leaves exactly one point of toughness when the creature would be dead. For example,
			// toughness 3 with 5 damage gives result -2, so damage drops by 3 to 2, leaving 1. A
			// living creature is untouched.
			int result = _stats.CurrentToughness - DamageTaken;
			if (result <= 0)
            {
				_damageTaken -= Mathf.Abs(result) + 1;
            }
        }

		public void Heal(int amount)
		{
			// Damage is clamped at zero, but the heal text shows the requested amount. For
			// example, 2 damage healed by 5 leaves 0 and displays 5.
			_damageTaken -= amount;
			if (_damageTaken < 0)
			{
				_damageTaken = 0;
			}

			UGUIDamageText damageText = null;

			// Instanciate effect text
			damageText = UGUIViewFactory.Instance.CreateHealText();
			damageText.transform.position = VFXFactory.GetCardPosition(Card);
			damageText.SetText(string.Format("{0}", amount));

			// SOUND: Creature was healed
			GameSFXFactory.Instance.PlayHeal();
		}

		public void Regenerate()
		{
            // Regeneration only acts on a damaged creature. It heals by the highest Amount among
            // all Regeneration components, not their sum.
            if (_damageTaken > 0)
			{
				if (IsRegenerationActive)
				{
					Regeneration[] regenerations = GetComponents<Regeneration>();
					VFXFactory vfxFactory = VFXFactory.Instance;
					if (regenerations != null)
					{
						int highest = 0;
						for (int i = 0; i < regenerations.Length; i++)
						{
							highest = regenerations[i].Amount > highest ? regenerations[i].Amount : highest;
						}

						if (vfxFactory != null)
						{
							vfxFactory.StartCoroutine(vfxFactory.CreateRegenerateAction(this.Card));
						}
						Heal(highest);
					}
				}
			}
		}

		public bool CanAttack()
		{
			// Checks run in a fixed order and the first failing one returns false. A creature with
			// zero or less power can never attack.
			if (IsDestroyed)
			{
				return false;
			}
			if (SummoningSickness && !IsHasteActive)
			{
				return false;
			}
			if (HasCantAttack)
			{
				return false;
			}
			if (Tapped)
			{
				return false;
			}
			if (IsDisabled)
			{
				return false;
			}
			if (CurrentPower <= 0)
            {
				return false;
            }
			return true;
		}

		public bool CanAttackDuringRound(CombatRound round)
		{
			switch (round)
			{
				// The first-strike round admits only First Strike or Double Strike creatures. The
				// normal round excludes creatures with First Strike but no Double Strike. Any
				// other round allows all.
				case CombatRound.First:
					if (!IsFirstStrikeActive && !IsDoubleStrikeActive)
					{
						return false;
					}
					break;
				case CombatRound.Normal:
					if (IsFirstStrikeActive && !IsDoubleStrikeActive)
					{
						return false;
					}
					break;
			}
			return true;
		}
		public bool GetDidAttackDuringRound(CombatRound round)
		{
			return _attacked[(int)round];
		}

		public void SetDidAttackDuringRound(CombatRound round, bool flag)
		{
			_attacked[(int)round] = flag;
		}

		public bool CanBlock(Creature other)
		{
			if (IsDestroyed)
			{
				return false;
			}
			if (IsDisabled)
			{
				return false;
			}
			if (other.IsUnblockableActive) 
			{
				return false;
			}
			if (HasCantBlock)
			{
				return false;
			}
			// A blocker needs Defender, Vigilance or Reach to block at all.
			if (!IsDefenderActive && !IsVigilanceActive && !IsReachActive)
			{
				return false;
			}
			// A flying attacker can only be blocked by a creature with Flying or Reach, and a
			// protected attacker cannot be blocked at all.
			if (other.IsFlyingActive && !IsFlyingActive && !IsReachActive)
			{
				return false;
			}
			if (other.IsProtectionActive)
			{
				return false;
			}
			return true;
		}

		public bool CanBlockMenace(Creature other, int defendersNB)
		{
			if (!CanBlock(other))
			{
				return false;
			}

			// A Menace attacker needs at least two defenders. defendersNB is the count of blockers
			// supplied by the caller.
			if (other.IsMenaceActive && defendersNB < 2)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Unlike CanBlock, both creatures are checked for destruction and disablement, and Reach
		/// does not let this creature hit a flier.
		/// </summary>
		public bool CanHit(Creature other)
		{
			if (IsDestroyed || other.IsDestroyed)
			{
				return false;
			}

			if (IsDisabled || other.IsDisabled)
			{
				return false;
			}

			if (other.IsFlyingActive && !IsFlyingActive)
			{
				return false;
			}
			if (other.IsProtectionActive)
			{
				return false;
			}
			return true;
		}

		public bool HasAnyEvergreens(List<EvergreenType> evergreenTypes)
		{
			return _card.HasAnyEvergreens(evergreenTypes);
		}

		public bool HasAllEvergreens(List<EvergreenType> evergreenTypes)
		{
			return _card.HasAllEvergreens(evergreenTypes);
		}

		public T GetActiveReplacementTrigger<T>() where T : ReplacementTriggerBase
		{
			return Card.GetActiveReplacementTrigger<T>();
		}

		public int GetVariableValue( VariableCountType eVariableCountType, bool bUseBaseStats )
		{
			switch(eVariableCountType)
			{
				case VariableCountType.Power:		return bUseBaseStats? Stats.BasePower : CurrentPower;
				case VariableCountType.Toughness:	return bUseBaseStats? Stats.BaseToughness : CurrentToughness;
				case VariableCountType.DamageTaken:	return DamageTaken;
				case VariableCountType.Token:		return IsToken ? 1 : 0;
				// ConvertedCost falls through to 0 when no Mana component is attached. With
				// bUseBaseStats it reads the printed cost from data rather than the current one.
				case VariableCountType.ConvertedCost:
				{
					Mana manaComponent = GetComponent<Mana>();
					if ( manaComponent != null )
					{
						return bUseBaseStats? manaComponent.Data.GetConvertedCastingCost() : manaComponent.ConvertedCastingCost;
					}
				}
				return 0;
				case VariableCountType.Banding:		return (HasBanding() ? 1 : 0);
			}
			// Any count type not handled above logs a warning and counts as 0.
			Debug.LogWarning( "Creature does not support sort by: " + eVariableCountType );

			return 0;
		}
	}
}
