/*
 * Exposes the splash screen's root, registered as context field 0.
 */
using Lorrorio.Unity.PresentationManager;
using UnityEngine;

public class SplashContext : PresentationStateContext
{
	[SerializeField, PresentationStateContextField(0)]
	private GameObject _root;

	public GameObject Root => _root;
}
