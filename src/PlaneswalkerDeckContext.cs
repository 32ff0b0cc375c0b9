/*
 * Builds the controllers for the planeswalker and deck screens at runtime. Start creates two
 * GameObjects under _root and adds a PlaneswalkerSelectionController and a
 * PlaneswalkerDeckController to them. It hands each the inspector-assigned dispatchers, views,
 * filter controller and tutorial, calls Setup on the selection controller, and finally marks the
 * deck controller Initialized. Awake publishes this context through the static Instance, OnDestroy
 * clears it and destroys the selection controller, and OnFocusChanged toggles the main canvas and
 * refreshes the detail view.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Controller;
using PRIDEREN.Effects;
using PRIDEREN.Events;
using PRIDEREN.View;

using UnityEngine;

public class PlaneswalkerDeckContext : PresentationStateContext
{
    [SerializeField, PresentationStateContextField(0)] private GameObject _root;
    
    /// <summary>
    /// The context registers a reference to itself as field 1.
    /// </summary>
    [SerializeField, PresentationStateContextField(1)] private PlaneswalkerDeckContext _self;
    
    [SerializeField] private MainMenuEventDispatcher _mainMenuEventDispatcher;
    [SerializeField] private GenericStateEventDispatcher _genericStateEventDispatcher;
    
    [SerializeField] private DeckBuildingEventDispatcher _eventDispatcher;
    
    [SerializeField] private DeckEditEventDispatcher _deckEditEventDispatcher;
    [SerializeField] private UserProfileEventDispatcher _userProfileEventDispatcher;

    [SerializeField] private Canvas _mainCanvas;
    
    [SerializeField] private UGUIPlaneswalkerSelectionView _planeswalkerSelectionView;
    
    [SerializeField] private UGUIDeckBuildingView _deckBuildingView;
    [SerializeField] private PlaneswalkerDetailView _planeswalkerDetailView;
    
    [SerializeField] private ProgressionEventDispatcher _progressionEventDispatcher;

    [SerializeField] private DeckListView _deckListView;
    [SerializeField] public DeckAndPlaneswalkerListView _planeswalkerListView;
    
    [SerializeField] private UGUIDeckListView _uguiDeckListView;

    [SerializeField] private PwDeckFilterController _pwDeckFilterController;

    [SerializeField]
    private PlaneswalkerDeckTutorial _tutorial;

    private PlaneswalkerSelectionController _planeswalkerSelectionController;

    private PlaneswalkerDeckController _planeswalkerDeckController;
    
    private DeckBuildingFilterController _filterController;

    public GameObject Root
    {
        get { return _root; }
    }
    
    public PlaneswalkerDeckController PlaneswalkerDeckController
    {
        get { return _planeswalkerDeckController; }
    }

    void Start()
    {
        // The deck building view gets the same dispatcher the two controllers receive below, so
        // all three share one DeckBuildingEventDispatcher.
        _deckBuildingView.EventDispatcher = _eventDispatcher;

        // Initialize the Planeswalker Selection Controller
        var selectionControllerGameObject = new GameObject("PlaneswalkerController");
        _planeswalkerSelectionController = selectionControllerGameObject.AddComponent<PlaneswalkerSelectionController>();
        _planeswalkerSelectionController.PlaneswalkerSelectionView = _planeswalkerSelectionView;
        _planeswalkerSelectionController.EventDispatcher = _eventDispatcher;
        _planeswalkerSelectionController.UserProfileEventDisptacher = _userProfileEventDispatcher;

        _planeswalkerSelectionController.FilterController = _pwDeckFilterController;
        
        // Setup is called only after the selection controller's views, dispatchers and filter
        // controller are assigned.
        _planeswalkerSelectionController.Setup();

        // Parenting under _root places the new controller object in that hierarchy, so it is
        // destroyed if _root is.
        selectionControllerGameObject.transform.parent = _root.transform;

        // Initialize the Deck Builing Controller
        var deckBuildingControllerGameObject = new GameObject("DeckBuildingController");
        _planeswalkerDeckController = deckBuildingControllerGameObject.AddComponent<PlaneswalkerDeckController>();
        _planeswalkerDeckController.MainMenuEventDispatcher = _mainMenuEventDispatcher;
        _planeswalkerDeckController.GenericStateEventDispatcher = _genericStateEventDispatcher;
        _planeswalkerDeckController.EventDispatcher = _eventDispatcher;
        _planeswalkerDeckController.DeckEditEventDispatcher = _deckEditEventDispatcher;
        _planeswalkerDeckController.PlaneswalkerSelectionView = _planeswalkerSelectionView;
        _planeswalkerDeckController.ProgressionEventDispatcher = _progressionEventDispatcher;

        _planeswalkerDeckController.PlaneswalkerDetailView = _planeswalkerDetailView;
        _planeswalkerDeckController.PlaneswalkerListView = _planeswalkerListView;
        _planeswalkerDeckController.DeckListView = _deckListView;
        _planeswalkerDeckController.DeckDetailedList = _uguiDeckListView;

        // The same PwDeckFilterController instance is shared by both controllers.
        _planeswalkerDeckController.FilterController = _pwDeckFilterController;
        _planeswalkerDeckController.Tutorial = _tutorial;

        deckBuildingControllerGameObject.transform.parent = _root.transform;

        // Initialized is set last, after every reference on the deck controller is in place.
        _planeswalkerDeckController.Initialized = true;
    }

    static PlaneswalkerDeckContext _instance;
    
    public static PlaneswalkerDeckContext Instance
    {
        get { return _instance; }
    }

    public override void Awake()
    {
        base.Awake();
        // A second context logs an error but still replaces the first, so Instance points to the
        // newest one.
        if (_instance != null)
        {
            Debug.LogError("Multiple instance of deck building context detected");
        }
        _instance = this;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Instance is set to null whichever context it currently holds.
        _instance = null;
        if (_planeswalkerSelectionController != null)
        {
            _planeswalkerSelectionController.Destroy();
        }
    }

    public void HideEffectHelpPopup()
    {
        // Hides the effect help popup by passing false, with null for the other two arguments.
        EffectController.ShowEffectHelpPopup(false, null, null);
    }

    /// <summary>
    /// Disables the main canvas while unfocused. On each change it calls the detail view's Refresh
    /// delegate only when one is set and the view is visible.
    /// </summary>
    public void OnFocusChanged(bool focused)
    {
        _mainCanvas.enabled = focused;
        
        if (_planeswalkerDetailView.Refresh != null && _planeswalkerDetailView.Visible)
        {
            _planeswalkerDetailView.Refresh();
        }
    }
}
