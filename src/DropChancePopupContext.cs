/*
 * ContextBase subclass exposing its drop chance popup view, tagged as context field 0, through a
 * read-only property.
 */
using UnityEngine;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN;

public class DropChancePopupContext : ContextBase
{
	[SerializeField, PresentationStateContextField(0)] private PRIDEREN.View.UGUIDropChancePopupView _popupView;
	
	public PRIDEREN.View.UGUIDropChancePopupView PopupView
	{
		get { return _popupView; }
	}
}
