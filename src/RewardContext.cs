/*
 * Sets up the reward display on Start. It creates a RewardController on a new GameObject and gives
 * it the objective view and dispatcher. It instantiates the icon and menu card pool prefabs under
 * this object, each only when PoolManager has no pool by that name, and shows or hides the
 * backgrounds by NoBackground. OnDestroy destroys the controller object.
 */
using System.Collections.Generic;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;
using PRIDEREN.Events;
using PRIDEREN.View;
using PathologicalGames;
using UnityEngine;

public class RewardContext : PresentationStateContext
{
	[SerializeField, PresentationStateContextField(0)] 
	private GameObject _root;

	[SerializeField]
	private UGUIRewardView _objectiveView;

	[SerializeField]
	private RewardEventDispatcher _dispatcher;

	[SerializeField] private List<GameObject> _backgrounds;

	private GameObject _controller;

	[SerializeField]
	private GameObject _menuCardPoolPrefab;

	[SerializeField]
	private GameObject _iconFactoryPrefab;

	public GameObject Root
	{
		get { return _root; }
	}

	public bool NoBackground { get; set; }

	private void Start()
	{
		_controller = new GameObject("RewardController");
		var controller = _controller.AddComponent<RewardController>();
		controller.ObjectiveView = _objectiveView;
		controller.Dispatcher = _dispatcher;

		// The name check means a pool already registered is reused rather than created a second
		// time.
		if (!PoolManager.Pools.ContainsKey(Constants.kIconsPoolName))
		{
			var icons = Instantiate(_iconFactoryPrefab);
			icons.transform.SetParent(transform);
		}

		if (!PoolManager.Pools.ContainsKey(Constants.kMenuCardPoolName))
		{
			var cards = Instantiate(_menuCardPoolPrefab);
			cards.transform.SetParent(transform);
		}

		for (int i = 0; i < _backgrounds.Count; i++)
		{
			// NoBackground must be set before Start: true deactivates every background and false
			// activates them all.
			_backgrounds[i].SetActive(!NoBackground);
		}
	}

	public override void OnDestroy()
	{
		Destroy(_controller);
		base.OnDestroy();
	}
}
