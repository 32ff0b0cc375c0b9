/*
 * Presentation-state context that forwards card-id setup and focus changes to its serialized card
 * finder controller.
 */
using UnityEngine;
using Lorrorio.Unity.PresentationManager;

public class CardFinderContext : PresentationStateContext
{
	#region Private fields
	[SerializeField] private CardFinderController _controller;
	#endregion
	
	#region Public methods
	
	public void SetupContext(string cardId)
	{
		_controller.Setup(cardId);
	}

	public void OnFocusChanged(bool focused)
	{
		_controller.OnFocusChanged(focused);
	}
	#endregion
}
