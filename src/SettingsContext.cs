/*
 * Exposes the settings root, registered as context field 0, and a read-write IsProcessingFacebook
 * flag that starts false and changes only when callers set it.
 */
using Lorrorio.Unity.PresentationManager;
using UnityEngine;

public class SettingsContext : PresentationStateContext
{
	[SerializeField, PresentationStateContextField(0)]
	private GameObject _root;

	private bool _isProcessingFacebook;

	public GameObject Root
	{
		get { return _root; }
	}

	public bool IsProcessingFacebook
	{
		get { return _isProcessingFacebook; }
		set { _isProcessingFacebook = value; }
	}
}
