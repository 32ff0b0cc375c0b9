/*
 * Opens a generic info popup from a quick link. It logs the navigation through MixpanelManager,
 * gives the dispatcher a popup layout with localized title and description, then raises the
 * display event.
 */
using PRIDEREN.Events;
using PRIDEREN.Service;
using UnityEngine;
using Lorrorio.Localization;
using Lorrorio.Core;

/// <summary>
/// Component used to open a player info popup
/// </summary>
public class OpenPlayerInfoPopup : MonoBehaviour
{
	[SerializeField] private string m_sTitleKey;
    [SerializeField] private string m_sDescriptionKey;
	[SerializeField] private MainMenuEventDispatcher m_pMainMenuEventDispatcher;

	public void DisplayPopup()
    {
        SingletonBehaviour<MixpanelManager>.Instance.TrackNavigateMenu("ProfileInfoPopupState", "PlayerProfileState", MixpanelManager.NavigationMethod.QuickLink);
        
        // Parameter is set before TriggerEvent so the event is raised with these values.
        m_pMainMenuEventDispatcher.Parameter = new GenericPopupParameters()
        {
            Layout = "NicolInfoPopup",
            Title = Localization.GetString(m_sTitleKey),
            Desc = Localization.GetString(m_sDescriptionKey)
        };
        
        m_pMainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DisplayGenericPopup);
    }
}
