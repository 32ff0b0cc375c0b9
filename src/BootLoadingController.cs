using PRIDEREN.View;
using UnityEngine;

/// <summary>
/// The boot loading screen: while it exists, PerformanceSettingsService counts the game as
/// loading; the states that end the boot's loading call StopLoading. Waiting popups show their
/// text on its spinner.
/// </summary>
public class BootLoadingController : MonoBehaviour
{
	[SerializeField] private LoadingIndicator _loadingSpinner;

	public LoadingIndicator LoadingSpinner { get { return _loadingSpinner; } }

	public void StopLoading()
	{
		Destroy(gameObject);
	}
}
