/*
 * ContextBase subclass exposing its confirmation popup view, tagged as context field 0, through a
 * read-only property.
 */
using UnityEngine;
using Lorrorio.Unity.PresentationManager;

public class ConfirmationPopupContext : ContextBase
{
	[SerializeField, PresentationStateContextField(0)] private PRIDEREN.View.UGUIConfirmationPopupView _popupView;

	public PRIDEREN.View.UGUIConfirmationPopupView PopupView
	{
		get { return _popupView; }
	}
}
