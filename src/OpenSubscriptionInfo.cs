/*
 * Shows an information popup whose title and description come from localization keys set in the
 * inspector, with a single OK button and a confirm action that does nothing.
 */
using Lorrorio.Localization;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using UnityEngine;

public class OpenSubscriptionInfo : MonoBehaviour
{
    [SerializeField]
    private string m_sTitleKey;
    [SerializeField]
    private string m_sDescriptionKey;
    [SerializeField]
    private MainMenuEventDispatcher m_pMainMenuEventDispatcher;

    public void DisplayPopup()
    {
        // Parameter must be set before TriggerEvent, since the popup handler reads it from the
        // dispatcher.
        m_pMainMenuEventDispatcher.Parameter = new GenericPopupParameters()
        {
            Layout = "ConfirmInfoPopup",
            Title = Localization.GetString(m_sTitleKey),
            Desc = Localization.GetString(m_sDescriptionKey),
            Button0 = Localization.GetString("General_OkButton"),
            OnConfirm = () => { }
        };
        m_pMainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DisplayGenericPopup);
    }
}
