/*
 * Holds the app-wide services, dispatchers and models on one MonoBehaviour, created and
 * initialized by ApplicationContextProxy. Scene services come from inspector references, while the
 * profiles, version model, repos and Apple purchases start as inline instances. Initialize must
 * run before Missions is used: it lowers background loading priority, warms the gradient cache,
 * activates the chosen static database locator, creates the mission runner, starts the backend and
 * sets up the alert host. Afterwards Update drives ArtManager every frame, and quitting raises the
 * OnQuit application event.
 */
using UnityEngine;
using PRIDEREN;
using PRIDEREN.Events;
using Magic.Backend;
using Lorrorio.Unity.AssetBundleManager;
using Lorrorio.Unity.BuildTools;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Data;
using PRIDEREN.Mission;
using PRIDEREN.Model;
using PRIDEREN.Service;
using PRIDEREN.UI;


public class ApplicationContext : MonoBehaviour
{
	#region Private fields

	[SerializeField] private PresentationHostComponent _presentationHostComponent;
	[SerializeField] private ApplicationEventDispatcher _applicationDispatcher;
	[SerializeField] private UserProfileEventDispatcher _userProfileDispatcher;
	[SerializeField] private MainMenuEventDispatcher _mainMenuEventDispatcher;
	[SerializeField] private Backend _backend;
	[SerializeField] private AssetBundleManager _assetBundleManager;
	[SerializeField] private ServiceLocator _serviceLocator;
	[SerializeField] private StaticDatabaseLocator _staticDatabaseLocator;
	[SerializeField] private StaticDatabaseLocator _devStaticDatabaseLocator;
	[SerializeField] private PresentationHostComponent _alertPresentation;
	[SerializeField] private PresentationHostComponent _genericPopupPresentation;
	[SerializeField] private CanvasCullerSystem _canvasCullerSystem;
	[SerializeField] private PromotionsManager _promotionsManager;
	[SerializeField] private Nicol _nicol;
	[SerializeField] private GradientProvider _gradientProvider;
	[SerializeField] private HealthColor _healthColor;
	[SerializeField] private TierColor _tierColor;
	[SerializeField] private PlaceholderArtProvider _placeholderArtProvider;

	[SerializeField] private ToastProxy Toast;
	

	/// <summary>
	/// Both profiles start as fresh empty instances. ResetOtherProfile later swaps out only the
	/// second one.
	/// </summary>
	[SerializeField] private UserProfile _userProfile = new UserProfile();
	[SerializeField] private UserProfile m_pOtherProfile = new UserProfile();
	[SerializeField] private VersionModel _versionModel = new VersionModel();
	[SerializeField] private ProductTransactionRepo _productTransactionRepo = new ProductTransactionRepo();
	[SerializeField] private BackendServiceRequestRepo _backendServiceRequestRepo = new BackendServiceRequestRepo();
	[SerializeField] private ApplePurchases _applePurchases = new ApplePurchases();

	/// <summary>
	/// Readonly and not serialized, so it is never shown in the inspector and is rebuilt with each
	/// new component.
	/// </summary>
	private readonly DataCache _dataCache = new DataCache();

	#endregion

	#region Properties

	public TierColor TierColor {
		get { return _tierColor; }
	}

	public HealthColor HealthColor {
		get { return _healthColor; }
	}

	public MainMenuEventDispatcher MainMenuEventDispatcher {
		get { return _mainMenuEventDispatcher; }
	}

	public ApplicationEventDispatcher ApplicationDispatcher {
		get { return _applicationDispatcher; }
	}

	public UserProfileEventDispatcher UserProfileDispatcher {
		get { return _userProfileDispatcher; }
	}

	public PresentationHostComponent PresentationHostComponent {
		get { return _presentationHostComponent; }
	}

	public PresentationHostComponent GenericPopupPresentation {
		get { return _genericPopupPresentation; }
	}

	public Backend Backend {
		get { return _backend; }
	}

	public VersionModel VersionModel {
		get { return _versionModel; }
	}

	public ProductTransactionRepo ProductTransactionRepo {
		get { return _productTransactionRepo; }
	}

	public BackendServiceRequestRepo BackendServiceRequestRepo {
		get { return _backendServiceRequestRepo; }
	}

	public ServiceLocator ServiceLocator {
		get { return _serviceLocator; }
	}

	public UserProfile UserProfile {
		get { return _userProfile; }
	}

	public UserProfile OtherProfile {
		get { return m_pOtherProfile; }
	}

	public ApplePurchases ApplePurchases {
		get { return _applePurchases; }
	}

	public AssetBundleManager AssetBundleManager {
		get { return _assetBundleManager; }
	}

	public CanvasCullerSystem CanvasCullerSystem {
		get { return _canvasCullerSystem; }
	}

	public PromotionsManager PromotionsManager {
		get { return _promotionsManager; }
	}

	public Nicol Nicol {
		get { return _nicol; }
	}

	public GradientProvider GradientProvider {
		get { return _gradientProvider; }
	}

	public DataCache DataCache {
		get { return _dataCache; }
	}

	public PlaceholderArtProvider PlaceholderArtProvider {
		get { return _placeholderArtProvider; }
	}

	/// <summary>
	/// The proxy's static Toast property calls GetUIToast on this object on every access.
	/// </summary>
	public ToastProxy GetToastProxy()
	{
		return Toast;
	}

	public StaticDatabaseLocator StaticDatabaseLocator {
		get {
			// The flag is read on every access. Initialize activates only the locator chosen at
			// that moment.
			return BuildInfo.AppUseDevDb ? _devStaticDatabaseLocator : _staticDatabaseLocator;
		} 
	}

	/// <summary>
	/// Stays null until Initialize assigns it.
	/// </summary>
	public MissionRunner Missions { get; private set; }

	#endregion

	#region Public methods

	public void Initialize()
	{
		Application.backgroundLoadingPriority = ThreadPriority.Low;

		_gradientProvider.InitializeCache(false);

		// Activates the GameObject of whichever locator BuildInfo.AppUseDevDb selects, dev or
		// regular.
		StaticDatabaseLocator.gameObject.SetActive(true);
		Missions = new MissionRunner();
		_backend.Initialize();
		// Looks up the guid stored under "AlertState" and initializes the alert host with that
		// single state.
		_alertPresentation.Init(new[]{_alertPresentation.Presentation.StatesGuid["AlertState"]});
	}

	void Update()
	{
		// Forwards every frame to the static ArtManager.
		ArtManager.Update();
	}

	void OnApplicationQuit()
	{
		// Broadcasts OnQuit through the application dispatcher so listeners can react before
		// shutdown.
		_applicationDispatcher.TriggerEvent(ApplicationEvents.OnQuit);
	}

	public void ResetOtherProfile()
	{
		// Assigns a new object rather than clearing the old one. Code that read OtherProfile
		// earlier still holds the previous instance.
		m_pOtherProfile = new UserProfile();
	}
	#endregion
}
