/*
 * Builds the story mode screen. Awake hides the content. Start runs as a coroutine: it wires the
 * plane selection view to the story event dispatcher and creates the encounter, plane selection
 * and story mode controllers under the root. It passes on the plane to focus, then reveals the
 * content after a short delay and shows the series. SetPlaneToFocus must be called before Start,
 * which reads the value only once. OnFocusChanged turns the main canvas object and component on
 * and off together.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using Lorrorio.Unity.PresentationManager;

using PRIDEREN.Controller;
using PRIDEREN.Events;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.View;

public class StoryModeContext : PresentationStateContext {
	[SerializeField, PresentationStateContextField(0)]
	private StoryModeContext _self;
	[SerializeField, PresentationStateContextField(1)]
	private GameObject _root;
	
	[SerializeField]
	private UGUITabView _tabView;
	
	[SerializeField]
	private UGUIPlaneMapView _mapView;
	
	[SerializeField]
	private ProgressionEventDispatcher _progressionEventDispatcher;
	[SerializeField]
	private MainMenuEventDispatcher _mainMenuEventDispatcher;
	[SerializeField]
	private UserProfileEventDispatcher _userProfileEventDispatcher;	
	[SerializeField]
	private StoryModeEventDispatcher _eventDispatcher;
	
	[SerializeField]
	private GameObject _bottomMenuAnchor;
	
    [SerializeField]
    private UGUIPlaneSelectionView _planeSelectionView;

    [SerializeField]
    private UGUIEncounterInfoView _infoViewPrefab;

    [SerializeField]
    private Button _exitButton;
	
	[SerializeField]
	private EventStatsView _quickBattleStatsView;

    [SerializeField]
    private GameObject _contentRoot;
	
	
	[SerializeField]
	private StoryModeTutorial _storyModeTutorial;

	[SerializeField]
	private Canvas _mainCanvas;

	/// <summary>
	/// Null unless SetPlaneToFocus ran before Start; it is handed to the plane controller as it is.
	/// </summary>
	private string m_sPlaneToFocus;
	
	
	public GameObject Root {
		get { return this._root; }
	}
	
	public int StartingTab { get; set; }
	
	public UGUIEncounterInfoView InfoViewPrefab {
		get { return this._infoViewPrefab; }
	}
	
	public UGUITabView TabView {
		get { return this._tabView; }
	}

    public override void Awake() {
        // Hidden before the base Awake runs, so nothing shows until Start has built the
        // controllers and the delay has passed.
        _contentRoot.SetActive(false);
        base.Awake();
    }

    /// <summary>
    /// Declared as IEnumerator, so Unity runs Start as a coroutine and can wait partway through.
    /// </summary>
    private IEnumerator Start() {
        _planeSelectionView.EventDispatcher = _eventDispatcher;

        // All three controllers share the same story mode dispatcher. The plane selection
        // controller is kept because the later steps call it.
        CreateEncounterController(_eventDispatcher);
        PlaneSelectionController planeController = CreatePlaneSelectionController(_eventDispatcher);
        CreateStoryModeController(_eventDispatcher);
		
        planeController.SetPlaneToFocus(m_sPlaneToFocus);

        // WaitForSeconds uses scaled time, so a time scale of 0 would hold the content hidden.
        yield return new WaitForSeconds(0.25f);

        this._contentRoot.SetActive(true);

        // The series are shown only after the content root is active.
        planeController.ShowSeries(true);
    }
	
	private StoryModeController CreateStoryModeController(IStoryModeEventDispatcher dispatcher) {
		var instance = new GameObject("StoryModeController");
		// Each controller GameObject is parented under the root, so it is destroyed together with
		// the root.
		instance.transform.parent = this._root.transform;
		
		var controller = instance.AddComponent<StoryModeController>();
		
		controller.EventDispatcher = dispatcher;
		// Each controller resolves the account service on its own from the application's service
		// locator.
		controller.AccountService = ApplicationContextProxy.ServiceLocator.Get<IAccountService>();
		controller.BottomMenuAnchor = this._bottomMenuAnchor;
		controller.TabView = this._tabView;
		return controller;
	}
	
    private PlaneSelectionController CreatePlaneSelectionController(IStoryModeEventDispatcher dispatcher) {
        var instance = new GameObject("PlaneSelectionController");
        instance.transform.parent = this._root.transform;

        var controller = instance.AddComponent<PlaneSelectionController>();
        controller.PlaneSelectionView = this._planeSelectionView;
        controller.EventDispatcher = dispatcher;
        controller.AccountService = ApplicationContextProxy.ServiceLocator.Get<IAccountService>();
		// The exit button and the tutorial are passed only to the plane selection controller.
		controller.ExitPlaneButton = this._exitButton;

		controller.StoryModeTutorial = this._storyModeTutorial;
		return controller;
    }

    private EncounterController CreateEncounterController(IStoryModeEventDispatcher dispatcher) {
        var instance = new GameObject("EncounterController");
        instance.transform.parent = this._root.transform;

        var controller = instance.AddComponent<EncounterController>();
        controller.EventDispatcher = dispatcher;
        controller.MainMenuEventDispatcher = _mainMenuEventDispatcher;
		controller.ProgressionEventDispatcher = _progressionEventDispatcher;
		// The encounter controller is the only one given the main menu and progression dispatchers
		// and the map view.
		controller.MapView = _mapView;
		return controller;
    }

    public void OnFocusChanged(bool focused) {
        // The GameObject is deactivated as well as the Canvas component. This differs from
        // contexts that only disable rendering.
        _mainCanvas.gameObject.SetActive(focused);
        _mainCanvas.enabled = focused;
    }

	public void SetPlaneToFocus(string sPlaneToFocus) {
		m_sPlaneToFocus = sPlaneToFocus;
	}
	
	/// <summary>
	/// Only the base cleanup runs. The controllers go away with the root they are parented to.
	/// </summary>
	public override void OnDestroy() {
		base.OnDestroy();
		
	}
}
