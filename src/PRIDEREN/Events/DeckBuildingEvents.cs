/*
 * Declares UnityEvent subclasses for deck building, which carry nothing or a bool, an int or a
 * CollectionCard. It also declares a dispatcher over DeckEvents that holds one readonly instance
 * of each, plus plain UnityEvents for favorite decks. Each property returns the same instance for
 * the dispatcher's whole lifetime, so listeners added through it stay attached.
 * SelectPlaneswalkerEvent is declared alongside the story-mode events.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Model;
using UnityEngine.Events;

namespace PRIDEREN.Events
{
	public class PlaneswalkerSelected : UnityEvent {}
	public class DeckSelected : UnityEvent {}
	public class DeckUpdatedEvent : UnityEvent {}
	public class ShowDeckEvent : UnityEvent<bool> {}
	public class ChangeTabEvent : UnityEvent<int> {}
	public class RefreshTabEvent : UnityEvent {}
	public class HideTabsEvent : UnityEvent<bool> {}
	public class TransformPlaneswalkerEvent : UnityEvent {}
	public class CardEvent : UnityEvent<CollectionCard> {}

	public class DeckBuildingEventDispatcher : EventDispatcher<DeckEvents>, IPlaneswalkerEventDispatcher
	{
		private readonly PlaneswalkerSelected _onPlaneswalkerSelected = new PlaneswalkerSelected();
		private readonly DeckSelected _onDeckSelected = new DeckSelected();
		/// <summary>
		/// The four favorite-deck events are plain UnityEvents with no argument. The add/remove and
		/// adding/removing pairs are separate instances, so a listener on one does not hear the
		/// others.
		/// </summary>
		private readonly UnityEvent m_pOnAddFavoriteDeck = new UnityEvent();
		private readonly UnityEvent m_pOnRemoveFavoriteDeck = new UnityEvent();
		private readonly UnityEvent m_pOnAddingFavoriteDeck = new UnityEvent();
		private readonly UnityEvent m_pRemovingFavoriteDeck = new UnityEvent();
		private readonly DeckUpdatedEvent _onDeckUpdated = new DeckUpdatedEvent ();
		private readonly ShowDeckEvent _onShowDeck = new ShowDeckEvent ();
		private readonly SelectPlaneswalkerEvent _onSelectPlaneswalkerEvent = new SelectPlaneswalkerEvent();
		private readonly ChangeTabEvent _onChangeTabEvent = new ChangeTabEvent ();
		private readonly RefreshTabEvent _onRefreshTabEvent = new RefreshTabEvent ();
		private readonly HideTabsEvent _onHideTabsEvent = new HideTabsEvent ();
		private readonly TransformPlaneswalkerEvent _onTransformPlaneswalkerEvent = new TransformPlaneswalkerEvent ();
        private readonly CardEvent _onShowDetailEvent = new CardEvent();

        public PlaneswalkerSelected OnPlaneswalkerSelected { get { return _onPlaneswalkerSelected; } }
		public DeckSelected OnDeckSelected { get { return _onDeckSelected; } }
		public UnityEvent OnAddFavoriteDeck { get { return m_pOnAddFavoriteDeck; } }
		public UnityEvent OnRemoveFavoriteDeck { get { return m_pOnRemoveFavoriteDeck; } }
		public UnityEvent OnAddingFavoriteDeck { get { return m_pOnAddingFavoriteDeck; } }
		/// <summary>
		/// Backed by m_pRemovingFavoriteDeck.
		/// </summary>
		public UnityEvent OnRemovingFavoriteDeck { get { return m_pRemovingFavoriteDeck; } }
		public DeckUpdatedEvent OnDeckUpdated { get { return _onDeckUpdated; } }
		public ShowDeckEvent OnShowDeckEvent { get { return _onShowDeck; } }
		public SelectPlaneswalkerEvent OnSelectPlaneswalkerEvent { get { return _onSelectPlaneswalkerEvent; } }
		public ChangeTabEvent OnChangeTabEvent { get { return _onChangeTabEvent; } }
		public RefreshTabEvent OnRefreshTabEvent { get { return _onRefreshTabEvent; } }
		public HideTabsEvent OnHideTabsEvent { get { return _onHideTabsEvent; } }
		public TransformPlaneswalkerEvent OnTransformPlaneswalkerEvent { get { return _onTransformPlaneswalkerEvent; } }
        public CardEvent OnShowDetailEvent { get { return _onShowDetailEvent; } }
    }	
}
