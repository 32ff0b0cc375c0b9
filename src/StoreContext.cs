/*
 * Exposes the store root and StoreController, registered as context fields 0 and 1, through
 * read-only properties.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.View;
using UnityEngine;

public class StoreContext : PresentationStateContext
{
	[SerializeField, PresentationStateContextField(0)]
	private GameObject _root;

	[SerializeField, PresentationStateContextField(1)]
	private StoreController _storeController;

	public StoreController StoreController
	{
		get { return _storeController; }
	}

	public GameObject Root
	{
		get { return _root; }
	}
}
