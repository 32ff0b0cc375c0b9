/*
 * Shows the cancel-subscription confirmation through the main-menu dispatcher: the parameters are
 * stored on the dispatcher first and the display event is triggered after, so its handler can read
 * them. Confirming only writes a log line.
 */
using Lorrorio.Localization;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Events;
using UnityEngine;

public class OpenCancelSubscriptionPopup : MonoBehaviour
{
    [SerializeField]
    private MainMenuEventDispatcher m_pMainMenuEventDispatcher;

    public void DisplayPopup()
    {
        m_pMainMenuEventDispatcher.Parameter = new GenericPopupParameters()
        {
            Layout = "CancelSubscriptionConfirmationPopup",
            Button0 = Localization.GetString("General_Close"),
            Button1 = Localization.GetString("General_YesButton"),
            OnConfirm = () => { Debug.Log("Confirm"); }
        };
        m_pMainMenuEventDispatcher.TriggerEvent(MainMenuEvents.DisplayGenericPopup);
    }
}
