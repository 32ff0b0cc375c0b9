/*
 * Shows the terms agreement popup in a loop until the player accepts, then sends the acceptance to
 * the backend and lets the flow return to the parent state. Resolve runs the popup and reads the
 * chosen option from the finished sub-presentation's Current target name. On decline it asks for
 * confirmation, then quits the application after a short delay. While the agreement popup is open,
 * a URL-click trigger is registered, so opening a link records that the agreement was read.
 * CheckTransition then returns one level up through a relative path.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using Lorrorio.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PRIDEREN.Data;
using PRIDEREN.Controller;
using PRIDEREN.Model;
using PRIDEREN.Events;
using PRIDEREN.Service;
using Lorrorio.Localization;
using Solmevio.Trigger;
using UnityEngine.EventSystems;

public class AcceptAgreementState : PresentationStateImplementation
{
  [SerializeField] PresentationHostComponent _genericPopupPresentation;
  [SerializeField] PresentationHostComponent _genericBackendServiceRequestPresentation;

  public override IEnumerator<FlowExecutionStatus> Resolve()
  {
    FlowExecutionStatus status = new FlowExecutionStatus();
    bool bProceed = false;
    // The show event is tracked once per Resolve run, not once per loop pass, so showing the
    // agreement again after a cancelled decline is not counted again.
    MixpanelManager.Instance.TrackPlayerAgreementShow();
    // Removes the trigger handlers held for this state before the loop adds the URL-click handler
    // again on each pass.
    OktTriggerManager.RemoveEvent(this);
    while (true)
    {
      // Added on each pass and removed as soon as the popup closes, so link clicks count as
      // reading only while the agreement is on screen.
      OktTriggerManager.AddEvent(TextLinkOpenUrl.EVENT.OnClickUrl, OnClickUrl);
      IEnumerator<Target> confirmationPopup =
        RunSubPresentation.Create(_genericPopupPresentation)
          .AddParameter("Layout", "AcceptAgreement")
          .AddParameter("Title", Localization.GetString("Login_Agreement_Title"))
          .AddParameter("Desc",  Localization.GetString("Login_Agreement_Description"))
          .AddParameter("Confirm", Localization.GetString("General_ConfirmButton"))
          .AddParameter("Option0", Localization.GetString("Login_Agreement_ButtonDecline"))
          .AddParameter("Option1", Localization.GetString("Login_Agreement_ButtonAccept"))
          .Run("GenericPopupState");

      yield return status.SetWait(confirmationPopup);
      OktTriggerManager.RemoveEvent(this);

      // The name of the finished popup's Current target is the option picked. Any name other than
      // Option1 or Option0 sets nothing, so the loop shows the agreement again.
      string sOption = confirmationPopup.Current.Name;
      if (sOption == GenericPopupEvents.Option1.ToString())
      {
        bProceed = true;
      }
      else if (sOption == GenericPopupEvents.Option0.ToString())
      {
        // Declining opens a yes/no popup. Answering with Button0 leaves bProceed false, so the
        // loop shows the agreement again.
        confirmationPopup =
          RunSubPresentation.Create(_genericPopupPresentation)
            .AddParameter("Layout", "SmallConfirmPopup")
            .AddParameter("Title", Localization.GetString("Login_Agreement_Decline_Title"))
            .AddParameter("Desc", Localization.GetString("Login_Agreement_Decline_Description"))
            .AddParameter("Button0", Localization.GetString("General_NoButton"))
            .AddParameter("Button1", Localization.GetString("General_YesButton"))
            .Run("GenericPopupState");

        yield return status.SetWait(confirmationPopup);
        if (IsConfirmed(confirmationPopup))
        {
          MixpanelManager.Instance.TrackPlayerAgreementAcceptance(false);
          // The quit waits until the 1.5-second coroutine finishes, so the decline tracking call
          // above comes that long before shutdown.
          yield return status.SetWaitCoroutine(CoroutineHelper.Instance.StartCoroutine(WaitSeconds(1.5f)));
          Application.Quit();
        }
      }

      if (bProceed)
      {
        // The factory defers ProfileService.AcceptTerms(true) to the backend request presentation,
        // which runs it while showing the given text.
        var requestFactory = ServiceRequestFactory.CreateFactory(() => ProfileService.AcceptTerms(true));
        IEnumerator<Target> run = RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
          .AddParameter("RequestFactory", requestFactory)
          .AddParameter("Text", Localization.GetString("Service_Profile_Retrieve"))
          .Run("GenericBackendServiceRequestState");
        
        yield return status.SetWait(run);
        Debug.Log("track player");
        MixpanelManager.Instance.TrackPlayerAgreementAcceptance(true);
        // Breaking is reached only after acceptance, and it ends Resolve so CheckTransition can
        // return to the parent.
        yield return status.SetBreak();    
      }
    }    
  }

  private IEnumerator WaitSeconds(float fSeconds)
  {
    yield return new WaitForSeconds(fSeconds);
  }

  /// <summary>
  /// True only when the decline popup ended on Button1, the Yes button in its parameters.
  /// </summary>
  private bool IsConfirmed(IEnumerator<Target> pConfirmationPopup)
  {
    string sOption = pConfirmationPopup.Current.Name;
    return sOption == GenericPopupEvents.Button1.ToString();
  }

  public override IEnumerator<FlowExecutionStatus> CheckTransition()
  {
    FlowExecutionStatus status = new FlowExecutionStatus();
    while (true)
    {
      yield return status.SetReady();

      RelativeTarget targetState = new RelativeTarget();
      // A path of ".." relative to this state targets its parent, so the flow goes back to the
      // state that opened the agreement.
      targetState.SetPath(false, Presentation.StatesGuid, "..");
      yield return status.SetReturn(targetState);

      yield return status.SetBreak();
    }
  }

  protected void OnClickUrl(OktTriggerEvent pEvent)
  {
    // Runs for each URL click while the agreement popup is open, marking the agreement as read for
    // analytics.
    MixpanelManager.Instance.UpdatePlayerAgreementRead();
  }
}
