/*
 * AI turn loop built on StateKitLite. The base class runs the methods named after each AIState,
 * with the _Enter and _Tick suffixes. Each turn goes Reorder, then UseAbility, then
 * UseVanguardAbility, then Swap, and back to Reorder. Every Enter step starts one of the
 * AIInputController's resolvers. Every Tick waits until the board is unlocked and more than 0.1 s
 * have passed in the state before it moves on. Initialize must run first, so that the input
 * controller exists and the starting state is set.
 */
using Lorrorio.Core;
using PRIDEREN.Utilities;
using Prime31.StateKitLite;
using UnityEngine;
namespace PRIDEREN.Controller
{
	public class AIStateMachine : StateKitLite<AIState>
	{
		private AIInputController	m_pAIInputController		= null;
		private	bool				m_bTriggeredVanguardAbility = false;
		
		/// <summary>
		/// The minimum time, in seconds, spent in a state. Each transition needs strictly more than
		/// this.
		/// </summary>
		private float m_fMinimumElapsedTime						= 0.1f;	
		public void Initialize()
		{
            if(m_pAIInputController == null)
            {
                // Reuses an AIInputController already on the GameObject, and adds one only if none
                // is found.
                m_pAIInputController = GetComponent<AIInputController>();
                if (m_pAIInputController == null)
                {
                    m_pAIInputController = gameObject.AddComponent<AIInputController>();
                }
            }
			
			initialState = AIState.Reorder;
		}
		
		private void Reorder_Enter()
		{
			m_pAIInputController.CardSwapResolver.Execute();
			// The player's card view is refreshed right after the card swap resolver runs, so the
			// new order is shown.
			m_pAIInputController.PlayerController.CardController.UpdateView(false);
		}
		
		private void Reorder_Tick()
		{
			if (CanChangeToOtherState())
			{
				currentState = AIState.UseAbility;
			}
		}
		
		private void UseAbility_Enter()
		{
			m_pAIInputController.PlaneswalkerAbilityResolver.Execute();
		}
		
		private void UseAbility_Tick()
		{
			if (CanChangeToOtherState())
			{
				currentState = AIState.UseVanguardAbility;
			}
		}
		
		private void UseVanguardAbility_Enter()
		{
			m_bTriggeredVanguardAbility = false;
			
			bool usableVanguardAbilities = false;
			
			Model.CardStack supports = m_pAIInputController.PlayerController.BattlefieldController.Battlefield.Supports;
			var supportCards = new System.Collections.Generic.List<Model.Card> (supports.GetCards());
			// The state looks for at least one support card that is not disabled and still has
			// ability charges. Without one, no roll is made and the loop continues to Swap.
			foreach (var support in supportCards) {
				if (!support.IsDisabled && support.HasAbilityCharges()) {
					usableVanguardAbilities = true;
					break;
				}
			}
			
			if (usableVanguardAbilities)
			{
                // The chance to use a vanguard ability comes from configuration and defaults to 0.
                // For example, with 0.3, a roll of 0.25 fires the ability and a roll of 0.4 does
                // not.
                var fProbability = GameUtility.GetConfigurationValueFloat("use_vanguard_ability_probability", 0f);
				var fRandomValue = UnityEngine.Random.Range(0.0f, 1.0f);
				if (fRandomValue <= fProbability)
				{
					m_pAIInputController.VanguardAbilityResolver.Execute();
					m_bTriggeredVanguardAbility = true;
				}
			}
		}
		private void UseVanguardAbility_Tick()
		{
			if (CanChangeToOtherState())
			{
				if (m_bTriggeredVanguardAbility)
				{
					// After an ability fires, the machine goes through RetryUseVanguardAbility and
					// then back here. That makes this Enter run again, so another usable support
					// gets a fresh roll before the AI swaps.
					currentState = AIState.RetryUseVanguardAbility;
				}
				else
				{
					currentState = AIState.Swap;
				}
			}
		}
		
		private void Swap_Enter()
		{
			m_pAIInputController.GemSwapResolver.Execute();
		}

		private void Swap_Tick()
		{
			if (CanChangeToOtherState())
			{
				currentState = AIState.Reorder;
			}
		}
		
		/// <summary>
		/// RetryUseVanguardAbility has no Enter step; it only waits for the usual transition
		/// condition.
		/// </summary>
		private void RetryUseVanguardAbility_Tick()
		{
			if (CanChangeToOtherState())
			{
				currentState = AIState.UseVanguardAbility;
			}
		}
		
		private bool CanChangeToOtherState()
		{
			return !m_pAIInputController.BoardController.Locked && elapsedTimeInState > m_fMinimumElapsedTime;
		}
	       
	}
}
