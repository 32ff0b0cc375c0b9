/*
 * Exposes the subscription plan popup view, which is bound through presentation-state context
 * field 0, to other code.
 */
using PRIDEREN.Controller;
using PRIDEREN.Service;

using UnityEngine;

using PRIDEREN.View;
using Lorrorio.Unity.PresentationManager;


public class SubscriptionPlanPopupContext : ContextBase {

    [SerializeField, PresentationStateContextField(0)]
    private UGUISubscriptionPlanPopupView _popupView;

    public UGUISubscriptionPlanPopupView PopupView {
        get { return _popupView; }
    }
}
