/*
 * Holds a fullscreen card controller and an untyped Parameters object. Start waits one frame, then
 * passes Parameters cast as CardFullscreenParameters, or null, to ShowCard.
 */
using UnityEngine;
using System.Collections;
using Lorrorio.Unity.PresentationManager;
using System.Collections.Generic;
using PRIDEREN.Events;

public class CardFullscreenContext : PresentationStateContext
{
	[SerializeField] private CardFullscreenController _controller;
	public object Parameters;

	public CardFullscreenController controller
	{
		get
		{
			return _controller;
		}
	}

	IEnumerator Start()
	{
		yield return null;
		_controller.ShowCard(Parameters as CardFullscreenParameters);
	}
}
