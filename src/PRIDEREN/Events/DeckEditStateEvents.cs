/*
 * Dispatcher over DeckEditEvents exposing cancel, closed and refresh UnityEvents. They are public
 * readonly fields, created once per dispatcher; the cancel event carries a bool.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Model;
using UnityEngine.Events;

namespace PRIDEREN.Events
{
    public class CardToggleEvent : UnityEvent<bool, CollectionCard> {}
	public class DeckEditCancelEvent : UnityEvent<bool> {}
	public class DeckEditClosed : UnityEvent {}

	public class DeckEditEventDispatcher : EventDispatcher<DeckEditState.DeckEditEvents>
	{
		public readonly DeckEditCancelEvent DeckEditCancelEvent = new DeckEditCancelEvent ();
		public readonly DeckEditClosed DeckEditClosed = new DeckEditClosed();
		public readonly UnityEvent RefreshDeckEdit = new UnityEvent();
	}

}
