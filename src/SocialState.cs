/*
 * Runs the social screen and its referral code validation. Preload loads the scene additively and
 * hides the loading screen. Resolve waits for the SocialContext and enables it. Exit destroys the
 * context's root object and starts unloading the scene. CheckTransition handles two events. Close
 * returns to the enclosing state. ValidateReferralCode reads the code from the scene's
 * ReferralCodeController, runs a backend request sub-presentation, applies any rewards in the
 * response, and reports success or failure back to the controller.
 */
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using PRIDEREN.Events;
using PRIDEREN.Service;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/*
 * Convention for presentation authors: use the Awake method to instantiate presentation components
 * that are meant to die with the presentation. Use Start to instantiate components which will flow
 * to the next presentation state (across scene boundaries).
 */
public class SocialState : PresentationStateImplementation
{
    //================================================================= DATA MEMBERS
    #region DATA_MEMBERS
    // constants ...............................................................
    const string SceneName = "scene_UI_Social";

    // properties ..............................................................
    // methods .................................................................
    // static methods ..........................................................
    #endregion

    // inspector fields ............................................................
    [SerializeField]
    private PresentationStateContextRepo _contextRepo;
    /// <summary>
    /// CheckTransition's gates read this dispatcher, and the ids are cast to SocialEvent.
    /// </summary>
    [SerializeField]
    private SocialEventDispatcher _socialEventDispatcher;
    /// <summary>
    /// Hosts the backend request screen used for referral code validation.
    /// </summary>
    [SerializeField]
    private PresentationHostComponent _genericBackendServiceRequestPresentation;

    // instance fields .........................................................

    //================================================================= METHODS
    #region METHODS
    // constructors / destructors ..............................................

    // public methods ..........................................................
    // lifecycle ...............................................................

    public override IEnumerator<FlowExecutionStatus> Preload()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            yield return status.SetWaitAsyncOperation(SceneManager.LoadSceneAsync(SceneName, LoadSceneMode.Additive));
            ApplicationContextProxy.ShowLoadingScreen(false);

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Resolve()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            IEnumerator<SocialContext> context = _contextRepo.WaitContext<SocialContext>();
            yield return status.SetWait(context);

            // Enables the context's component only after the wait has produced it.
            context.Current.enabled = true;

            yield return status.SetBreak();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();
        RelativeTarget relativeTarget = new RelativeTarget();
        EventGates eventGates = new EventGates(_socialEventDispatcher);

        while (true)
        {
            yield return status.SetReady();

            // Cleared each pass, so only an event from this pass can set a target.
            relativeTarget.Reset();
            
            int gateId = -1;
            if ((gateId = eventGates.FirstGateId()) != -1)
                switch ((SocialEvent)gateId)
                {
                    case SocialEvent.Close:
                        relativeTarget.SetPath(false, Presentation.StatesGuid, new[] { ".." });
                        break;

                    case SocialEvent.ValidateReferralCode:
                        // The code is copied into a local before the factory is built, so the
                        // lambda uses the code read at this moment.
                        ReferralCodeController controller = GameObject.FindObjectOfType<ReferralCodeController>();
                        string code = controller.Code;
                        IServiceRequestFactory requestCodeFactory =
                            ServiceRequestFactory.CreateFactory(() => ProfileService.ValidateReferralCode(code));

                        // Runs the request screen from GenericBackendServiceRequestState with
                        // localized text. AllowCancelOnError is set to true.
                        IEnumerator<Target> runCode = RunSubPresentation.Create(_genericBackendServiceRequestPresentation)
                            .AddParameter("RequestFactory", requestCodeFactory)
                            .AddParameter("Text", Lorrorio.Localization.Localization.GetString("Service_Validate_code"))
                            .AddParameter("AllowCancelOnError", true)
                            .Run(new[] { "GenericBackendServiceRequestState" });

                        yield return status.SetWait(runCode);

                        // After the wait, the sub-presentation's final Target carries the request
                        // outcome under the "ServiceRequestStatus" key.
                        ServiceRequestStatus serviceCodeRequestStatus = runCode.Current.GetData<ServiceRequestStatus>("ServiceRequestStatus");

                        // Empty defaults are passed to OnValidationSuccess when the response lacks
                        // either id.
                        string referrerId = string.Empty;
                        string primaryReferrerId = string.Empty;
                        // The payload is read whenever it is present, independent of State. For
                        // example, a payload with AddedRewards but a non-Success state still
                        // grants the rewards, and then OnValidationFailure runs.
                        if (serviceCodeRequestStatus.Payload != null)
                        {
                            // A direct cast, so a payload of any other type throws
                            // InvalidCastException.
                            ServiceResponseReferralCodeValidation reponse = (ServiceResponseReferralCodeValidation)serviceCodeRequestStatus.Payload;

                            if (!string.IsNullOrEmpty(reponse.ReferrerId))
                            {
                                referrerId = reponse.ReferrerId;
                            }
                            if (!string.IsNullOrEmpty(reponse.PrimaryReferrerId))
                            {
                                primaryReferrerId = reponse.PrimaryReferrerId;
                            }

                            if (reponse.AddedRewards != null)
                            {
                                var rewards = NetworkSerializationUtilities.ConvertServerItemsToRewards(reponse.AddedRewards);
                                // Replaces the shared CurrentRewards contents instead of
                                // appending, sets the reward source to "Referral", then raises
                                // OnClaimReward.
                                RewardController.CurrentRewards.Clear();
                                RewardController.CurrentRewards.AddRange(rewards);
                                MixpanelManager.Instance.RewardSource = "Referral";
                                ApplicationContextProxy.ApplicationEventDispatcher.TriggerEvent(ApplicationEvents.OnClaimReward);
                            }
                        }

                        // Only a Success state calls OnValidationSuccess and refreshes the invite
                        // count; every other state calls OnValidationFailure.
                        if (serviceCodeRequestStatus.State == ServiceRequestStatusState.Success) {
                            controller.OnValidationSuccess(referrerId, primaryReferrerId);
                            SocialController socialController = GameObject.FindObjectOfType<SocialController>();
                            socialController.RefreshInviteCount();
                        } else {
                            controller.OnValidationFailure();
                        }

                        break;
                }
            
            // Only Close sets the target; after validation, the loop restarts without returning.
            if (relativeTarget.IsSet) {
                yield return status.SetReturn(relativeTarget);
            }

            // Resets every gate after each pass, so events other than the one handled are dropped.
            eventGates.ResetGates();
            yield return status.SetRestart();
        }
    }

    public override IEnumerator<FlowExecutionStatus> Exit()
    {
        FlowExecutionStatus status = new FlowExecutionStatus();

        while (true)
        {
            yield return status.SetReady();

            SocialContext context = _contextRepo.GetContext<SocialContext>();

            // Destroys the context's root object at once; GetContext assumes the context is still
            // registered.
            DestroyImmediate(context.Root);

            Scene scene = SceneManager.GetSceneByName(SceneName);
            if (scene.IsValid() && scene.isLoaded)
            {
                // The unload is started but not waited on, so the break below is reached in the
                // same pass.
                SceneManager.UnloadSceneAsync(SceneName);
            }

            yield return status.SetBreak();
        }
    }
    #endregion
}
