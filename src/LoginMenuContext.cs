/*
 * Exposes the login menu's root object, registered as context field 0.
 */
using Lorrorio.Unity.PresentationManager;
using UnityEngine;

public class LoginMenuContext : PresentationStateContext
{
	[SerializeField, PresentationStateContextField(0)] private GameObject _root;

	public GameObject Root
	{
		get { return _root; }
	}
}
