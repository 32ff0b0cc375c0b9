using PRIDEREN.Controller;
using PRIDEREN.Data;
using UnityEngine;

namespace PRIDEREN.Model
{
	/// <summary>
	/// Class represents an Ability attached to a Card that changes the state of the
	/// Game.  When Game.ExecuteAbility is called, the AbilityExecution class will handle
	/// encapsulating everything in a CardChain and TimeEvent.
	/// 
	/// Ability holds data about the Trigger for an Ability, naming currently unsupported
	/// Triggers and Action bits that point to possible game actions being executed by
	/// AbilityExecution.
	/// </summary>
	public class Ability : DataModelBase<AbilityData>
	{
		/// <summary>
		/// Set in Awake from a Card on the same GameObject. It is null before Awake or when there
		/// is no such component.
		/// </summary>
		private Card _card;
		public Card Card
		{
			get { return _card; }
		}

		/// <summary>
		/// When an ability is executed on the server, sometimes we don't actually want to execute it
		/// for the real "owner" (just give the ability to push its updated data to the end game event).
		/// When this field is set, we execute for this alternative controller.
		/// </summary>
		private PlayerController _controller;
		/// <summary>
		/// The controller is resolved in this order: the assigned override, then the card's
		/// controller, then null. Assigning null falls back to the card.
		/// </summary>
		public PlayerController Controller
		{
			get
			{
				// But sometimes we want to override which player is the owner (for looped abilities with time donation).
				return _controller != null ? _controller : _card != null ? _card.Controller : null;
			}
			set { _controller = value; }
		}

		public int? MaxRepeatedExecutions { get; set; }

		/// <summary>
		/// Runs this ability on its own through an AbilityRunner, as RepeatAbilityUntilFailAction
		/// runs one; without event data it fires from its own card and controller.
		/// </summary>
		public System.Collections.IEnumerator DoExecute(PRIDEREN.Selectors.SelectorBase selector, PRIDEREN.Abilities.AbilityEventData abilityEventData)
		{
			if (abilityEventData == null)
			{
				abilityEventData = new PRIDEREN.Abilities.AbilityEventData();
				abilityEventData.SourceController = Controller;
				abilityEventData.SourceCard = Card;
				abilityEventData.TriggerController = Controller;
				abilityEventData.TriggerCard = Card;
			}
			PRIDEREN.Abilities.AbilityRunner runner = new PRIDEREN.Abilities.AbilityRunner(abilityEventData, null, Data.TriggerTiming, Data.SourceType);
			return runner.DoExecute(GameController.Instance.LoopPreventionSystem, selector, new System.Collections.Generic.List<Ability>() { this }, LocationType.None);
		}

		private void Awake()
		{
			_card = GetComponent<Card>();
		}
	}
}
