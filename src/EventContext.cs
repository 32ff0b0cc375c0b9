/*
 * Drives the events screen. Awake hides the content and disables the component. Once enabled,
 * Start links the list, encounter, reward animation, showcase and transition controllers to each
 * other. It then loads the event list and opens either the list or one selected event before
 * revealing the content. SelectedEvent and AllGameEventList must be set before the component is
 * enabled.
 */
using UnityEngine;
using Lorrorio.Unity.PresentationManager;
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using PRIDEREN.Data;
using PRIDEREN.Events;

public class EventContext : PresentationStateContext
{
	[SerializeField, PresentationStateContextField(0)] private GameObject _root;
	[SerializeField] private GameObject _contentRoot;
	
	[SerializeField] private Canvas MainCanvas;
	[SerializeField] private EventListController _eventListController;
	[SerializeField] private EventRewardAnimationController _eventRewardAnimationController;
	[SerializeField] private EventEncounterController _eventEncounterController;
	[SerializeField] private MainMenuEventDispatcher _mainMenuEventDispatcher;
	[SerializeField] private EventTransitionController _transitionController;
	[SerializeField] private EventRewardShowcaseController _eventRewardShowcaseController;
	
	public string SelectedEvent { get; set; }
	public List<GameEvent> AllGameEventList { get; set; }

	public EventListController EventListController
	{
		get { return _eventListController; }
	}

	public EventRewardAnimationController EventRewardAnimationController
	{
		get { return _eventRewardAnimationController; }
	}
	
	public GameObject Root 				{ get { return _root; } }
	
	public bool ForceOpenTier { get; set; }
	
	public override void Awake()
	{
		base.Awake();
		_contentRoot.SetActive(false);
		// Unity does not run Start on a disabled component, so the wiring and loading below wait
		// until something sets enabled to true.
		enabled = false;
	}
	
	IEnumerator Start()
	{
		_eventEncounterController.HideAll();
		_eventListController.EventRewardController     = _eventRewardAnimationController;
		_eventListController.EventEncounterController  = _eventEncounterController;
		_eventEncounterController.EventListController  = _eventListController;
		_eventEncounterController.MainMenuEventDispatcher = _mainMenuEventDispatcher;
		_eventEncounterController.TransitionController = _transitionController;
		_eventEncounterController.EventRewardAnimationController = _eventRewardAnimationController;
		_eventListController.EventRewardShowcaseController = _eventRewardShowcaseController;
		_eventEncounterController.EventRewardShowcaseController = _eventRewardShowcaseController;

		// Waits for the whole list load before choosing what to show, so the encounter view can
		// find its entries.
		yield return StartCoroutine(EventListController.LoadEventList(AllGameEventList));
		// With no selected id the list is shown. Otherwise the list is hidden and the matching
		// event from the user profile is shown.
		if(string.IsNullOrEmpty(SelectedEvent))
		{
			EventListController.Show(true);
		}
		else
		{
			EventListController.Show(false);
			GameEvent ge = ApplicationContextProxy.UserProfile.AllEvents.Find(e => e.Id == SelectedEvent);
			// An unknown id leaves both list and encounter hidden, and ForceOpenTier keeps its
			// value.
			if (ge != null)
			{
				_eventEncounterController.ShowEvent(ge, true);
				// The tier opens only for PVP events and only once, because the flag is cleared
				// right after.
				if (ge.EventType == GameEventType.PVP && ForceOpenTier)
				{
					_eventListController.OpenTier(ge);
				}
				ForceOpenTier = false;
				Debug.Log("Todo: PVE_PVP");
			}
		}
		// Revealed last so the content appears only after it has been populated.
		_contentRoot.SetActive(true);
	}


	public void OnFocusChanged(bool focused)
	{
		// Toggles only the canvas; the GameObjects stay active.
		MainCanvas.enabled = focused;
	}
}
