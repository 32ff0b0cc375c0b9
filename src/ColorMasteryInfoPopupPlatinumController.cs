/*
 * Handles the platinum variant of the color mastery info popup. Awake hooks the view's close event
 * to raise ClosePopup, "check it out" raises SOITutorial, and "more info" opens the web address
 * stored under the platinum configuration key. The Inspector-assigned view and dispatcher hold all
 * state, and the view must be set before Awake runs.
 */
using UnityEngine;
using PRIDEREN.Events;
using PRIDEREN.View;

public class ColorMasteryInfoPopupPlatinumController : MonoBehaviour 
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
        string moreInfoURL = gameConfigDb.GetConfigurationValue< string > ( "color_mastery_platinum_more_info_url" );
		Application.OpenURL( moreInfoURL );
	}
	
	public void OnCheckItOutClicked()
	{	
        // Awake does not subscribe this public handler, and nothing in this class calls it, so it
        // only runs when something outside the class invokes it.
        _colorMasteryInfoPopupEventDispatcher.TriggerEvent ( ColorMasteryInfoPopupEvent.SOITutorial );
	}
}
