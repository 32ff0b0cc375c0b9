/**
 * Purpose: Give access from the scene graph to the ActivityLog. Hide
 * the internal raw implementation from the scene graph.
 */

using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Controller;
using PRIDEREN.Events;
using PRIDEREN.View;
using UnityEngine;

/// <summary>
/// Scene-side component that keeps the serialized view references and, on Start, builds an
/// ActivityLogController under _root and hands those references to it. Other code reaches the
/// controller, the event dispatchers and the ref counter only through the read-only properties.
/// </summary>
public class ActivityLogContext : PresentationStateContext
{
    [SerializeField]
    [PresentationStateContextField(0)]
    private GameObject _root;
    /// <summary>
    /// Not serialized, so it stays null until Start creates the controller, and the
    /// ActivityLogController property returns null to anything that reads it earlier.
    /// </summary>
    [PresentationStateContextField(1)]
    private ActivityLogController _activityLogController;
    [SerializeField]
    [PresentationStateContextField(2)]
    private PresentationRefCounter _rootRefCounter;

    public ActivityLogController ActivityLogController { get { return _activityLogController; } }

    //view
    [SerializeField] private Canvas _activityLogCanvas;
    [SerializeField] private ActivityLogView _activityLogView;
    [SerializeField] private InboxView _inboxView;
    [SerializeField] private ActivityLogButtonsView _activityLogButtonsView;
    [SerializeField] private LoadingIndicator _loadingView;
    [SerializeField] private UGUIConvertDuplicatesView m_pDuplicatesView;
    [SerializeField] private UGUINewFeatureView m_pNewFewatureView;

    //register events
    [SerializeField]
    private MainMenuEventDispatcher _mainMenuEventDispatcher;
    public MainMenuEventDispatcher MainMenuEventDispatcher { get { return _mainMenuEventDispatcher; } }
    [SerializeField]
    private ActivityLogEventDispatcher _activityLogDispatcher;
    public ActivityLogEventDispatcher ActivityLogDispatcher { get { return _activityLogDispatcher; } }

    public PresentationRefCounter RootRefCounter { get { return _rootRefCounter; } }

    [SerializeField]
    private ActivityLogWidgetFactory _widgetFactory;

    //tutorial
    [SerializeField]
    private ActivityLogTutorial _activityLogTutorial;

    //VIP
    [Header("VIP")]
    [SerializeField]
    private GameObject _prefabVIPBanner;

    // Use this for initialization
    void Start()
    {
        //instantiate the controller
        GameObject go = new GameObject("ActivityLogController");
        // Parenting the new object under _root means it is destroyed along with that hierarchy.
        go.transform.parent = _root.transform;
        // AddComponent runs the new component's Awake at once, before any of the assignments
        // below. The controller can rely on these views only from its own Start onward, which
        // Unity runs later.
        _activityLogController = go.AddComponent<ActivityLogController>();
        _activityLogController.MainCanvas = _activityLogCanvas;
        _activityLogController.ActivityLogView = _activityLogView;
        _activityLogController.InboxView = _inboxView;
        _activityLogController.ButtonsView = _activityLogButtonsView;
        _activityLogController.LoadingView = _loadingView;
        _activityLogController.WidgetFactory = _widgetFactory;
        _activityLogController.ActivityLogTutorial = _activityLogTutorial;

        _activityLogController.ConvertDuplicatesView = m_pDuplicatesView;

        _activityLogController.NewFewatureView = m_pNewFewatureView;

        _activityLogController.transform.parent = _root.transform;

        _activityLogController._prefabVIPBanner = _prefabVIPBanner;
    }

    public void HideInbox()
    {
        // Acts only on the buttons view's inbox toggle and leaves _inboxView untouched, so hiding
        // depends on whatever responds to that toggle changing.
        _activityLogButtonsView.InboxToggle.isOn = false;
    }
}
