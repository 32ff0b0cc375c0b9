/*
 * Wires a color mastery info popup's actions to outcomes. Awake subscribes to the view's close
 * event, close and "check it out" raise ClosePopup and PlayerProfile through the dispatcher, and
 * "more info" opens a web address read from the game configuration database. Both fields are set
 * in the Inspector, and the view must be assigned because Awake dereferences it.
 */
using UnityEngine;
using PRIDEREN.Events;
using PRIDEREN.View;

public class ColorMasteryInfoPopupController : MonoBehaviour 
{
	
	[SerializeField] private ColorMasteryInfoPopupEventDispatcher 	_colorMasteryInfoPopupEventDispatcher 	= null;
	[SerializeField] private ColorMasteryInfoPopupView 				_colorMasteryInfoPopupView	 			= null;
	
	///////////////////////////////////////////////
	// Data functions 
	///////////////////////////////////////////////
	
	///  Callback to initalize the view
	void Awake()
	{
		_colorMasteryInfoPopupView.ClosePopupEvent.AddListener(OnCloseClicked);
	}
	
	void OnCloseClicked()
	{
        _colorMasteryInfoPopupEventDispatcher.TriggerEvent ( ColorMasteryInfoPopupEvent.ClosePopup );
	}
	
	public void OnMoreInfoClicked()
	{	
		PRIDEREN.Data.IGameConfigurationDatabase gameConfigDb = ApplicationContextProxy.StaticDatabaseLocator.Get<PRIDEREN.Data.IGameConfigurationDatabase>();
        // The address is looked up on each click rather than cached in a field.
        string moreInfoURL = gameConfigDb.GetConfigurationValue< string > ( "color_mastery_more_info_url" );
		Application.OpenURL( moreInfoURL );
	}
	
	public void OnCheckItOutClicked()
	{	
        _colorMasteryInfoPopupEventDispatcher.TriggerEvent ( ColorMasteryInfoPopupEvent.PlayerProfile );
	}
}
