//***************************************************************************
using PRIDEREN.AI;
using UnityEngine;

namespace PRIDEREN.Controller
{
	/// <summary>
	/// AI controller.
	/// </summary>
	public class AIInputController : InputControllerBase
	{
		#region GAME OBJECTS
		AIStateMachine m_pAIStateMachine;
		#endregion

		#region PROPERTIES

		/// <summary>
		/// The gem swap resolver.
		/// </summary>
		/// <value>The gem swap resolver.</value>
		public IGemSwapResolver GemSwapResolver { get; set; }

		/// <summary>
		/// The card swap resolver.
		/// </summary>
		/// <value>The card swap resolver.</value>
		public ICardSwapResolver CardSwapResolver { get; set; }

		/// <summary>
		/// Gets or sets the planeswalker ability resolver.
		/// </summary>
		/// <value>The planeswalker ability resolver.</value>
		public IPlaneswalkerAbilityResolver PlaneswalkerAbilityResolver { get; set; }

		/// <summary>
		/// Gets or sets the vanguard ability resolver.
		/// </summary>
		/// <value>The vanguard ability resolver.</value>
		public IVanguardAbilityResolver VanguardAbilityResolver { get; set; }
		#endregion

		#region MONOBEHAVIOURS

		/// <summary>
		/// Start this instance.
		/// </summary>
		protected void Start()
		{
			// Turns the state machine on before initializing it, whether or not Enable ran first.
			GetStateMachine().enabled = true;
			GetStateMachine().Initialize();
		}
		#endregion

		#region PUBLIC METHODS

		/// <summary>
		/// Enable the AIController.
		/// </summary>
		public override void Enable()
		{
			base.Enable();

			// Changes the state machine only after base.Enable, and only when its flag is off, so
			// a repeated Enable leaves it as it is.
			if (!GetStateMachine().enabled)
			{
				GetStateMachine().enabled = true;
			}
		}

		/// <summary>
		/// Disable the AIController.
		/// </summary>
		public override void Disable()
		{
			base.Disable();

			// After base.Disable, switches the state machine off so the AI stops deciding until
			// Enable runs again.
			if (GetStateMachine().enabled)
			{
				GetStateMachine().enabled = false;
			}
		}
		#endregion

		#region HELPER METHODS

		/// <summary>
		/// Gets the state machine.
		/// </summary>
		/// <returns>The state machine.</returns>
		private AIStateMachine GetStateMachine()
		{
			// Looks up the state machine lazily, since Enable or Disable may run before Start; an
			// AIStateMachine already on this GameObject is reused and one is added only when none
			// exists, so there is never a second copy.
			if (m_pAIStateMachine == null)
			{
				m_pAIStateMachine = gameObject.GetComponent<AIStateMachine>();
				if (m_pAIStateMachine == null)
				{
					m_pAIStateMachine = gameObject.AddComponent<AIStateMachine>();
				}
			}
			return m_pAIStateMachine;
		}
		#endregion

		/// <summary>
		/// Should playing update.
		/// </summary>
		protected override void Update ()
		{
			// Intentionally empty: the AI is driven by its state machine,
			// so the base per-frame update is not run here.
		}
	}
}
//***************************************************************************
