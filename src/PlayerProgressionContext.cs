using System.Collections;
using System.Collections.Generic;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Controller;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Waits one frame so the state can assign Parameters before showing progress.
/// </summary>
public class PlayerProgressionContext : PresentationStateContext
{
	[SerializeField] private PlayerProgressController _controller;
	public object Parameters;


	public PlayerProgressController controller => _controller;

	private IEnumerator Start()
	{
		yield return null;

		// If Parameters is not a PlayerProgressParameters, null is passed.
		_controller.ShowProgress(Parameters as PlayerProgressParameters);
	}
}
