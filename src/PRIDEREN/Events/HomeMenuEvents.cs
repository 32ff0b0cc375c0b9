/*
 * Declares UnityEvent subclasses that carry a Deck, Encounter, Plane, series type, Planeswalker, a
 * pair of strings, or nothing. It also declares a story-mode dispatcher over DeckEvents, the same
 * enum the deck-building dispatcher uses. The dispatcher holds one instance per event and hands it
 * out through a getter-only property, so every caller subscribes to the same object.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Model;
using UnityEngine.Events;

namespace PRIDEREN.Events
{
	/// <summary>
	/// Also the argument type of PreFightEventDispatcher's deck-selection event.
	/// </summary>
	public class SelectDeckEvent : UnityEvent<Deck> {}
	public class SelectEncounterEvent : UnityEvent<Encounter> { }                   // Story mode
	public class ExitEncounterEvent : UnityEvent { }                                // Story mode
	/// <summary>
	/// The two purchase events each pass two strings to listeners.
	/// </summary>
	public class PurchaseBundleEvent : UnityEvent<string, string> { }
	public class PurchaseItemEvent : UnityEvent<string, string> { }
	public class SelectPlaneEvent : UnityEvent<Plane> { }                           // Story mode
	public class ExitPlaneEvent : UnityEvent { }                                    // Story mode
	public class SelectSeriesEvent : UnityEvent<PRIDEREN.Data.SeriesType> { }          // Story mode
	/// <summary>
	/// This one type backs the planeswalker-selection property of the deck-building, pre-fight and
	/// story-mode dispatchers.
	/// </summary>
	public class SelectPlaneswalkerEvent : UnityEvent<Planeswalker> {}
	public class SelectStoryNodeEvent : UnityEvent { }                              // Story mode

	/// <summary>
	/// One dispatcher satisfies four interfaces at once, so listeners reached through any of them
	/// share the same event instances.
	/// </summary>
	public class StoryModeEventDispatcher : EventDispatcher<DeckEvents>, IStoryModeEventDispatcher, IPlaneEventDispatcher, IPlaneswalkerEventDispatcher, IEncounterEventDispatcher
	{
		/// <summary>
		/// A plain UnityEvent with no argument, unlike the selection events below.
		/// </summary>
		private UnityEvent _onShowPlaneswalkerEvent = new UnityEvent();
		private SelectPlaneswalkerEvent _onSelectPlaneswalkerEvent = new SelectPlaneswalkerEvent();
		private SelectPlaneEvent _onSelectPlaneEvent = new SelectPlaneEvent();
		private ExitPlaneEvent _onExitPlaneEvent = new ExitPlaneEvent();
		private SelectStoryNodeEvent _onSelectStoryNodeEvent = new SelectStoryNodeEvent();
		private SelectEncounterEvent _onSelectEncounterEvent = new SelectEncounterEvent();
		private ExitEncounterEvent _onExitEncounterEvent = new ExitEncounterEvent();
		private SelectSeriesEvent _onSelectSeriesEvent = new SelectSeriesEvent();

		public UnityEvent OnShowPlaneswalkerEvent                                       // Story mode
		{
			get { return _onShowPlaneswalkerEvent; }
		}
		public SelectPlaneswalkerEvent OnSelectPlaneswalkerEvent                        
		{
			get { return _onSelectPlaneswalkerEvent; }
		}
		public SelectPlaneEvent OnSelectPlaneEvent                                      // Story mode
		{
			get { return _onSelectPlaneEvent; }
		}
		public ExitPlaneEvent OnExitPlaneEvent                                          // Story mode
		{
			get { return _onExitPlaneEvent; }
		}
		public SelectStoryNodeEvent OnSelectStoryNodeEvent                              // Story mode
		{
			get { return _onSelectStoryNodeEvent; }
		}
		public SelectEncounterEvent OnSelectEncounterEvent                              // Story mode
		{
			get { return _onSelectEncounterEvent; }
		}
		public ExitEncounterEvent OnExitEncounterEvent                                  // Story mode
		{
			get { return _onExitEncounterEvent; }
		}
		public SelectSeriesEvent OnSelectSeriesEvent                                    // Story mode
		{
			get { return _onSelectSeriesEvent; }
		}
	}	
}
