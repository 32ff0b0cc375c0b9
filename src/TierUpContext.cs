/*
 * Presentation-state context for the tier-up screen. On Start it creates a TierUpController on a
 * new GameObject and wires it to the serialized view and dispatcher. That object is removed again
 * in OnDestroy.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Controller;
using PRIDEREN.Events;
using PRIDEREN.Service;
using PRIDEREN.View;
using UnityEngine;
using UnityEngine.UI;

public class TierUpContext : PresentationStateContext {

	[SerializeField, PresentationStateContextField(0)]
	private GameObject _root;

	[SerializeField]
	private UGUITierUpView _tierUpView;

	[SerializeField]
	private TierUpEventDispatcher _dispatcher;

	private GameObject _controller;

	public GameObject Root {
		get { return this._root; }
	}

	private void Start() {
		// The new GameObject is not parented, so it sits at the scene root and is not destroyed
		// along with this context.
		_controller = new GameObject("TierUpController"); 
		var tierUpController = _controller.AddComponent<TierUpController>();
		tierUpController.TierUpView = _tierUpView;
		tierUpController.Dispatcher = _dispatcher;
	}

	public override void OnDestroy() {
		// This is why the controller object has to be destroyed explicitly.
		Destroy(_controller);
		base.OnDestroy();
	}

}
