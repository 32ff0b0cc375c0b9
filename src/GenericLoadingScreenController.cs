using UnityEngine;

/// <summary>
/// The loading screen of the base scene, found by ApplicationContextProxy.ShowLoadingScreen, which
/// also sets this object's active flag.
/// </summary>
public class GenericLoadingScreenController : MonoBehaviour
{
	[SerializeField] private GameObject _loadingView;

	public void ShowLoadingScreen(bool show)
	{
		if (_loadingView)
		{
			_loadingView.SetActive(show);
		}
	}
}
