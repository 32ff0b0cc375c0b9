/*
 * Fetches the player's guild from the backend through a generic service-request sub-presentation
 * and stores the result on the user profile. A successful response that holds a guild records the
 * guild id with analytics and sets the guild on the profile. Any other outcome records 0 and
 * clears the profile's guild. CheckTransition then returns to the parent state.
 */
using UnityEngine;
using Lorrorio.Core;
using Lorrorio.Unity.Flow;
using Lorrorio.Unity.PresentationManager;
using System.Collections.Generic;
using PRIDEREN.Service;
using Lorrorio.Localization;
using PRIDEREN.Guilds;

public class PlayerGuildState : PresentationStateImplementation
{
    [SerializeField]
    private PresentationHostComponent _genericServiceRequestPresentation;

    public override IEnumerator<FlowExecutionStatus> Resolve () {
        var _status = new FlowExecutionStatus();
        while (true)
        {

        yield return _status.SetReady();

        var guildFactory = ServiceRequestFactory.CreateFactory(GuildService.GetPlayerGuildData);
        // The request runs with retry and cancel options, a waiting popup and the localized text.
        // A 404 status is passed in the list of errors to treat as success.
        var guild = RunSubPresentation.Create(_genericServiceRequestPresentation)
            .AddParameter("layout", "ErrorRetryCancel")
            .AddParameter("RequestFactory", guildFactory)
            .AddParameter("AllowCancelOnError", true)
            .AddParameter("ShowingWaitingPopup", true)
			.AddParameter("TreatErrorsAsSuccess", new List<int>() {404})
            .AddParameter("Text", Localization.GetString("Guilds_RetrievingGuildData"))
            .Run(new string [] {"GenericBackendServiceRequestState"});

        yield return _status.SetWait(guild);
        
        // The outcome is read from the finished sub-presentation's data under the key
        // "ServiceRequestStatus".
        ServiceRequestStatus serviceRequestStatus = guild.Current.GetData<ServiceRequestStatus>("ServiceRequestStatus");
        GetPlayerGuildResponse response = serviceRequestStatus.Payload as GetPlayerGuildResponse;
        // hasGuild is false when the payload is not a GetPlayerGuildResponse (the "as" cast then
        // gives null) or when the response has no guild.
        bool hasGuild = response != null && response.Guild != null;
		// Both conditions are required. For example, a Success state with a null Guild takes the
		// else branch and clears the profile's guild.
		if (serviceRequestStatus.State == ServiceRequestStatusState.Success && hasGuild)
        {
			SingletonBehaviour<MixpanelManager>.Instance.TrackGuildStatus(response.Guild.Id);
            ApplicationContextProxy.UserProfile.SetPlayerGuild(response.Guild);

            // The leader-changed message is sent only after the guild has been stored on the
            // profile.
            if (response.Guild.HasLeaderChanged)
            {
                GuildController.SendLeaderChangedMessage();
            }
        }
        else
        {
            SingletonBehaviour<MixpanelManager>.Instance.TrackGuildStatus(0);
            ApplicationContextProxy.UserProfile.SetPlayerGuild(null);
        }

        yield return _status.SetBreak ();
        }
    }

    public override IEnumerator<FlowExecutionStatus> CheckTransition ()
    {
        var _status = new FlowExecutionStatus();
        while (true)
        {
        yield return _status.SetReady ();

        var newTarget = new RelativeTarget();
        // ".." sends the flow back to the parent state once the guild data is settled.
        newTarget.SetPath(false, Presentation.StatesGuid, "..");
        yield return _status.SetReturn(newTarget);

        yield return _status.SetBreak ();
        }
    }
}
