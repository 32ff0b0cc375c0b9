/*
 * Main-menu dispatcher over MainMenuEvents that adds a bool rating-resolution event, a
 * parameterless feedback-resolution event, and two settable parameter slots.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Data;
using UnityEngine.Events;


namespace PRIDEREN.Events
{
	public class BooleanEvent : UnityEvent<bool> {}

	public class MainMenuEventDispatcher : EventDispatcher<MainMenuEvents>
	{
		private BooleanEvent _onRatingResolution = new BooleanEvent();
		private UnityEvent _onFeedbackResolution = new UnityEvent();

		/// <summary>
		/// Plain settable slots; nothing in this class reads or clears them.
		/// </summary>
		public Entity ParameterEntity { get; set; }
		public object Parameter { get; set; }

		public BooleanEvent OnRatingResolution
		{
			get { return _onRatingResolution; }
		}

		public UnityEvent OnFeedbackResolution
		{
			get { return _onFeedbackResolution; }
		}
	}
}
