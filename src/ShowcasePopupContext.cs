/*
 * Exposes the showcase popup's view, registered as context field 0, through a read-only property.
 */
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.View;
using UnityEngine;

public class ShowcasePopupContext : ContextBase
{
	[SerializeField, PresentationStateContextField(0)] private UGUIShowcasePopupView _popupView;

	public UGUIShowcasePopupView PopupView
	{
		get { return _popupView; }
	}
}
