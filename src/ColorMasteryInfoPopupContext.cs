/*
 * Presentation-state context exposing a root GameObject and a color mastery info popup controller.
 * The attribute tags these two fields with indices 0 and 1.
 */
using UnityEngine;
using Lorrorio.Unity.PresentationManager;

public class ColorMasteryInfoPopupContext : PresentationStateContext
{
	#region Private fields

	[SerializeField, PresentationStateContextField(0)] private GameObject _root;
	[SerializeField, PresentationStateContextField(1)] private ColorMasteryInfoPopupController _colorMasteryInfoPopupController;

	#endregion

	#region Properties

	public GameObject Root 				{ get { return _root; } }
	public ColorMasteryInfoPopupController ColorMasteryInfoPopupController {get { return _colorMasteryInfoPopupController; }}

	#endregion
}
