/*
 * Gives static access to the single persistent ApplicationContext. The first proxy to wake loads
 * "Prefab_ApplicationContext" from Resources, instantiates it, keeps it across scene loads and
 * initializes it. Later proxies reuse that context, but each still initializes the presentation
 * host with its own target list. The static getters forward to the context, so reading one before
 * the first Awake dereferences null and throws. The class also finds and caches the scene's
 * loading screen controller and holds a few static game-flow values.
 */
using UnityEngine;
using PRIDEREN.Events;
using PRIDEREN.Model;
using Magic.Backend;
using System.Collections.Generic;
using Lorrorio.Unity.AssetBundleManager;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Mission;
using PRIDEREN.Service;
using PRIDEREN.UI;
using Component = UnityEngine.Component;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ApplicationContextProxy : MonoBehaviour
{
	public const string ResourcePath = "Prefab_ApplicationContext";
	private static GenericLoadingScreenController _loadingScreen;
	
	/// <summary>
	/// State names passed to PresentationHostComponent.Init on every Awake of this proxy.
	/// </summary>
	[SerializeField] private List<string> _target = new List<string>();

	#region Public properties

	/// <summary>
	/// Plain static value with no logic here. It survives scene changes because it is static.
	/// </summary>
	public static Encounter Encounter { get; set; }

	public static bool Exists
	{
		get
		{
			// Uses Unity's overloaded comparison, so a destroyed context also reports false.
			return ApplicationContext != null;
		}
	}

	public static ApplicationContext ApplicationContext 
	{ 
		get; 
		private set;
	}

	/// <summary>
	/// Static flags with no logic here. Like Encounter, they persist across scene loads.
	/// </summary>
	public static bool IsVictorious { get; set; }

	public static bool AbandonedGame { get; set; }

	public static MainMenuEventDispatcher MainMenuEventDispatcher
	{
		get { return ApplicationContext.MainMenuEventDispatcher; }
	}

	public static ApplicationEventDispatcher ApplicationEventDispatcher
	{
		get { return ApplicationContext.ApplicationDispatcher; }
	}

	public static UserProfileEventDispatcher UserProfileEventDispatcher
	{
		get { return ApplicationContext.UserProfileDispatcher; }
	}

	public static ProductTransactionRepo ProductTransactionRepo
	{
		get { return ApplicationContext.ProductTransactionRepo; }
	}

	public static BackendServiceRequestRepo BackendServiceRequestRepo
	{
		get { return ApplicationContext.BackendServiceRequestRepo; }
	}

	public static ServiceLocator ServiceLocator
	{
		get { return ApplicationContext.ServiceLocator; }
	}

	public static UserProfile UserProfile
	{
		get { return ApplicationContext.UserProfile; }
	}

	public static UserProfile OtherProfile
	{
		get { return ApplicationContext.OtherProfile; }
	}

	public static ApplePurchases ApplePurchases
	{
		get { return ApplicationContext.ApplePurchases; }
	}

	public static AssetBundleManager AssetBundleManager
	{
		get { return ApplicationContext.AssetBundleManager; }
	}

	public static Backend Backend
	{
		get { return ApplicationContext.Backend; }
	}

	public static PresentationHostComponent PresentationHostComponent
	{
		get { return ApplicationContext.PresentationHostComponent; }
	}

	public static PresentationHostComponent GenericPopupPresentation
	{
		get { return ApplicationContext.GenericPopupPresentation; }
	}

	public static VersionModel VersionModel
	{
		get { return ApplicationContext.VersionModel; }
	}

	public static StaticDatabaseLocator StaticDatabaseLocator
	{
		get { return ApplicationContext.StaticDatabaseLocator; }
	}

	public static PromotionsManager PromotionsManager
	{
		get { return ApplicationContext.PromotionsManager; }
	}
	
	public static Nicol Nicol
	{
		get { return ApplicationContext.Nicol; }
	}
	
	public static PlaceholderArtProvider PlaceholderArtProvider
	{
		get { return ApplicationContext.PlaceholderArtProvider; }
	}

	public static MissionRunner Missions
	{
		get { return ApplicationContext.Missions; }
	}

	public static UIToast Toast
	{
		// Goes through the toast proxy on each access instead of caching the UIToast.
		get { return ApplicationContext.GetToastProxy().GetUIToast(); }
	}

	#endregion

	#region Public methods

	public void Awake()
	{
		// Unity's null check also treats a destroyed context as absent, so a new one would be
		// created in that case.
		if (ApplicationContext == null)
		{
			GameObject prefab = Resources.Load<GameObject>(ResourcePath);
			GameObject instance = Instantiate(prefab);
			// Copies the prefab name to drop the "(Clone)" suffix Unity adds to instantiated
			// objects.
			instance.name = prefab.name;

			DontDestroyOnLoad(instance);
			
			// Initialize must run before any static getter that depends on Missions or a started
			// backend.
			ApplicationContext = instance.GetComponent<ApplicationContext>();
			ApplicationContext.Initialize();

			// Set only once, when the context is first created.
			Input.multiTouchEnabled = false;
		}

		// Runs for every proxy, including ones that woke after the context already existed.
		PresentationHostComponent.Init(_target);
	}

	public static void ShowLoadingScreen(bool show = true)
	{
		// The cache is refreshed only when empty or destroyed. By default FindObjectOfType skips
		// inactive objects, so once hidden the controller is reachable only through this cached
		// reference.
		if (!_loadingScreen)
		{
			_loadingScreen = FindObjectOfType<GenericLoadingScreenController>();
		}

		// Does nothing when the scene has no loading screen.
		if (_loadingScreen)
		{
			_loadingScreen.ShowLoadingScreen(show);
			_loadingScreen.gameObject.SetActive(show);
		}
    }

	public static bool IsLoadingScreenVisible()
	{
		if (!_loadingScreen)
		{
			_loadingScreen = FindObjectOfType<GenericLoadingScreenController>();
		}

		// Reports false when no controller is found. Checks activeSelf, so an inactive parent is
		// not considered.
		return _loadingScreen ? _loadingScreen.gameObject.activeSelf : false;
	}
	
	public static void ResetOtherProfile()
	{
		ApplicationContext.ResetOtherProfile();
	}
	#endregion
}
