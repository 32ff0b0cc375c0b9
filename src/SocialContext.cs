/*
 * Exposes the social screen's root and, on Start, asks the assigned SocialController to refresh
 * its code once.
 */
using Lorrorio.Unity.PresentationManager;
using UnityEngine;

public class SocialContext: PresentationStateContext
{
	[SerializeField, PresentationStateContextField(0)]
	private GameObject _root;

	[SerializeField] private SocialController _controller;

	public GameObject Root
	{
		get { return _root; }
	}

	void Start()
	{
		_controller.RefreshCode();
	}
}
