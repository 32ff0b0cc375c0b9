/*
 * Has no root field; it forwards setup parameters and focus changes to the inspector-assigned
 * SalvageController.
 */
using Lorrorio.Unity.PresentationManager;
using UnityEngine;

public class SalvageContext : PresentationStateContext 
{
	[SerializeField]
    private SalvageController _controller;

    public void SetupContext(SalvageStateParameters parameters)
	{
		_controller.Setup(parameters);
    }

    public void OnFocusChanged(bool focused)
	{
		_controller.OnFocusChanged(focused);
    }
}
