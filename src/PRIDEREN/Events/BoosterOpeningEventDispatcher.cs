/*
 * Dispatcher over BoosterOpeningEvents that also offers two parameterless UnityEvents, for closing
 * and for going to the planeswalker. The constructor creates both. The nested
 * GoToPlaneswalkerEvent is separate from the namespace-level type of that name.
 */
using Lorrorio.Unity.PresentationManager;
using UnityEngine.Events;

namespace PRIDEREN.Events
{
    public class BoosterOpeningEventDispatcher : EventDispatcher<BoosterOpeningState.BoosterOpeningEvents>
	{
		public CloseEvent OnClose { get; private set;}
		public GoToPlaneswalkerEvent OnGoToPlaneswalker { get; private set; }

		public BoosterOpeningEventDispatcher ()
		{
			this.OnClose = new CloseEvent();
			this.OnGoToPlaneswalker = new GoToPlaneswalkerEvent();
		}

		public class CloseEvent : UnityEvent {}
		public class GoToPlaneswalkerEvent : UnityEvent {}
	}
}
