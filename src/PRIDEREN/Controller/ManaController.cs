/*
 * Holds the player's mana pool and its view, and moves mana gained from gem matches or abilities
 * onto cards in hand or into the pool. For each card that can take mana, it runs the card's
 * would-gain-mana replacement commands or its additional actions, then the converge colour,
 * OnCardGainMana abilities and a distribution animation. Mana is handed from card to card as a
 * shrinking remainder. Animations are collected in a CoreTaskGroup and awaited before the card
 * view is refreshed once. It also checks affordability, subtracts costs from the pool, drains card
 * mana and simulates a match on the hand without keeping its effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Model;
using PRIDEREN.Effects;
using PRIDEREN.Abilities;
using PRIDEREN.Conditions;
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using Lorrorio.Core;
using PRIDEREN.Actions;
using PRIDEREN.Events;

namespace PRIDEREN.Controller
{
	/// <summary>
	///  Contains and controls the player's mana pool
	/// </summary>
	public class ManaController : ControllerBase
	{
		#region Variables (Public)
		public ManaPool ManaPool
		{
			get;
			set;
		}
		
		public UGUIManaPoolView ManaPoolView
		{
			get;
			set;
		}
		#endregion //Variables (Public)
		
		#region Variables (Private)
		/// <summary>
		/// Fetched lazily from the same GameObject on first access, because Awake does nothing.
		/// </summary>
		private PlayerController _playerController;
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
		#endregion //Variables (Private)
		
		#region Events

		private void Awake() {}

		private void Start()
		{
			// Pool visibility follows a global constant, so the view stays hidden when the pool
			// feature is off.
			this.SetVisible( Constants.kUseManaPool );
		}
		#endregion //Events
		
		#region UI events
		#endregion //UI events
		
		#region Setup
		#endregion //Setup
		
		#region Update
		protected override void OnUpdateView()
		{
			// With a view assigned, ManaPool must also be set, since its accumulated mana is read
			// here.
			if (null != ManaPoolView)
			{
				this.ManaPoolView.SetMana( this.ManaPool.Mana.Accumulated );
			}
		}
		#endregion //Update
		
		#region Public methods
		public void SetVisible( bool visible )
		{
			// Does nothing when no view is assigned.
			if (this.ManaPoolView != null) this.ManaPoolView.gameObject.SetActive(visible);
		}


		/// <summary>
		/// Simulates the match against every card in hand and reports whether a card that is full
		/// afterwards was not yet paid for before the match; card mana is restored afterwards.
		/// </summary>
		public bool WillMatchResultFillAnyCard( MatchResult matchResult )
		{
			var cardsInHand = this.PlayerController.Player.Hand.GetCards();
			// cardsManaState is indexed like cardsInHand and is read again below. manasToRestore
			// and statesToRestore run in parallel and can be longer, because split cards add their
			// other side.
			var cardsManaState = new List<ManaData>();
			var manasToRestore = new List<Mana>();
			var statesToRestore = new List<ManaData>();
			for (int i = 0; i < cardsInHand.Count; i++)
			{
				var manaComponent = cardsInHand[i].GetComponent< Mana >();
				// The snapshot is cloned before the simulation, because the simulation changes
				// Accumulated in place.
				cardsManaState.Add( (ManaData)manaComponent.Accumulated.Clone() );
				manasToRestore.Add( manaComponent );
				statesToRestore.Add( cardsManaState[i] );
				// A split card's other side also takes mana in the simulation.
				if ( cardsInHand[i].IsSplitCard() )
				{
					var otherSide = cardsInHand[i].GetSplitCard().SourceCard.Mana;
					manasToRestore.Add( otherSide );
					statesToRestore.Add( (ManaData)otherSide.Accumulated.Clone() );
				}
			}

			var matches = matchResult.Matches;
			for ( int i = 0; i < matches.Count; i++ )
			{
				ManaColor matchColor = matches[i].Color;
				int manaGain = matches[i].Gems.Count;
				// Each match's gem count is passed from card to card, and each card gets what
				// AddManaToCard leaves over. For example, 4 gems with the first card taking 3
				// leaves 1 for the second.
				for ( int j = 0; j < cardsInHand.Count; j++ )
				{
					manaGain = GameUtility.AddManaToCard( cardsInHand[j], matchColor, manaGain, false );
				}
			}

			bool willFill = false;
			for (int i = 0; i < cardsInHand.Count; i++)
			{
				var card = cardsInHand[i];
				var manaComponent = card.GetComponent< Mana >();
				if ( !manaComponent.IsConvertedCastingCostFull() )
				{
					continue;
				}

				var cost = manaComponent.Cost;
				// The snapshot at the same index i holds this card's mana from before the match.
				var accumulatedManaBeforeMatches = cardsManaState[i];

				// One colour short of its cost before the match is enough to count the card.
				if ( !( accumulatedManaBeforeMatches.Green >= cost.Green &&
					 accumulatedManaBeforeMatches.Red >= cost.Red &&
					 accumulatedManaBeforeMatches.Blue >= cost.Blue &&
					 accumulatedManaBeforeMatches.Black >= cost.Black &&
					 accumulatedManaBeforeMatches.White >= cost.White &&
					 accumulatedManaBeforeMatches.Colorless >= cost.Colorless ) )
				{
					willFill = true;
					break;
				}

			}

			// Values are copied back field by field onto the existing Accumulated objects. This
			// also runs after the early break, so the simulation never leaves mana on the cards.
			for (int i = 0; i < manasToRestore.Count; i++)
			{
				var accumulated = manasToRestore[i].Accumulated;
				var snapshot = statesToRestore[i];
				accumulated.Green = snapshot.Green;
				accumulated.Red = snapshot.Red;
				accumulated.Blue = snapshot.Blue;
				accumulated.Black = snapshot.Black;
				accumulated.White = snapshot.White;
				accumulated.Colorless = snapshot.Colorless;
				accumulated.StoredMana = snapshot.StoredMana;
				accumulated.Awaken = snapshot.Awaken;
			}

			return willFill;
		}

		/// <summary>
		/// Each colour is compared on its own, with no conversion. A cost of 2 Colorless against a
		/// pool of 1 Colorless and 5 Red returns false.
		/// </summary>
		public bool CanAfford( ManaData cost )
		{
			var manaPool = ManaPool.Mana.Accumulated;
			if ( cost.Black > manaPool.Black )
			{
				return false;
			}
			if ( cost.Blue > manaPool.Blue )
			{
				return false;
			}
			if ( cost.Red > manaPool.Red )
			{
				return false;
			}
			if ( cost.Green > manaPool.Green )
			{
				return false;
			}
			if ( cost.White > manaPool.White )
			{
				return false;
			}
			if ( cost.Colorless > manaPool.Colorless )
			{
				return false;
			}
			
			return true;
		}



		public IEnumerator DoAddManaToCardsFromMatchResult( List< Card > cards, MatchResult matchResult )
		{
			var matches = matchResult.Matches;
			var taskGroup = new CoreTaskGroup();
			for ( int i = 0; i < matches.Count; i++ )
			{
				ManaColor matchColor = matches[i].Color;
				if ( matchColor == ManaColor.None )
				{
					// Matches without a colour give no mana.
					continue;
				}
				int manaGain = matches[i].Gems.Count;

				if ( PlayerController.Supercharged )
				{
					// The multiplier scales the gem count before the planeswalker bonus is added.
					// For example, 3 gems become 3 × kSuperchargedMultiplier, plus the bonus.
					manaGain *= Constants.kSuperchargedMultiplier;
				}

				if ( this.PlayerController.Player.Planeswalker != null && this.PlayerController.Player.Planeswalker.MatchBonusPool != null )
				{
					// Only the five named colours have a bonus; Colorless and Void matches get
					// none.
					switch (matchColor)
					{
					case ManaColor.Black:
							manaGain += this.PlayerController.Player.Planeswalker.MatchBonusPool.Black;
							break;
						case ManaColor.Blue: 
							manaGain += this.PlayerController.Player.Planeswalker.MatchBonusPool.Blue;
							break;
						case ManaColor.White: 
							manaGain += this.PlayerController.Player.Planeswalker.MatchBonusPool.White;
							break;
						case ManaColor.Red: 
							manaGain += this.PlayerController.Player.Planeswalker.MatchBonusPool.Red;
							break;
						case ManaColor.Green: 
							manaGain += this.PlayerController.Player.Planeswalker.MatchBonusPool.Green;
							break;
					}
				}

				// Logging happens before the clamp below, so a negative total from a bonus shows
				// in the log as it is.
				CombatLog.Instance.LogManaGain( this.PlayerController.Player, manaGain, matchColor );

				if ( manaGain < 0 )
				{
					manaGain = 0;
				}

				// This is the mana still to hand out for this match; each card that takes mana
				// lowers it.
				int totalManaLeftToAdd = manaGain;
				for ( int j = 0; j < cards.Count; j++ )
				{
					var card = cards[j];

					var manaComponent = card.Mana;
					// Cards without a Mana component are skipped, and Void mana only goes to cards
					// with devoid.
					if ( null == manaComponent || 
						 matchColor == ManaColor.Void && !card.HasDevoid )
					{
						continue;
					}
					AbilityEventData excessTriggerData = new AbilityEventData();
					excessTriggerData.SourceController = PlayerController;
					excessTriggerData.SourceCard = null;
					excessTriggerData.TriggerController = card.Owner;
					excessTriggerData.TriggerCard = card.GetAbilityCard();
					excessTriggerData.ContextCard = null;
					excessTriggerData.ContextController = PlayerController;
					var wouldGainManaTrigger = card.GetActiveReplacementTrigger< WouldGainManaReplacementTrigger >();
					// An active replacement trigger runs its Instead commands in place of gaining
					// mana. The remainder is left unchanged, so the next card can still receive
					// it.
					if ( null != wouldGainManaTrigger && totalManaLeftToAdd > 0 )
					{
						var commands = wouldGainManaTrigger.Instead;
						foreach ( var command in commands )
						{
							if ( ConditionRunner.Check( excessTriggerData, command.Conditions, command.HasOptionalConditions ) )
							{
								// These coroutines are started but not awaited here.
								CoroutineHelper.Instance.StartCoroutine( new ActionRunner( excessTriggerData, command ).DoExecute( this.PlayerController.Selector  ) );
							}
						}
					}
					else if ( card != null )
					{
						// The additional actions run before the mana is added, and only while some
						// mana is left.
						var manaAdditionalActionTrigger = card.GetComponents< AdditionalCreatureBlockActionTrigger >();
						for (int k = 0; k < manaAdditionalActionTrigger.Length; k++)
						{
							var commands = manaAdditionalActionTrigger[k].AdditionalActions;
							foreach ( var command in commands )
							{
								if ( ConditionRunner.Check( excessTriggerData, command.Conditions, command.HasOptionalConditions ) && totalManaLeftToAdd > 0 )
								{
									CoroutineHelper.Instance.StartCoroutine( new ActionRunner( excessTriggerData, command ).DoExecute( this.PlayerController.Selector ) );
								}
							}
						}


						// This is the amount already given to earlier cards: a gain of 5 with 3
						// left gives 2. The animation uses it as its starting offset.
						var manaLeftBeforeAdding = manaGain - totalManaLeftToAdd;
						var manaLeftToAddAfterAdding = GameUtility.AddManaToCard( card, matchColor, totalManaLeftToAdd, false );
						// A remainder above the whole gain skips this card's remaining steps and
						// leaves totalManaLeftToAdd as it was.
						if ( manaLeftToAddAfterAdding > manaGain )
						{
							continue;
						}

						// With 3 left and 1 returned, the card took 2.
						var manaAdded = totalManaLeftToAdd - manaLeftToAddAfterAdding;
						
						var converge = card.GetComponent< Converge >();
						// Converge records only coloured gains that actually landed.
						if ( manaAdded > 0 && null != converge && matchColor != ManaColor.Colorless && matchColor != ManaColor.None && matchColor != ManaColor.Void )
						{
							converge.AddColor( matches[i].Color );
						}
						
						if ( Animated && manaAdded > 0 && matches[i] != null )
						{
							// Player index 0 animates in the -1 direction and any other player in
							// +1.
							var sign = PlayerController.GameController.GetIndexForPlayer( PlayerController.Player ) == 0 ? -1f : 1f;
							taskGroup.AddTask( PlayerController.CardController.MiniCardHandView.DoDistributeMana( manaLeftBeforeAdding, 
							                                                                                      manaAdded, 
							                                                                                      cards[j], 
							                                                                                      matches[i], 
							                                                                                      (int)sign, 
							                                                                                      Vector3.zero,
							                                                                                      GemType.Colorless,
				                                                                                                  manaGain ) );
						}
						if ( totalManaLeftToAdd > 0 && manaAdded > 0 )
						{
							// Fires once for each card that received mana from this match.
							CoroutineHelper.Instance.StartCoroutine( GameController.Instance.DoTriggeredAbilities( excessTriggerData, TriggerType.OnCardGainMana, true ) );
						}
						
						totalManaLeftToAdd = manaLeftToAddAfterAdding;
					}
				}


				// A Void match that no card absorbed still adds a half-second wait to the task
				// group.
				if ( matchColor == ManaColor.Void && manaGain == totalManaLeftToAdd )
				{
					taskGroup.AddTask( DoWaitForVoidDestroy() );
				}

			}
			
			if ( taskGroup.ShouldWait() )
			{
				// All animations queued by every match are awaited together before the single card
				// view refresh.
				yield return StartCoroutine( taskGroup.Wait() );
			}
			
			this.PlayerController.CardController.UpdateView( false );
		}


		public IEnumerator DoWaitForVoidDestroy()
		{
			yield return new WaitForSeconds( 0.5f );
		}

		public IEnumerator DoAddManaToPoolFromMatchResult( MatchResult matchResult )
		{
			// The pool gains mana from the match using the colours of this GameObject's Mana
			// component. The view updates at once, before the animation.
			ManaPool.GainManaFromMatchResult( matchResult, GetComponent< Mana >().Colors );
			UpdateView( false );
			
			if ( Animated  && null != ManaPoolView )
			{
				var task = CoreTask.Wrap( ManaPoolView.DoAnimateManaGain( matchResult ) );
				// The animation is only awaited when Prime reports there is work to wait for.
				if ( task.Prime() )
				{
					yield return StartCoroutine( task );
				}
			}
		}


		/// <summary>
		/// Works like the match version, but with no supercharge or planeswalker bonus. The full
		/// gain is applied once per listed colour, and the animation starts at the source card's
		/// position.
		/// </summary>
		public IEnumerator DoAddManaToCardsFromAbility( List< Card > cards, List< ManaColor > colors, int gain, Card sourceCard, bool distributeToEach,PlaneswalkerAbilityData pSourceAbilityData )
		{
			var taskGroup = new CoreTaskGroup();
			if ( colors == null )
			{
				colors = new List< ManaColor >();
			}
			// An empty list gets Colorless added to the caller's own list, so a null or empty list
			// means one Colorless grant.
			if ( colors.Count == 0 )
			{
				colors.Add( ManaColor.Colorless );
			}
			for ( int i = 0; i < colors.Count; i++ )
			{
				ManaColor color = colors[i];
				if ( color == ManaColor.None )
				{
					continue;
				}
				int manaGain = gain;
				if ( manaGain < 0 )
				{
					manaGain = 0;
				}

				int totalManaLeftToAdd = manaGain;


				for ( int j = 0; j < cards.Count; j++ )
				{
					var card = cards[j];
					var manaComponent = card.GetComponent< Mana >();
					
					if ( null == manaComponent )
					{
						continue;
					}

					AbilityEventData excessTriggerData = new AbilityEventData();
					// With no source card, the current player's controller counts as the source
					// and context.
					excessTriggerData.SourceController = sourceCard == null ? GameController.Instance.GetCurrentPlayerController() : sourceCard.Owner;
					excessTriggerData.SourceCard = sourceCard;
					excessTriggerData.TriggerController = card.Owner;
					excessTriggerData.TriggerCard = card.GetAbilityCard();
					excessTriggerData.ContextCard = sourceCard;
					excessTriggerData.ContextController = sourceCard == null ? GameController.Instance.GetCurrentPlayerController() : sourceCard.Owner;
					excessTriggerData.SourcePlaneswalkerAbilityData = pSourceAbilityData;
					var wouldGainManaTrigger = card.GetActiveReplacementTrigger< WouldGainManaReplacementTrigger >();
					if ( null != wouldGainManaTrigger  && totalManaLeftToAdd > 0 )
					{
						var commands = wouldGainManaTrigger.Instead;
						foreach ( var command in commands )
						{
							if ( ConditionRunner.Check( excessTriggerData, command.Conditions, command.HasOptionalConditions ) )
							{
								// With no source card the current player's selector is used.
								CoroutineHelper.Instance.StartCoroutine( new ActionRunner( excessTriggerData, command ).DoExecute( ( sourceCard == null ? GameController.Instance.GetCurrentPlayerController() : sourceCard.Owner ).Selector ) );
							}
						}
					}
					else if ( card != null )
					{
						var manaAdditionalActionTrigger = card.GetComponents< AdditionalCreatureBlockActionTrigger >();
						for (int k = 0; k < manaAdditionalActionTrigger.Length; k++)
						{
							var commands = manaAdditionalActionTrigger[k].AdditionalActions;
							foreach ( var command in commands )
							{
								if ( ConditionRunner.Check( excessTriggerData, command.Conditions, command.HasOptionalConditions ) && totalManaLeftToAdd > 0 )
								{
									CoroutineHelper.Instance.StartCoroutine( new ActionRunner( excessTriggerData, command ).DoExecute( ( sourceCard == null ? GameController.Instance.GetCurrentPlayerController() : sourceCard.Owner ).Selector ) );
								}
							}
						}



						var manaLeftBeforeAdding = manaGain - totalManaLeftToAdd;
						var manaLeftToAddAfterAdding = GameUtility.AddManaToCard( card, color, totalManaLeftToAdd, false );
						if ( manaLeftToAddAfterAdding > manaGain )
						{
							continue;
						}

						var manaAdded = totalManaLeftToAdd - manaLeftToAddAfterAdding;

						var converge = card.GetComponent< Converge >();
						if ( manaAdded > 0 && null != converge && color != ManaColor.Colorless && color != ManaColor.None && color != ManaColor.Void )
						{
							converge.AddColor( color );
						}
						
						if ( Animated && manaAdded > 0 )
						{
							var sign = PlayerController.GameController.GetIndexForPlayer( PlayerController.Player ) == 0 ? -1f : 1f;
							taskGroup.AddTask( PlayerController.CardController.MiniCardHandView.DoDistributeMana( manaLeftBeforeAdding, 
							                                                                                      manaAdded, 
							                                                                                      cards[j], 
							                                                                                      null, 
							                                                                                      (int)sign, 
							                                                                                      VFXFactory.GetCardPosition( sourceCard ),
							                                                                                      Gem.ManaColorToGemTypesList( color, false )[0],
				                                                                                                  manaGain ) );
						}
						if ( totalManaLeftToAdd > 0 && manaAdded > 0 )
						{
							CoroutineHelper.Instance.StartCoroutine( GameController.Instance.DoTriggeredAbilities( excessTriggerData, TriggerType.OnCardGainMana, true ) );
						}
						// With distributeToEach, every card is offered the full gain. For example,
						// a gain of 2 gives each of three cards up to 2 instead of 2 shared among
						// them.
						if ( !distributeToEach )
						{
							totalManaLeftToAdd = manaLeftToAddAfterAdding;
						}
					}
				}
			}
			if ( taskGroup.ShouldWait() )
			{
				yield return StartCoroutine( taskGroup.Wait() );
			}
			
			this.PlayerController.CardController.UpdateView( false );
		}

		public IEnumerator DoAddManaToPoolFromAbility( List< ManaColor > colors, int gain )
		{
			// The gain happens at once; the coroutine form only lets callers yield on it like the
			// other grants.
			ManaPool.GainManaFromAbility( colors, gain );
			UpdateView( false );

			yield break;
		}

		public IEnumerator DoDistributeManaFromPoolToCards( List< Card > cards )
		{
			// The hand is shown first, so the distribution is visible.
			this.PlayerController.CardController.ZoneView.ShowHand();
			CoreTask task = null;

			// Colours go out in a fixed order: White, Blue, Black, Red, Green, Colorless. Each
			// per-colour pass finishes before the next begins.
			if ( ManaPool.Mana.Accumulated.White > 0 )
			{
				task = CoreTask.Wrap( DoDistributeManaColorToCards( cards, ManaColor.White, ManaPool.Mana.Accumulated.White ) );
				if ( task.Prime() )
				{
					yield return StartCoroutine( task );
				}
			}
			
			if ( ManaPool.Mana.Accumulated.Blue > 0 )
			{
				task = CoreTask.Wrap( DoDistributeManaColorToCards( cards, ManaColor.Blue, ManaPool.Mana.Accumulated.Blue ) );
				if ( task.Prime() )
				{
					yield return StartCoroutine( task );
				}
			}
			
			if ( ManaPool.Mana.Accumulated.Black > 0 )
			{
				task = CoreTask.Wrap( DoDistributeManaColorToCards( cards, ManaColor.Black, ManaPool.Mana.Accumulated.Black ) );
				if ( task.Prime() )
				{
					yield return StartCoroutine( task );
				}
			}
			
			if ( ManaPool.Mana.Accumulated.Red > 0 )
			{
				task = CoreTask.Wrap( DoDistributeManaColorToCards( cards, ManaColor.Red, ManaPool.Mana.Accumulated.Red ) );
				if ( task.Prime() )
				{
					yield return StartCoroutine( task );
				}
			}
			
			if ( ManaPool.Mana.Accumulated.Green > 0 )
			{
				task = CoreTask.Wrap( DoDistributeManaColorToCards( cards, ManaColor.Green, ManaPool.Mana.Accumulated.Green ) );
				if ( task.Prime() )
				{
					yield return StartCoroutine( task );
				}
			}

			if ( ManaPool.Mana.Accumulated.Colorless > 0 )
			{
				task = CoreTask.Wrap( DoDistributeManaColorToCards( cards, ManaColor.Colorless, ManaPool.Mana.Accumulated.Colorless ) );
				if ( task.Prime() )
				{
					yield return StartCoroutine( task );
				}
			}
			
			
			// The pool is emptied at the end, so any mana the cards could not take is lost.
			ManaPool.Clear();
			UpdateView( false );
		}

		public IEnumerator DoConsumeMana( ManaData mana )
		{
			// Nothing is bounds-checked here, so callers pair this with CanAfford; a larger cost
			// would leave negative counts.
			var pool = ManaPool.Mana.Accumulated;

			pool.Black -= mana.Black;
			pool.Blue -= mana.Blue;
			pool.Green -= mana.Green;
			pool.Red -= mana.Red;
			pool.White -= mana.White;
			pool.Colorless -= mana.Colorless;

			UpdateView( false );

			yield break;
		}



		public void RemoveManaFromCards( int amount )
		{
			// The amount is made negative so that AddManaToCard takes Colorless mana away. The
			// loop stops once the returned remainder is no longer negative or the hand runs out.
			amount *= -1;
			var cards = this.PlayerController.Player.Hand.GetCards();
			for ( int i = 0; i < cards.Count && amount < 0; i++)
			{
				var card = cards[i];
				var manaComponent = card.Mana;
				if ( null == manaComponent )
				{
					continue;
				}
				
				amount = GameUtility.AddManaToCard( card, ManaColor.Colorless, amount, false );
			}
		}

		public int GetManaAmount( ManaColor color )
		{
			return Mana.GetManaAmount( ManaPool.Mana.Accumulated, color );
		}

		public int GetTotalMana()
		{
			// This adds up the converted mana already on the cards in hand, not the pool. Every
			// card in hand needs a Mana component here.
			var cards = this.PlayerController.Player.Hand.GetCards();
			int totalMana = 0;
			for ( int i = 0; i < cards.Count; i++)
			{
				totalMana += ManaUtilities.GetCMC( cards[i].Mana.Accumulated );
			}
			return totalMana;
		}
		#endregion //Public methods
		
		#region Private methods
		private IEnumerator DoDistributeManaColorToCards( List< Card > cards, ManaColor colorToDistribute, int gain )
		{
			// The loop stops at the end of the list or once the pool's Mana reports empty. gain
			// carries each card's leftover on to the next card, and the card view refreshes after
			// every card.
			for ( int i = 0; i < cards.Count && !ManaPool.Mana.IsEmpty(); i++ )
			{
				var mana = cards[i].GetComponent< Mana >();
				if ( null == mana )
				{
					continue;
				}

				var manaLeftToAddAfterAdding = GameUtility.AddManaToCard( cards[i], colorToDistribute, gain, false );
				gain = manaLeftToAddAfterAdding;
				this.PlayerController.CardController.UpdateView( false );
			}
			yield break;
		}
		#endregion //Private methods
		
		#region DEBUG ONLY
		#endregion //DEBUG ONLY
	}
}
