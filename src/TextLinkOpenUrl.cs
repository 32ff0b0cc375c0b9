/*
 * Treats a clicked link ID as a URL: raises the OnClickUrl trigger event with it, then opens it.
 */
using UnityEngine.EventSystems;
using Solmevio.Trigger;
using UnityEngine;

public class TextLinkOpenUrl : BaseTextLink
{
    public enum EVENT
    {
        OnClickUrl
    }

    public override void OnClickUrl(string sLinkID, PointerEventData eventData, Rect hitRect)
    {
        OktTriggerManager.TriggerEvent(EVENT.OnClickUrl, sLinkID);
        Application.OpenURL(sLinkID);
    }
}
